/*
 * Declares an observation request attached to one field work order, with a description, notes, a
 * request type string and an IFieldWorkOrder object view. Load returns a Boolean, and Delete and
 * Save return nothing.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IWeedObservationRequest
    {
        Guid                    WeedObservationRequestID { get; set; }
        Guid                    FieldWorkOrderID { get; set; }
        string                  Description { get; set; }
        string                  Notes { get; set; }
        string                  WeedObservationRequestType { get; set; }

        IFieldWorkOrder         IFieldWorkOrder { get; set; }

        void                    Delete();
        void                    Delete(Boolean AddRevision);
        Boolean                 Load(Guid WeedObservationRequestIDToLoad);
        Guid                    RowID();
        void                    Save();
    }
}
