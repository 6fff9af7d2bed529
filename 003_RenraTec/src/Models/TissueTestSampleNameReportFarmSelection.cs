/*
 * Describes one farm chosen for the sample-name report: which fields to include and which
 * tissue-test area names to report.
 */
using System;
using System.Collections.Generic;


namespace RenraTec.Models
{
    public class TissueTestSampleNameReportFarmSelection
    {
        public Guid FarmID = Guid.Empty;
        public bool AllFields = false;
        public bool AllFieldsThisYearOnly = false;
        public List<Guid> FieldIDs = new List<Guid>();
        public List<string> TissueTestFieldAreas = new List<string>();



    }
}
