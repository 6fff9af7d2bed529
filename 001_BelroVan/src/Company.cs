/*
 * Wraps one CompanyDB row as an ICompany; most properties read or write a field of that row in
 * memory. The one-argument constructor starts a blank row that is not in the database. The other
 * constructor queries the context's user database by company ID. When that query does not return
 * exactly one row, it creates a blank row carrying the requested ID. GUID properties are kept as
 * strings on the row and parsed on each read, and CompareTo orders companies by CompanyName.
 */
using System;
using System.Linq;

namespace BelroVan
{
    public class Company : global::RenraTec.Models.ICompany, IComparable<global::RenraTec.Models.ICompany>
    {
        private CRDataContext dataContext;
        private CompanyDB companyDB;
        /// <summary>
        /// Records whether the row came from the database; ExistsInDatabase exposes it for reading
        /// and writing.
        /// </summary>
        private bool _ExistsInDatabase;

        public Company(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            _ExistsInDatabase = false;
            companyDB = new CompanyDB();
        }

        public Company(CRDataContext dataContext, System.Guid companyID)
        {
            this.dataContext = dataContext;
            // The ID is bound to the ? placeholder in its string form; zero or several matches
            // both fall to the else branch.
            var searchResults = dataContext.UserDatabase.getCon().Query<CompanyDB>("select * from CompanyDB where companyID=?", companyID.ToString());

            if (searchResults.Count == 1)
            {
                companyDB = searchResults[0];
                _ExistsInDatabase = true;
            }
            else
            {
                companyDB = new CompanyDB();
                // Keeps the requested ID, so CompanyID returns the ID that was asked for even when
                // no row matched.
                companyDB.companyID = companyID.ToString();
                _ExistsInDatabase = false;
            }
        }

        public System.Guid CompanyID
        {
            get
            {
                // Parsed on every read; new Guid throws if the stored string is null or not a
                // GUID.
                return new System.Guid(companyDB.companyID);
            }
            set
            {
                companyDB.companyID =  value.ToString();
            }
        }

        public string CompanyName
        {
            get
            {
                return companyDB.companyName;
            }
            set
            {
                companyDB.companyName = value;
            }
        }

        public string CompanyType
        {
            get
            {
                return companyDB.companyType;
            }
            set
            {
                companyDB.companyType = value;
            }
        }

        public string Description
        {
            get
            {
                return companyDB.description;
            }
            set
            {
                companyDB.description = value;
            }
        }

        public bool ExistsInDatabase
        {
            get
            {
                return _ExistsInDatabase;
            }
            set
            {
                _ExistsInDatabase = value;
            }
        }

        public string FileSyncDirectoryName
        {
            get
            {
                return companyDB.fileSyncDirectoryName;
            }
            set
            {
                companyDB.fileSyncDirectoryName = value;
            }
        }

        public string FullName
        {
            get
            {
                // A name of "North" and a description of "Branch" give "North Branch"; an empty
                // description leaves a trailing space.
                return companyDB.companyName + " " + companyDB.description;
            }
        }

        public System.Guid LogoFileReferenceID
        {
            get
            {
                // Same parsing rule as CompanyID: the stored string must be a valid GUID.
                return new System.Guid(companyDB.logoFileReferenceID);
            }
            set
            {
                companyDB.logoFileReferenceID = value.ToString();
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public global::RenraTec.Models.IFileReference ILogoFileReference
        {
            get
            {
                // Each read builds a new FileReference from the parsed logo ID.
                return new FileReference(dataContext, LogoFileReferenceID);
            }
            set
            {
                // A null value leaves the current logo ID unchanged rather than clearing it.
                if (value != null)
                    LogoFileReferenceID = value.FileReferenceID;
            }
        }

        public string Website
        {
            get
            {
                return companyDB.website;
            }
            set
            {
                companyDB.website = value;
            }
        }

        public long SoilTestSampleDepth0
        {
            get
            {
                return companyDB.soilTestSampleDepth0;
            }
            set
            {
                companyDB.soilTestSampleDepth0 = value;
            }
        }

        public long SoilTestSampleDepth1
        {
            get
            {
                return companyDB.soilTestSampleDepth1;
            }
            set
            {
                companyDB.soilTestSampleDepth1 = value;
            }
        }

        public string SoilTestSampleUnit
        {
            get
            {
                return companyDB.soilTestSampleUnit;
            }
            set
            {
                companyDB.soilTestSampleUnit = value;
            }
        }

        public string AcresUnit
        {
            get
            {
                return companyDB.acresUnit;
            }
            set
            {
                companyDB.acresUnit = value;
            }
        }

        public string VRSoilTestFormat
        {
            get
            {
                return companyDB.vrSoilTestFormat;
            }
            set
            {
                companyDB.vrSoilTestFormat = value;
            }
        }
        public string DefaultPlantStandUnit
        {
            get
            {
                return companyDB.defaultPlantStandUnit;
            }
            set
            {
                companyDB.defaultPlantStandUnit = value;
            }
        }
        public System.Collections.Generic.List<global::RenraTec.Models.ICompanyFarmResponsibility> IGetResponsibilities(global::RenraTec.Models.IFarm farm, string season, string responsibility)
        {
            throw new NotImplementedException();
        }
        public global::RenraTec.Models.ICompanyFarmResponsibilityNote IGetCompanyFarmResponsibilityNotes(global::RenraTec.Models.IFarm farm, string season)
        {
            throw new NotImplementedException();
        }
        public int CompareTo(global::RenraTec.Models.ICompany other)
        {
            // Compares names culture-sensitively, using the current culture.
            return CompanyName.CompareTo(other.CompanyName);
        }
    }
}
