/*
 * Wraps an invoicing-acres result with an error flag and message; Result stays null until
 * something assigns it, so it may be null.
 */
namespace RenraTec.Sync
{
    public class ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result
    {
        public bool Errors = false;

        public ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result_V1 Result = null;
       
        public string ErrorMessage = "";
    }
}
