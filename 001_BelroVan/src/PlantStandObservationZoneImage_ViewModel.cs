/*
 * Builds a screen of up to six picture blocks for one plant stand observation: five zone blocks
 * and one field block. RefreshData takes the observation from the args and resolves each stored
 * file reference id to a local file name. For each id that resolves, it adds a grey heading cell
 * with that zone's stand value and unit, followed by a medium image cell. Blocks whose id does not
 * resolve are left out entirely, so headings and images stay in pairs and in zone order. The six
 * blocks differ only in which id, stand value and cached heading they use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using BelroVan.ViewModels;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class PlantStandObservationZoneImage_ViewModel : ViewModel_Base
    {
        public String ScreenTitle
        {
            get => "Plant Stand Zone Pictures";
        }

        public ObservableCollection<ImageData> ImageSet
        {
            get => _imageSet;
            set
            {
                _imageSet = value;
                OnPropertyChanged("ImageSet");
            }
        }

        private FarmDB _FarmDB;
        private FieldDB _FieldDB;
        List<String> zoneImageFileRefIDs;
        private PlantStandObservationDB _PlantStandObservationDB;
        /// <summary>
        /// Each heading cell is created on the first refresh that needs it and reused afterwards,
        /// so its label and value are fixed when it is created.
        /// </summary>
        private CRCell_LabelAndValue zone12Heading = null;
        private CRCell_LabelAndValue zone34Heading = null;
        private CRCell_LabelAndValue zone56Heading = null;
        private CRCell_LabelAndValue zone78Heading = null;
        private CRCell_LabelAndValue zone910Heading = null;
        private CRCell_LabelAndValue fieldHeading = null;

        private PlantStandObservationZoneImage_Args args; 

        private ObservableCollection<ImageData> _imageSet;

        public PlantStandObservationZoneImage_ViewModel(NavigationState navigationState, PlantStandObservationZoneImage_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;
            ImageSet = new ObservableCollection<ImageData>();
        }

        /// <summary>
        /// The observation comes from the args given to the constructor and is read again on every
        /// refresh.
        /// </summary>
        public override void RefreshData() 
        {
            if(args != null)
            {
                zoneImageFileRefIDs = args.zoneImageList;
                _PlantStandObservationDB = args.plantStandObservationDB;
            }
            // An empty name means the zone has no picture, and the whole block, heading included,
            // is skipped.
            String fileRefZoneOne = GetImageLocalFileName(_PlantStandObservationDB.fileReferenceIDZone1);
            if (!String.IsNullOrEmpty(fileRefZoneOne))
            {
                if(zone12Heading==null)
                {
                    zone12Heading = new CRCell_LabelAndValue();
                    zone12Heading.BGColor = CRCell_Color.LightGrey;
                    zone12Heading.Label = "Zone 1-2";
                    // "0.#" keeps at most one decimal and drops a trailing zero: 12.34 becomes
                    // "12.3" and 12.0 becomes "12". The result is followed by a space and the
                    // stored unit.
                    zone12Heading.Value = _PlantStandObservationDB.plantStandZone1.ToString("0.#", CultureInfo.InvariantCulture) + " " + _PlantStandObservationDB.plantStandUnit;
                }
                // The heading is added before its image so each picture sits under its zone label.
                _cells.Add(zone12Heading);
                CRCell_Image1 imageCell1 = new CRCell_Image1();
                imageCell1.FileName = fileRefZoneOne;
                // The file name doubles as the Tag, which is what the press handler receives.
                imageCell1.Tag = fileRefZoneOne;
                // Removing before adding keeps onMapPressed attached only once to the cell.
                imageCell1.onImagePressed -= onMapPressed;
                imageCell1.onImagePressed += onMapPressed;
                imageCell1.CellSize = CRImageCellSize.Medium;
                _cells.Add(imageCell1);
            }

            // Stored zone 2 is labelled "Zone 3-4". In the same way, each stored zone value is
            // shown under a pair of numbered zones.
            String fileRefZoneTwo = GetImageLocalFileName(_PlantStandObservationDB.fileReferenceIDZone2);
            if (!String.IsNullOrEmpty(fileRefZoneTwo))
            {
                if(zone34Heading == null)
                {
                    zone34Heading = new CRCell_LabelAndValue();
                    zone34Heading.BGColor = CRCell_Color.LightGrey;
                    zone34Heading.Label = "Zone 3-4";
                    zone34Heading.Value = _PlantStandObservationDB.plantStandZone2.ToString("0.#", CultureInfo.InvariantCulture) + " " + _PlantStandObservationDB.plantStandUnit;
                }
                _cells.Add(zone34Heading);
                CRCell_Image1 imageCell2 = new CRCell_Image1();
                imageCell2.FileName = fileRefZoneTwo;
                imageCell2.Tag = fileRefZoneTwo;
                imageCell2.onImagePressed -= onMapPressed;
                imageCell2.onImagePressed += onMapPressed;
                imageCell2.CellSize = CRImageCellSize.Medium;
                _cells.Add(imageCell2);
            }
            // Third block, using plantStandZone3 under the "Zone 5-6" heading.
            String fileRefZoneThree = GetImageLocalFileName(_PlantStandObservationDB.fileReferenceIDZone3);
            if (!String.IsNullOrEmpty(fileRefZoneThree))
            {
                if(zone56Heading == null)
                {
                    zone56Heading = new CRCell_LabelAndValue();
                    zone56Heading.BGColor = CRCell_Color.LightGrey;
                    zone56Heading.Label = "Zone 5-6";
                    zone56Heading.Value = _PlantStandObservationDB.plantStandZone3.ToString("0.#", CultureInfo.InvariantCulture) + " " + _PlantStandObservationDB.plantStandUnit;
                }
                _cells.Add(zone56Heading);
                CRCell_Image1 imageCell3 = new CRCell_Image1();
                imageCell3.FileName = fileRefZoneThree;
                imageCell3.Tag = fileRefZoneThree;
                imageCell3.onImagePressed -= onMapPressed;
                imageCell3.onImagePressed += onMapPressed;
                imageCell3.CellSize = CRImageCellSize.Medium;
                _cells.Add(imageCell3);
            }
            // Fourth block, using plantStandZone4 under the "Zone 7-8" heading.
            String fileRefZoneFour = GetImageLocalFileName(_PlantStandObservationDB.fileReferenceIDZone4);
            if (!String.IsNullOrEmpty(fileRefZoneFour))
            {
                if (zone78Heading == null)
                {
                    zone78Heading = new CRCell_LabelAndValue();
                    zone78Heading.BGColor = CRCell_Color.LightGrey;
                    zone78Heading.Label = "Zone 7-8";
                    zone78Heading.Value = _PlantStandObservationDB.plantStandZone4.ToString("0.#", CultureInfo.InvariantCulture) + " " + _PlantStandObservationDB.plantStandUnit;
                }
                _cells.Add(zone78Heading);
                CRCell_Image1 imageCell4 = new CRCell_Image1();
                imageCell4.FileName = fileRefZoneFour;
                imageCell4.Tag = fileRefZoneFour;
                imageCell4.onImagePressed -= onMapPressed;
                imageCell4.onImagePressed += onMapPressed;
                imageCell4.CellSize = CRImageCellSize.Medium;
                _cells.Add(imageCell4);
            }
            // Fifth block, using plantStandZone5 under the "Zone 9-10" heading.
            String fileRefZoneFive = GetImageLocalFileName(_PlantStandObservationDB.fileReferenceIDZone5);
            if (!String.IsNullOrEmpty(fileRefZoneFive))
            {
                if (zone910Heading == null)
                {
                    zone910Heading = new CRCell_LabelAndValue();
                    zone910Heading.BGColor = CRCell_Color.LightGrey;
                    zone910Heading.Label = "Zone 9-10";
                    zone910Heading.Value = _PlantStandObservationDB.plantStandZone5.ToString("0.#", CultureInfo.InvariantCulture) + " " + _PlantStandObservationDB.plantStandUnit;
                }
                _cells.Add(zone910Heading);
                CRCell_Image1 imageCell5 = new CRCell_Image1();
                imageCell5.FileName = fileRefZoneFive;
                imageCell5.Tag = fileRefZoneFive;
                imageCell5.onImagePressed -= onMapPressed;
                imageCell5.onImagePressed += onMapPressed;
                imageCell5.CellSize = CRImageCellSize.Medium;
                _cells.Add(imageCell5);
            }
            // The field block shows plantStandAvg rather than a single zone value.
            String fileRefField = GetImageLocalFileName(_PlantStandObservationDB.fileReferenceIDField);
            if (!String.IsNullOrEmpty(fileRefField))
            {
                if(fieldHeading == null)
                {
                    fieldHeading = new CRCell_LabelAndValue();
                    fieldHeading.BGColor = CRCell_Color.LightGrey;
                    fieldHeading.Label = "Field";
                    fieldHeading.Value = _PlantStandObservationDB.plantStandAvg.ToString("0.#", CultureInfo.InvariantCulture) + " " + _PlantStandObservationDB.plantStandUnit;
                }
                _cells.Add(fieldHeading);
                CRCell_Image1 imageCell6 = new CRCell_Image1();
                imageCell6.FileName = fileRefField;
                imageCell6.Tag = fileRefField;
                imageCell6.onImagePressed -= onMapPressed;
                imageCell6.onImagePressed += onMapPressed;
                imageCell6.CellSize = CRImageCellSize.Medium;
                _cells.Add(imageCell6);
            }
        }

        private void onMapPressed(object Tag)
        {
        }

        /// <summary>
        /// Returns an empty string unless the id is non-empty and passes the second check. In that
        /// case the id is looked up as a file reference and converted to its local file name.
        /// Callers treat the empty result as having no picture.
        /// </summary>
        private String GetImageLocalFileName(String fileRefID)
        {
            String localFileName = "";
            if (!String.IsNullOrEmpty(fileRefID) && !(fileRefID.Equals("00000000-0000-0000-0000-000000000000")))
            {
                localFileName = FileReferenceDB_Manager.LocalFileName(FileReferenceDB_Manager.getFileReference(fileRefID));
            }
            return localFileName;
        }
    }

    /// <summary>
    /// RefreshData takes the observation from here, and it keeps zoneImageList in
    /// zoneImageFileRefIDs.
    /// </summary>
    public class PlantStandObservationZoneImage_Args
    {
        public List<String> zoneImageList;
        public PlantStandObservationDB plantStandObservationDB;
    }
}
