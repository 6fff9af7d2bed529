/*
 * Base request to open a screen, identified by a screen type and a user ID.
 */
using System;

namespace BelroVan
{
    public class OpenScreenRequest
    {
        public virtual string ScreenType { get; set; } = ""; 
        public Guid UserID { get; set; } = System.Guid.Empty;

    }
}
