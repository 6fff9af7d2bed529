/*
 * Pairs a company name with its Guid; both are plain backing-field properties that default to an
 * empty string and Guid.Empty.
 */
using System;
namespace RenraTec.ClimateFieldView
{
    public class ClimateFieldView_Configuration_WelteToCompany
    {
        public string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                companyName = value;
            }
        }

        public Guid CompanyID { 
            get
            {
                return companyID;
            }
            set
            {
               companyID = value;   
            }
        }

        string companyName = "";
        Guid companyID = Guid.Empty;

    }
}
