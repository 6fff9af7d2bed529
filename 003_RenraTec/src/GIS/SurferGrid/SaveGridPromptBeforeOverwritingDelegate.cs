/*
 * Callback that receives a file name and returns a bool answer.
 */
namespace RenraTec.GIS.SurferGrid
{
    public delegate bool SaveGridPromptBeforeOverwritingDelegate(string fileName);
}
