/*
 * Takes the data context and farm from the navigation state and starts with a new NoteObject.
 * Helpers work on that note's files: one wraps each file reference lacking a local copy for
 * download, the other checks whether named image files are on disk.
 */
using System.Collections.Generic;
using System.IO;

using Xamarin.Forms;

namespace BelroVan.ViewModels.Notes
{
      public class XF_NoteViewModel : ViewModel_Base
    {
     protected RenraTec.Models.ICRDataContext _dataContext;
     protected FarmDB _farmDB;
     protected NoteObject NoteObject;   

        public XF_NoteViewModel(NavigationState _navigationState): base(_navigationState)
        {
     _dataContext = navigationState.DataContext;
     _farmDB = _navigationState.theFarm;   
     
     NoteObject = new NoteObject();

        }

    protected void downloadAllFileReferences()
    {
     // for note - tasks:
     List<FileReferenceDB> frList = NoteDB_Manager.getAllFileReferences(NoteObject.note);
     List<FileDownload_FileReferenceDB> frListSorted = new List<FileDownload_FileReferenceDB>();

     foreach (FileReferenceDB fr in frList)
     {
      if (!fr.haveFile)
      {
       frListSorted.Add(new FileDownload_FileReferenceDB(fr));
      }
     }
    }

    /// <summary>
    /// Returns true only when every non-empty name exists on disk; blank entries are skipped, so an
    /// empty list gives true.
    /// </summary>
    protected bool imageFilesExist(List<string>fileNames)
    {
              bool retVal = true;
     foreach ( string fn in fileNames)
     {
      if (string.IsNullOrEmpty(fn))
      {
       continue;
      }

      if (!File.Exists(fn))
      {
       retVal = false;
      }
     }

     return retVal;
    }

    }
}
