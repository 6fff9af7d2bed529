using System;

namespace BelroVan
{
    /// <summary>
    /// Section heading text cell
    /// </summary>
    public class CRCell_Heading1 : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string title { get; set; }

    }
}
