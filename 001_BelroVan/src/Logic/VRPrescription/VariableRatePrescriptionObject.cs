/*
 * Declares a class whose only member is a parameterless constructor.
 */
namespace BelroVan.Logic.VRPrescription
{
    public class VariableRatePrescriptionObject
    {
        public VariableRatePrescriptionObject()
        {
        }
    }
}
