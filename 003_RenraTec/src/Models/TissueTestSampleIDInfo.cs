/*
 * Carries a tissue test sample's ID and name, together with its field's ID and name and a field
 * area ID, as a single value.
 */
using System;

namespace RenraTec.Models
{
    public class TissueTestSampleIDInfo
    {
        /// <summary>
        /// TissueTestSampleNameID reads and writes this field; there is no separate name ID.
        /// </summary>
        private Guid _TissueTestSampleID = Guid.Empty;
        public Guid TissueTestSampleNameID
        {
            get
            {
                return _TissueTestSampleID;
            }
            set
            {
                _TissueTestSampleID = value;
            }
        }

        private String _TissueTestSampleName = "";
        public string TissueTestSampleName
        {
            get
            {
                return _TissueTestSampleName;
            }
            set
            {
                _TissueTestSampleName = value;
            }
        }

        Guid _FieldID = Guid.Empty;
        public Guid FieldID
        {
            get
            {
                return _FieldID;
            }
            set
            {
                _FieldID = value;
            }
        }

        private String _FieldName = "";
        public string FieldName
        {
            get
            {
                return _FieldName;
            }
            set
            {
                _FieldName = value;
            }
        }

        private Guid _TissueTestFieldAreaID = Guid.Empty;
        public Guid TissueTestFieldAreaID
        {
            get
            {
                return _TissueTestFieldAreaID;
            }
            set
            {
                _TissueTestFieldAreaID = value;
            }
        }

        /// <summary>
        /// This is the only constructor, so every instance starts from the passed values, and the
        /// Guid.Empty and "" field defaults are always overwritten here. The setters accept any
        /// value, including null strings.
        /// </summary>
        public TissueTestSampleIDInfo(Guid TissueTestSampleNameID, string TissueTestSampleName, Guid FieldID, string FieldName, Guid tissueTestFieldAreaId)
        {
            this.TissueTestSampleNameID = TissueTestSampleNameID;
            this.TissueTestSampleName = TissueTestSampleName;
            this.FieldID = FieldID;
            this.FieldName = FieldName;
            TissueTestFieldAreaID = tissueTestFieldAreaId;
        }



    }
}
