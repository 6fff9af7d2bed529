/*
 * Holds an organization's name, type and membership flag as settable values, with the owning user
 * kept for reference; no methods act on it.
 */
namespace MiveNex.Models
{
    public class JDOrg
    {
        internal CropRecordsUser cropRecordsUser;
        public string JDOrgName { get; set; } = "";
        public string JDOrgType { get; set; } = "";
        public bool JDMember { get; set; } = false;
        public JDOrg(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }
    }
}
