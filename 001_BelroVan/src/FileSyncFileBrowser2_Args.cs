/*
 * Supplies the data context whose folder constants the file browser uses to find its base folder.
 */
using RenraTec.Models;
using RenraTec.Models.FileSync;

namespace BelroVan
{
    public class FileSyncFileBrowser2_Args
    {
        public ICRDataContext dataContext
        {
            get;
            set;
        }
        public FileSyncFileBrowser2_Args()
        {
        }
    }
}
