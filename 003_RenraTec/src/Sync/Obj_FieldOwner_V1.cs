/*
 * Records one owner's share of a field for JSON sync, tied to the field and to a company by ID,
 * with an owner name and a percentage.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FieldOwner class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldOwner_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldOwnerID; } set { FieldOwnerID = value; } }


        [JsonProperty]
        public Guid FieldOwnerID { get; set; }

        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public Guid CompanyID { get; set; }

        [JsonProperty]
        public string OwnerName { get; set; }

        /// <summary>
        /// A plain double with no range check here; it starts at 0.0, and nothing in this class
        /// makes the shares for one field add up to any total.
        /// </summary>
        [JsonProperty]
        public double Percentage { get; set; }

        public Obj_FieldOwner_V1()
        {
            FieldOwnerID = Guid.Empty;
            FieldID = Guid.Empty;
            CompanyID = Guid.Empty;
            OwnerName = "";
            Percentage = 0.0;
        }
    }


    /*end class definitions*/

}
