namespace BelroVan
{
    /// <summary>
    /// Cell used to create an empty space between cells
    /// </summary>
    public class CRCell_Space : CRCell
    {
        /// <summary>
        /// Specify the size of the space desired:
        ///     .Small - Small space cell height
        ///     .Large - Large space cell height
        ///     .Custom - Custom space cell height
        /// </summary>
        public CRSpaceCellSize SpaceSize { get; set; } = CRSpaceCellSize.Small;
    }
}
