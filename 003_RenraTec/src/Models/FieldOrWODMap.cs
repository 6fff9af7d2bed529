/*
 * Holds a dated map record with a file reference, a type and two link IDs, and sorts newest first.
 */
using System;
namespace RenraTec.Models {
    public class FieldOrWODMap : IComparable<FieldOrWODMap> {
        public DateTime MapDate = DateTime.Now;
        public Guid MapFileReferenceID = Guid.Empty;
        public string MapType = "";

        public Guid FieldMapID = Guid.Empty;
        public Guid WeedObservationID = Guid.Empty;

        public FieldOrWODMap() { }

        public int CompareTo(FieldOrWODMap other) {
            // Negating the date comparison reverses the order, so sorting puts later MapDate
            // values first.
            return -1 * this.MapDate.CompareTo(other.MapDate);
        }
    }
}
