/*
 * Adapts a CropDB record to the ICrop interface. CropGroup, CropID, CropName and PlantGroup read
 * and write the record's fields directly, so every change lands on the CropDB held by this
 * instance. CropID is the only member that converts: it turns the Guid into the record's string
 * form and back.
 */
using RenraTec;
using RenraTec.Models;
using System;

namespace BelroVan.CoreModels
{
    public class Crop : ICrop
    {
        CRDataContext dataContext;

        private CropDB cropDB;

        /// <summary>
        /// Starts from a new CropDB, so every mapped property reflects whatever defaults that
        /// record has until it is set.
        /// </summary>
        public Crop(CRDataContext dc)
        {
            this.dataContext = dc;
            this.cropDB = new CropDB();
        }

        /// <summary>
        /// Wraps the record supplied by the caller. CropVariety.ICrop uses this constructor with a
        /// record from CropDB_Manager.
        /// </summary>
        public Crop(CRDataContext dc, CropDB cDB)
        {
            this.dataContext = dc;
            this.cropDB = cDB;
        }

        public string Country
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Passes the record's string through unchanged in both directions, with no trimming or
        /// null handling.
        /// </summary>
        public string CropGroup
        {
            get
            {
                return cropDB.cropGroup;
            }

            set
            {

                cropDB.cropGroup = value;
            }
        }

        /// <summary>
        /// Parses the stored string on every read. A null cropID throws ArgumentNullException, and
        /// a malformed one throws FormatException.
        /// </summary>
        public Guid CropID
        {
            get
            {
                return new Guid(cropDB.cropID);
            }

            set
            {
                // Guid.ToString writes the lowercase hyphenated form, which the getter's new Guid
                // parses back to the same value.
                cropDB.cropID = value.ToString();
            }
        }

        public string CropName
        {
            get
            {
                return cropDB.cropName;
            }

            set
            {
                cropDB.cropName = value;
            }
        }

        public bool Obsolete
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string PlantGroup
        {
            get
            {
                return cropDB.plantGroup;
            }

            set
            {
                cropDB.plantGroup = value;
            }
        }

        public string PlantStands
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string PlantStandUnit
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string VRFertLimitGroup
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string VRPrescFileShortName
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string VRShortName
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        public void Delete(Boolean AddRevision)
        {
            throw new NotImplementedException();
        }

        public bool Reload()
        {
            throw new NotImplementedException();
        }

        public Guid RowID()
        {
            throw new NotImplementedException();
        }

        public void Save()
        {
            throw new NotImplementedException();
        }

    }
}
