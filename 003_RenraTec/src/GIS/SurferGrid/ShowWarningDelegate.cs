/*
 * Callback that receives a warning text and returns nothing.
 */
namespace RenraTec.GIS.SurferGrid
{
    public delegate void ShowWarningDelegate(string warning);
}
