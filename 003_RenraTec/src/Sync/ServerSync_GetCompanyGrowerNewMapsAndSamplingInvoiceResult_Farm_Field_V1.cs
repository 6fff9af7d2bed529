/*
 * Describes one field on a grower invoice for new maps and sampling. It holds acreage, paired need
 * and done flags for each task, billable nutrients, notes and a list of owners with percentage
 * shares. The class has no JsonObject attribute, so Newtonsoft's default rules apply. Under those
 * rules public properties and public fields, including FieldOwners, are serialized.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_Field_V1
    {
        public double AcresGPS { get; set; }
        public Guid FieldID { get; set; } = Guid.Empty;
        public string FieldName { get; set; } = "";
        public bool FirstYearVR { get; set; }
        /// <summary>
        /// Each Needs flag pairs with a done flag, such as Mapped with NeedsMapped. They are
        /// independent booleans, so a field can be marked done without its need flag being set.
        /// </summary>
        public bool NeedsWelsaRexCreated { get; set; }
        public bool WelsaRexCreated { get; set; }
        public bool NeedsMapped { get; set; }
        public bool Mapped { get; set; }
        public bool NeedsGroundTruthed { get; set; }
        public bool GroundTruthed { get; set; }
        public bool MappedWithSybebexBoxOnFarmersEquipment { get; set; }
        public bool NeedsSampled { get; set; }
        public bool Sampled { get; set; }
        public bool VRandFertilityPlans { get; set; }
        public List<string> BillableNutrients { get; set; } = new List<string>();
        public string InvoicingNotes { get; set; } = "";
        /// <summary>
        /// FieldOwners is a public field, not a property, but the default rules still serialize it,
        /// and it starts empty.
        /// </summary>
        public List<ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_Field_FieldOwner_V1> FieldOwners = new List<ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_Field_FieldOwner_V1>();
    }
    public class ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_Field_FieldOwner_V1
    {
        /// <summary>
        /// Percentage has no enforced range, and nothing here makes the owner shares of one field
        /// add up to a whole.
        /// </summary>
        public double Percentage { get; set; }
        public Guid FieldOwnerID { get; set; } = Guid.Empty;
        public string OwnerName { get; set; } = "";
        public Guid CompanyID { get; set; } = Guid.Empty;
    }
}
