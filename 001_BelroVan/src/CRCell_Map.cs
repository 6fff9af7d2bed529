using System;

namespace BelroVan
{
    /// <summary>
    /// Section Label with a Map object
    /// </summary>
    public class CRCell_Map : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string title { get; set;}
    }
}
