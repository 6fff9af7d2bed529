/*
 * Request, reply and wrapper types for adding file-sync topics, one set for a company and one for
 * a farm. Each reply has only Success and ErrorMessage, and Success starts false.
 */
using System;
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AddFileSyncTopicsForCompanyResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public FileSyncAddFileSyncTopicsForCompanyResult_V1 Result;
    }
    /// <summary>
    /// None of the classes in this file carries Json attributes, so Json.NET's default rules, which
    /// include every public property, apply to them instead of opt-in.
    /// </summary>
    public class FileSyncAddFileSyncTopicsForCompanyRequest_V1
    {
        /// <summary>
        /// Starts as Guid.Empty until the caller sets the company.
        /// </summary>
        public Guid CompanyID { get; set; }

        public FileSyncAddFileSyncTopicsForCompanyRequest_V1()
        {
            CompanyID = Guid.Empty;
        }
    }

    public class FileSyncAddFileSyncTopicsForCompanyResult_V1
    {
        public bool Success { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null unless it is set, unlike the wrapper's
        /// ErrorMessage, which starts as "".
        /// </summary>
        public string ErrorMessage { get; set; }

        public FileSyncAddFileSyncTopicsForCompanyResult_V1()
        {
            Success = false;
        }
    }

    public class AddFileSyncTopicsForFarmResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public FileSyncAddFileSyncTopicsForFarmResult_V1 Result;
    }
    public class FileSyncAddFileSyncTopicsForFarmRequest_V1
    {
        public Guid FarmID { get; set; }
        public int ConfigVersion { get; set; }

        public FileSyncAddFileSyncTopicsForFarmRequest_V1()
        {
            FarmID = Guid.Empty;
            // ConfigVersion starts at 1 rather than 0, so a request that never sets it still
            // carries version 1.
            ConfigVersion = 1;
        }
    }

    public class FileSyncAddFileSyncTopicsForFarmResult_V1
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }

        public FileSyncAddFileSyncTopicsForFarmResult_V1()
        {
            Success = false;
        }
    }
}
