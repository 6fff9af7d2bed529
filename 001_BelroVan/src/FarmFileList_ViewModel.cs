/*
 * Lists a farm's synced files as tappable cells. RefreshData takes the current farm from the
 * navigation state and derives its UTM zone. It asks the file sync repository for the farm's
 * files, drops those marked deleted and sorts the rest by file name. It then adds one
 * file-explorer cell for each file whose extension is txt, bmp, shp, kmz or kml. Each cell carries
 * its file as Tag and reports taps to FileCell1_onCellPressed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using RenraTec.Models;
using RenraTec.Helper;
using RenraTec.Models.FileSync;
using RenraTec.TD;
using RenraTec;

namespace BelroVan
{
    public class FarmFileList_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB;

        private Farm farm;
        /// <summary>
        /// Zone number taken from the farm, worked out again on each RefreshData call.
        /// </summary>
        private int utmZone;

        public string ScreenTitle
        {
            get { return "Farm Files"; }
        }

        private List<FieldDB> Fields { get { return _Fields; } }
        List<FieldDB> _Fields = new List<FieldDB>();

        public FarmFileList_ViewModel(NavigationState navigationState) : base(navigationState)
        {
        }

        public void ResetData()
        {
            _Fields = new List<FieldDB>();
        }

        public override void RefreshData()
        {
            _FarmDB = this.navigationState.theFarm;

            farm = new Farm(navigationState.DataContext, _FarmDB);
            utmZone = RenraTec.Models.IFarm_Manager.UtmZoneInt(farm);

            List<IFileSyncFile> fswaFiles = ffg.GetFileSyncFileRepository().GetFileSyncFilesForFarm(new Guid(_FarmDB.farmID), false, "").Where(fsf => !fsf.Deleted).ToList().OrderBy(x => x.FileName).ToList();
            foreach (var farmFile in fswaFiles)
            {
                // The extension is lowercased and loses its dot, so "Map.KMZ" gives "kmz" and
                // passes the test below, while a name with no extension gives "" and is skipped.
                string ext = Path.GetExtension(farmFile.FileName).ToLower().TrimStart('.');
                if (new[] { "txt", "bmp", "shp", "kmz", "kml" }.Contains(ext))
                {
                    CRCell_FileExplorerButton fileCell = new CRCell_FileExplorerButton();
                    fileCell.label1 = farmFile.FileName;
                    fileCell.SetImageType(Path.GetExtension(farmFile.FileName));
                    fileCell.Tag = farmFile;
                    fileCell.onCellPressed += FileCell1_onCellPressed;
                    fileCell.WrapLabel = true;
                    _cells.Add(fileCell);
                }
            }

        }


        private void FileCell1_onCellPressed(object tag)
        {
            if(tag != null) {
                IFileSyncFile farmFile = (IFileSyncFile)tag;
            }
        }
    }

    public class FarmFileList_Args
    {
        public FarmFileList_Args()
        {

        }
    }

}
