/*
 * Carries a NoteListFilterObject into the note list filter screen.
 */
using RenraTec.Models;

namespace BelroVan
{
    public class NoteListFilter_Args
    {
        public NoteListFilterObject noteListFilterObject
        {
            get;
            set;
        }
        public NoteListFilter_Args()
        {
        }
    }
}
