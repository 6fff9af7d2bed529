/*
 * Two plain data holders: one pairs a sample-name Guid with its name, the other records the
 * outcome of a sample-name search along with the farm, field and field-area IDs it resolved to.
 * Every ID starts at Guid.Empty until it is set.
 */
using System;

namespace RenraTec.Models
{
    public class SoilTestSampleIDInfo
    {
        /// <summary>
        /// The public name ends in "NameID", but it reads and writes the _SoilTestSampleID field.
        /// </summary>
        public Guid SoilTestSampleNameID
        {
            get { return _SoilTestSampleID; }
            set { _SoilTestSampleID = value; }
        }

        public string SoilTestSampleName
        {
            get { return _SoilTestSampleName; }
            set { _SoilTestSampleName = value; }
        }

        private Guid _SoilTestSampleID = Guid.Empty;
        private string _SoilTestSampleName = "";

        public SoilTestSampleIDInfo(Guid SoilTestSampleNameID, string SoilTestSampleName)
        {
            this.SoilTestSampleNameID = SoilTestSampleNameID;
            this.SoilTestSampleName = SoilTestSampleName;
        }
    }

    public class SampleNameMatch
    {
        /// <summary>
        /// A new instance starts as NotFound, so a search that never fills this object reports no
        /// match.
        /// </summary>
        public SampleNameSearchStatus result = SampleNameSearchStatus.NotFound;
        public Guid SoilTestSampleNameID = Guid.Empty;
        public Guid SoilTestFieldAreaID = Guid.Empty;
        public Guid FieldID = Guid.Empty;
        public Guid FarmID = Guid.Empty;
        public string SoilTestSampleNameRaw = "";
    }
}
