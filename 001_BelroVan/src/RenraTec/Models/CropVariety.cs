/*
 * Adapts a CropVarietyDB record to ICropVariety. CropID and CropVarietyID convert between Guid and
 * the record's string fields. ICrop fetches the crop record for the stored cropID through
 * CropDB_Manager and wraps it in a new Crop that shares this data context.
 */
using RenraTec;
using RenraTec.Models;
using System;

namespace BelroVan.CoreModels
{
    public class CropVariety : ICropVariety
    {
        CRDataContext dataContext;

        private CropVarietyDB cropVarietyDB;

        public CropVariety(CRDataContext dc)
        {
            this.dataContext = dc;
            this.cropVarietyDB = new CropVarietyDB();
        }


        /// <summary>
        /// cvDB may be null. ICrop checks for that, but CropID and CropVarietyID read the record
        /// directly and throw NullReferenceException on a null record.
        /// </summary>
        public CropVariety(CRDataContext dc, CropVarietyDB cvDB)
        {
            this.dataContext = dc;
            this.cropVarietyDB = cvDB;
        }


        public ICrop ICrop
        {
            get
            {
                // The null check lets a variety built without a record still return a Crop, one
                // that starts from a new CropDB.
                if (cropVarietyDB != null)
                {
                    CropDB dB = CropDB_Manager.getCrop(cropVarietyDB.cropID);

                    // The lookup runs on every read, so each access returns a new Crop wrapper
                    // over a freshly fetched record.
                    return new Crop(this.dataContext, dB);
                }
                else
                {
                    return new Crop(this.dataContext);
                }


            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public string CropAndVarietyString
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public string CropAndVarietyString2
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Stored as the Guid's ToString text and parsed back on read, so a malformed stored cropID
        /// throws FormatException here.
        /// </summary>
        public Guid CropID
        {
            get
            {
                return new Guid(cropVarietyDB.cropID);
            }

            set
            {
                cropVarietyDB.cropID = value.ToString();
            }
        }

        public Guid CropVarietyID
        {
            get
            {
                return new Guid(cropVarietyDB.cropVarietyID);
            }

            set
            {
                cropVarietyDB.cropVarietyID = value.ToString();
            }
        }

        public string Description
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



        public void Delete()
        {
            throw new NotImplementedException();
        }

        public void Delete(Boolean AddRevision)
        {
            throw new NotImplementedException();
        }

        public void Reload()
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
