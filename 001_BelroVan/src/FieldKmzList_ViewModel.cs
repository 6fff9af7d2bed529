/*
 * Lists the synced .kmz files of one field of one farm as file-explorer cells. RefreshData takes
 * the farm and field from the args and asks the file sync repository for that field's .kmz files.
 * It then appends one cell per file to _cells. Each cell shows the file name and carries the
 * device file path in its Tag. Pressing a cell wraps that path in a GenericMap_File list.
 */
using System;
using System.Collections.Generic;
using System.Json;
using Xamarin.Forms;
using System.IO;
using Xamarin.Essentials;
using RenraTec.Models.FileSync;

namespace BelroVan
{
	public class FieldKmzList_ViewModel : ViewModel_Base
	{
		private FieldDB _FieldDB;
		private FarmDB _FarmDB;

		private FieldKmzList_Args args;

		public string ScreenTitle
        {
			get
			{
				return "Field Kmz Files";
            }
        }

		private List<FieldDB> _Fields = new List<FieldDB>();
		private List<FieldDB> Fields
		{
			get { return _Fields; }
		}

		public FieldKmzList_ViewModel(NavigationState navigationState, FieldKmzList_Args _args) : base(navigationState)
		{
			args = _args;
			_Fields = new List<FieldDB>();

			RefreshData();
		}

		public override void RefreshData()
		{
			if (args != null)
			{
				_FieldDB = args.fieldDB;
				_FarmDB = args.farmDB;
			}
			else
			{
				_FieldDB = null;
				_FarmDB = null;
			}

			// farmID and fieldID must be GUID strings: new Guid throws FormatException on any
			// other text and ArgumentNullException on null.
			IEnumerable<IFileSyncFile> syncedKmzFiles = ffg.GetFileSyncFileRepository().GetFileSyncFilesForField(new Guid(_FarmDB.farmID), new Guid(_FieldDB.fieldID), false, ".kmz");
            foreach (IFileSyncFile file in syncedKmzFiles)
            {
				CRCell_FileExplorerButton kmzCell1 = new CRCell_FileExplorerButton();

				kmzCell1.label1 = file.FileName;

				kmzCell1.imageType = CRFileExplorerImageTypes.KMZ;

				// The tag holds the device path as a string, which KmzCell1_onCellPressed casts
				// back.
				kmzCell1.Tag = ffg.IO.Path.GetFilePathDevice(file.FilePath).ToString();

				kmzCell1.onCellPressed += KmzCell1_onCellPressed;

				_cells.Add(kmzCell1);
			}
		}

        private void KmzCell1_onCellPressed(object tag)
        {
            if (tag != null)
			{
				// The cast relies on RefreshData storing string tags on these cells.
				string selectedFilePath = (string)tag;

				var mapItems = new List<GenericMap_File>();
				mapItems.Add(new GenericMap_File(selectedFilePath));
			}
		}
	}
}
