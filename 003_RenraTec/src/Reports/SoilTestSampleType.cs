/*
 * Lists soil test sample kinds with fixed values zero through four.
 */
namespace RenraTec.Reports
{
    public enum SoilTestSampleType
    {
        Regular = 0,
        VariableRate = 1,
        Both = 2,
        FieldArea = 3,
        All = 4
    }
}
