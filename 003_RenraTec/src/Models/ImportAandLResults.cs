/*
 * Summarizes one import run: how many samples were imported and how many failed, an overall error
 * flag and message, and per-sample ImportAandLSoilTestResult records in ImportErrors.
 */
using System.Collections.Generic;

namespace RenraTec.Models
{
    public class ImportAandLResults
    {

		public int NumberImported { get; set; }
		public int NumberFailed { get; set; }

		public bool Errors { get; set; }
		public string ErrorMessage { get; set; } = "";
		public List<ImportAandLSoilTestResult> ImportErrors = new List<ImportAandLSoilTestResult>();

		public ImportAandLResults():base()
		{
		}
    }
}
