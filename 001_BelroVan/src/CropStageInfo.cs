/*
 * Groups a crop stage flag with a label cell that has edit and delete buttons, and a link-button
 * cell.
 */
namespace BelroVan
{
    public class CropStageInfo
    {
        public bool hasCropStage { get; set; }
        public CRCell_SingleLabelEditDeleteButton cropStage { get; set; }
        public CRCell_LinkButton csbtn { get; set; }
    }
}
