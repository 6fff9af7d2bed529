/*
 * Holds a soil test sample-name report selection: one farm, two all-fields flags, and the chosen
 * field IDs and area names.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;

namespace RenraTec.Reports
{
    public class SoilTestSampleNameReportFarmSelection
    {
        public Guid FarmID = Guid.Empty;
        public bool AllFields = false;
        public bool AllFieldsThisYearOnly = false;
        public List<Guid> FieldIDs = new List<Guid>();
        public List<string> SoilTestFieldAreas = new List<string>();

    }
}
