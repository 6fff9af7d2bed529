/*
 * Defines a titled, tagged responsibility group and a static source of the three standard groups.
 */
using System.Collections.Generic;

namespace RenraTec.Models
{
    public class CompanyFarmResponsibilityGroup
    {
        public string Title {get;set;}
        public string Tag {get;set;}

        public CompanyFarmResponsibilityGroup()
        {
            Title = "";
            Tag = "";
        }
    }


    public static class ICompanyFarmResponsibility_Manager
    {
        /// <summary>
        /// Builds a new list on every call, so callers may modify it freely; Tag strings are kept
        /// exactly as written, including "CropManagment".
        /// </summary>
        public static List<CompanyFarmResponsibilityGroup> StandardResponsibilities()
        {
            return new List<CompanyFarmResponsibilityGroup>()
            {
                new CompanyFarmResponsibilityGroup(){Title = "Soil Tests", Tag = "SoilTests"},
                new CompanyFarmResponsibilityGroup(){Title = "Crop Management", Tag = "CropManagment"},
                new CompanyFarmResponsibilityGroup(){Title = "Reports", Tag = "Reports"}
            };
        }
    }

}
