/*
 * Builds the cell list for the screen that shows an observation's zone and field pictures.
 * RefreshData takes the observation from the args and passes each of its six file reference IDs to
 * GetImageLocalFileName. For every ID that resolves to a file name, it adds a grey heading cell
 * followed by a medium image cell. The five zone IDs get paired headings, so Zone1 shows as "Zone
 * 1-2" and Zone5 as "Zone 9-10". The field picture comes last, under "Field". A picture whose ID
 * is empty or the empty GUID adds neither a heading nor an image.
 */
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public class VRZoneObservationZoneImage_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB;
        FieldDB _FieldDB;
        /// <summary>
        /// Set from args.zoneImageList on each refresh; the cells are built from the observation's
        /// own file reference fields instead.
        /// </summary>
        List<string> zoneImageFileRefIDs;
        VRZoneObservationDB _VRZoneObservationDB;

        /// <summary>
        /// Heading cells live in fields so each is built once and the same instance is added again
        /// on later refreshes.
        /// </summary>
        CRCell_LabelAndValue zone12Heading;
        CRCell_LabelAndValue zone34Heading;
        CRCell_LabelAndValue zone56Heading;
        CRCell_LabelAndValue zone78Heading;
        CRCell_LabelAndValue zone910Heading;
        CRCell_LabelAndValue fieldHeading;

        /// <summary>
        /// Kept from the constructor and read on every RefreshData, so the observation can be taken
        /// from it again on each refresh.
        /// </summary>
        VRZoneObservationZoneImage_Args args;

        public string ScreenTitle { get { return "VR Zone Pictures"; } }

        public VRZoneObservationZoneImage_ViewModel(NavigationState navigationState, VRZoneObservationZoneImage_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;
        }


        public override void RefreshData()
        {
            // With null args the observation fields keep whatever an earlier refresh stored.
            if (args != null)
            {
                zoneImageFileRefIDs = args.zoneImageList;
                _VRZoneObservationDB = args.vrZoneObservationDB;
            }

            
            // An empty result means there is no picture for this slot, so the whole
            // heading-and-image pair is skipped.
            string fileName = GetImageLocalFileName(_VRZoneObservationDB.fileReferenceIDZone1);
            if (!string.IsNullOrEmpty(fileName))
            {
                // Created only on the first refresh that finds a Zone1 picture; later refreshes
                // reuse this cell with its label and colour.
                if (zone12Heading == null)
                {
                    zone12Heading = new CRCell_LabelAndValue();
                    zone12Heading.BGColor = CRCell_Color.LightGrey;
                    zone12Heading.Label = "Zone 1-2";
                }
                this._cells.Add(zone12Heading);

                CRCell_Image1 imageCell = new CRCell_Image1();
                imageCell.FileName = fileName;
                // The tag is the local path, so a press hands the file name to onMapPressed.
                imageCell.Tag = fileName;
                // Removing before adding keeps onMapPressed attached to the cell at most once.
                imageCell.onImagePressed -= new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.onImagePressed += new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.CellSize = CRImageCellSize.Medium;
                this._cells.Add(imageCell);
            }

            // Same pattern as Zone1: the second zone ID appears under the "Zone 3-4" heading.
            fileName = GetImageLocalFileName(_VRZoneObservationDB.fileReferenceIDZone2);
            if (!string.IsNullOrEmpty(fileName))
            {
                if (zone34Heading == null)
                {
                    zone34Heading = new CRCell_LabelAndValue();
                    zone34Heading.BGColor = CRCell_Color.LightGrey;
                    zone34Heading.Label = "Zone 3-4";
                }
                this._cells.Add(zone34Heading);

                CRCell_Image1 imageCell = new CRCell_Image1();
                imageCell.FileName = fileName;
                imageCell.Tag = fileName;
                imageCell.onImagePressed -= new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.onImagePressed += new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.CellSize = CRImageCellSize.Medium;
                this._cells.Add(imageCell);
            }

            // The third zone ID maps to the "Zone 5-6" heading.
            fileName = GetImageLocalFileName(_VRZoneObservationDB.fileReferenceIDZone3);
            if (!string.IsNullOrEmpty(fileName))
            {
                if (zone56Heading == null)
                {
                    zone56Heading = new CRCell_LabelAndValue();
                    zone56Heading.BGColor = CRCell_Color.LightGrey;
                    zone56Heading.Label = "Zone 5-6";
                }
                this._cells.Add(zone56Heading);

                CRCell_Image1 imageCell = new CRCell_Image1();
                imageCell.FileName = fileName;
                imageCell.Tag = fileName;
                imageCell.onImagePressed -= new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.onImagePressed += new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.CellSize = CRImageCellSize.Medium;
                this._cells.Add(imageCell);
            }

            // The fourth zone ID maps to the "Zone 7-8" heading.
            fileName = GetImageLocalFileName(_VRZoneObservationDB.fileReferenceIDZone4);
            if (!string.IsNullOrEmpty(fileName))
            {
                if (zone78Heading == null)
                {
                    zone78Heading = new CRCell_LabelAndValue();
                    zone78Heading.BGColor = CRCell_Color.LightGrey;
                    zone78Heading.Label = "Zone 7-8";
                }
                this._cells.Add(zone78Heading);

                CRCell_Image1 imageCell = new CRCell_Image1();
                imageCell.FileName = fileName;
                imageCell.Tag = fileName;
                imageCell.onImagePressed -= new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.onImagePressed += new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.CellSize = CRImageCellSize.Medium;
                this._cells.Add(imageCell);
            }

            // The fifth zone ID maps to the "Zone 9-10" heading.
            fileName = GetImageLocalFileName(_VRZoneObservationDB.fileReferenceIDZone5);
            if (!string.IsNullOrEmpty(fileName))
            {
                if (zone910Heading == null)
                {
                    zone910Heading = new CRCell_LabelAndValue();
                    zone910Heading.BGColor = CRCell_Color.LightGrey;
                    zone910Heading.Label = "Zone 9-10";
                }
                this._cells.Add(zone910Heading);

                CRCell_Image1 imageCell = new CRCell_Image1();
                imageCell.FileName = fileName;
                imageCell.Tag = fileName;
                imageCell.onImagePressed -= new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.onImagePressed += new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.CellSize = CRImageCellSize.Medium;
                this._cells.Add(imageCell);
            }

            // The field picture is added after all five zones, so it always ends the list when
            // present.
            fileName = GetImageLocalFileName(_VRZoneObservationDB.fileReferenceIDField);
            if (!string.IsNullOrEmpty(fileName))
            {
                if (fieldHeading == null)
                {
                    fieldHeading = new CRCell_LabelAndValue();
                    fieldHeading.BGColor = CRCell_Color.LightGrey;
                    fieldHeading.Label = "Field";
                }
                this._cells.Add(fieldHeading);

                CRCell_Image1 imageCell = new CRCell_Image1();
                imageCell.FileName = fileName;
                imageCell.Tag = fileName;
                imageCell.onImagePressed -= new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.onImagePressed += new CRCell_Image1_ImagePressedEvent(onMapPressed);
                imageCell.CellSize = CRImageCellSize.Medium;
                this._cells.Add(imageCell);
            }
        }
        

        void onMapPressed(Object Tag)
        {

        }

        public void HomeButtonPressed()
        {
            this.navigationState.navigationCoordinator.Home();
        }

        public void BackButtonPressed()
        {
        }

        /// <summary>
        /// Turns a file reference ID into the local file path held for it by
        /// FileReferenceDB_Manager. Null, empty and the empty GUID string all return an empty
        /// string without any lookup, and RefreshData reads an empty string as "no picture".
        /// </summary>
        private string GetImageLocalFileName(string fileRefID)
        {
            string fileName = "";

            if (!(string.IsNullOrEmpty(fileRefID) || fileRefID.Equals(System.Guid.Empty.ToString())))
            {
                fileName = FileReferenceDB_Manager.LocalFileName(FileReferenceDB_Manager.getFileReference(fileRefID));
            }
            return fileName;
        }
    }
}
