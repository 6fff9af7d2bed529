/*
 * Wraps an import-details reply: an error flag, a message starting empty, and a result null until
 * assigned.
 */
using System.Net.Http;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

using Newtonsoft.Json;


namespace RenraTec.Sync
{
    public class GetCompanyAandLImportDetailsResult
    {
        public bool Errors;
        public ServerSync_GetCompanyAandLImportDetailsResult_V1 Result;
        public string ErrorMessage = "";
    }
}
