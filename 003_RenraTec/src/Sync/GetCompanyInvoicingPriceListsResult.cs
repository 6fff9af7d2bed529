using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync 
{
    // The result that Server_Sync_GetCompanyInvoicingPriceLists has returned
    public class GetCompanyInvoicingPriceListsResult
    {
        // true if there were errors
        // false if there were no errors
        public bool Errors;
        // information which server sent back
        public ServerSync_GetCompanyInvoicingPriceListsResult_V1 Result;
        // if Errors, this will have an error message
        public string ErrorMessage = "";
    }

    // This is the main data structure request
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyInvoicingPriceListsRequest_V1
    {
        [JsonProperty()]
        public Guid CompanyID { get; set; }

        public ServerSync_GetCompanyInvoicingPriceListsRequest_V1()
        {
             // The request defaults to Guid.Empty until a caller sets the company.
             CompanyID = Guid.Empty;
}
    }

    // This is the main data structure result
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyInvoicingPriceListsResult_V1
    {
        /// <summary>
        /// Prices are grouped by prefix: NewAcres, AnnualAcres, ScoutingAcres, NewAcresTech and
        /// SybebexBoxAcres. Each suffix names a billable item. Because of OptIn, a price without
        /// JsonProperty would be dropped from the JSON without any error.
        /// </summary>
        [JsonProperty()]
        public double NewAcres_FDC { get; set; }
        [JsonProperty()]
        public double NewAcres_FertPlan { get; set; }
        [JsonProperty()]
        public double NewAcres_FT1 { get; set; }
        [JsonProperty()]
        public double NewAcres_FT2 { get; set; }
        [JsonProperty()]
        public double NewAcres_GT { get; set; }
        [JsonProperty()]
        public double NewAcres_Rx { get; set; }
        [JsonProperty()]
        public double NewAcres_Sampling { get; set; }
        [JsonProperty()]
        public double NewAcres_SoilTest { get; set; }
        [JsonProperty()]
        public double NewAcres_TechFee { get; set; }
        [JsonProperty()]
        public double NewAcres_ZoneCreate { get; set; }

        [JsonProperty()]
        public double AnnualAcres_FertPlan { get; set; }
        [JsonProperty()]
        public double AnnualAcres_FT1 { get; set; }
        [JsonProperty()]
        public double AnnualAcres_FT2 { get; set; }
        [JsonProperty()]
        public double AnnualAcres_Rx { get; set; }
        [JsonProperty()]
        public double AnnualAcres_Sampling { get; set; }
        [JsonProperty()]
        public double AnnualAcres_SoilTest { get; set; }
        [JsonProperty()]
        public double AnnualAcres_TechFee { get; set; }

        [JsonProperty()]
        public double ScoutingAcres_Fall { get; set; }
        [JsonProperty()]
        public double ScoutingAcres_Spring { get; set; }

        [JsonProperty()]
        public double NewAcresTech_FDC { get; set; }
        [JsonProperty()]
        public double NewAcresTech_FertPlan { get; set; }
        [JsonProperty()]
        public double NewAcresTech_FT1 { get; set; }
        [JsonProperty()]
        public double NewAcresTech_FT2 { get; set; }
        [JsonProperty()]
        public double NewAcresTech_GT { get; set; }
        [JsonProperty()]
        public double NewAcresTech_Rx { get; set; }
        [JsonProperty()]
        public double NewAcresTech_Sampling { get; set; }
        [JsonProperty()]
        public double NewAcresTech_SoilTest { get; set; }
        [JsonProperty()]
        public double NewAcresTech_TechFee { get; set; }
        [JsonProperty()]
        public double NewAcresTech_ZoneCreate { get; set; }


        [JsonProperty()]
        public double SybebexBoxAcres_FDC { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_FertPlan { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_FT1 { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_FT2 { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_GT { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_Rx { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_Sampling { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_SoilTest { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_TechFee { get; set; }
        [JsonProperty()]
        public double SybebexBoxAcres_ZoneCreate { get; set; }

        /// <summary>
        /// These are acreage tiers, each with a MinAcres, MaxAcres and a Discount. The shown code
        /// does not check the order of the tiers, overlaps between them, or whether the bounds are
        /// inclusive.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetCompanyInvoicingPriceListsResult_Discount_V1> VolumeDiscounts { get; set; } = new List<ServerSync_GetCompanyInvoicingPriceListsResult_Discount_V1>();
        /// <summary>
        /// These tiers apply to the SybebexBoxAcres prices. They start as empty lists, so no discount
        /// tier exists until the server sends some.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetCompanyInvoicingPriceListsResult_Discount_V1> SybebexBoxDiscounts { get; set; } = new List<ServerSync_GetCompanyInvoicingPriceListsResult_Discount_V1>();
        [JsonProperty()]
        public double ExtraRx { get; set; }
    }
    /// <summary>
    /// A single discount band. For example, MinAcres 0, MaxAcres 500 and Discount 5 describe one
    /// tier. How Discount is applied is decided by the caller.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyInvoicingPriceListsResult_Discount_V1
    {
        [JsonProperty()]
        public double Discount { get; set; }
        [JsonProperty()]
        public double MinAcres { get; set; }
        [JsonProperty()]
        public double MaxAcres { get; set; }
    }
}
