using System;

namespace BelroVan
{
    /// <summary>
    /// Section Label text
    /// </summary>
    public class CRCell_Label : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string Label { get; set;}
    }
}
