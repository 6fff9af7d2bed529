using System;

namespace BelroVan
{
    /// <summary>
    /// Heading for the table section
    /// </summary>
    public class CRCell_SectionHeader : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string title { get; set; }

    }
}
