/*
 * An empty concrete subclass of ICRBugSubItem, so that sub-items can be created with new.
 */
using RenraTec.Sync;

namespace RenraTec.Models.Bugs
{
    public class CRBugSubItem : ICRBugSubItem
    {
        public CRBugSubItem()
        {
        }

    }
}
