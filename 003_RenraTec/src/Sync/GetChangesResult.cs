/*
 * Holds change strings, an error flag and a message; list and message start empty.
 */
using System.Collections.Generic;
using System.Net.Http;

using Newtonsoft.Json;


namespace RenraTec.Sync
{
    public class GetChangesResult
    {
        public bool Errors;
        public List<string> Changes = new List<string>();
        public string ErrorMessage = "";
    }
}
