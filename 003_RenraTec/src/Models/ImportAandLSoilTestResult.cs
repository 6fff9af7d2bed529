/*
 * Describes one imported soil-test sample, its status and alternate name, and the stored sample
 * names it may match, each with its field and farm labels.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public class ImportAandLSoilTestResult
    {
        public string ImportIdentifier { get; set; } = "";
        /// <summary>
        /// Starts as "None" rather than empty text.
        /// </summary>
        public string Status { get; set; } = "None";
        public string SoilTestSampleName { get; set; } = "";
        public string AlternateSampleName { get; set; } = "";
        /// <summary>
        /// Starts as an empty list, not null, so callers can add matches without checking.
        /// </summary>
        public List<ImportAandLSoilTestResult_SampleName> MatchingSampleNames { get; set; } = new List<ImportAandLSoilTestResult_SampleName>();

        public ImportAandLSoilTestResult() : base()
        {
        }
    }

	public class ImportAandLSoilTestResult_SampleName
	{
		/// <summary>
		/// Guid.Empty means no stored sample name is linked.
		/// </summary>
		public Guid SoilTestSampleNameID { get; set; } = Guid.Empty;
		public string SampleName { get; set; } = "";
		public Guid FieldID { get; set; } = Guid.Empty;
		/// <summary>
		/// "None" is the placeholder shown until a field or farm name is filled in.
		/// </summary>
		public string FieldName { get; set; } = "None";
		public string FarmNames { get; set; } = "None";

		public ImportAandLSoilTestResult_SampleName() : base()
		{
		}
	}
}
