/*
 * Passes the path of the file that TextEditor_ViewModel reads and shows.
 */
using RenraTec.Models;
namespace BelroVan
{
    public class TextEditor_Args
    {
        public string FilePath { get; set; }

    }
}
