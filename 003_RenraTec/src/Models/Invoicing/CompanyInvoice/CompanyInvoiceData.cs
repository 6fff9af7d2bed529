/*
 * Carries one company invoice's data: a start time in ticks, the grower name, a list of farm
 * entries and pricing, with the string, list and pricing object initialised so none starts out
 * null.
 */
namespace RenraTec.Models.Invoicing.CompanyInvoice
{
    public class CompanyInvoiceData
    {

        public long StartDateTicks { get; set; }
        public string GrowerName { get; set; } = "";
        public System.Collections.Generic.List<CompanyInvoiceData_Farm> Farms { get; set; } = new System.Collections.Generic.List<CompanyInvoiceData_Farm>();

        public CompanyInvoiceData_Pricing Pricing { get; set; } = new CompanyInvoiceData_Pricing();
    }
}
