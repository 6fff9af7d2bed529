namespace BelroVan
{
    /// <summary>
    /// Cell to show a section separator
    /// </summary>
    public class CRCell_Separator : CRCell
    {

        /// <summary>
        /// Show separator (only applies when tableType is set to Grouped )
        /// </summary>
        /// <returns></returns>
        public bool ShowSeparator { get; set; }
    }
}
