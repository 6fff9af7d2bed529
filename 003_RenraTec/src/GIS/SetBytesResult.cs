/*
 * Reports whether reading bytes succeeded, starting as false, along with a list of error messages.
 */
using System.Collections.Generic;

namespace RenraTec.GIS
{
    public class SetBytesResult
    {
        public bool Success = false;
        public List<string> Errors = new List<string>();
    }
}
