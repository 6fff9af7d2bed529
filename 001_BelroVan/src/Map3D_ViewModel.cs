/*
 * Backs the add/edit screen for one 3D map record. RefreshData reads the add flag and starts a
 * fresh Map3DObject, which the delete, accept and note handlers then read and change. Picture
 * handlers set size limits for the next attached picture, clear one of six file-reference slots,
 * and confirm removals through DisplayMessage dialogs. Home and Back ask for confirmation only
 * when Map3DObject_Manager reports changes; Accept saves only once a field with a name is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;

namespace BelroVan
{
    public class Map3D_ViewModel : ViewModel_Base
    {
        FieldDB _FieldDB;
        FarmContactDB _FarmContactDB;
        /// <summary>
        /// Empty-Guid text until the constructor copies the farm contact's ID, so theFarmContact
        /// must be set before construction.
        /// </summary>
        public string _FarmContactID = System.Guid.Empty.ToString();

        Map3DObject map3DObj;
        Map3DDB map3DDB;
        /// <summary>
        /// Copied from args on each RefreshData.
        /// </summary>
        bool _isAdd = false;

        CRCell_Heading1 fieldandcropheading;
        CRCell_Heading1 dateHeading;
        CRCell_Heading1 map3DHeading;
        CRCell_Heading1 keepOriginalImageSizeHeading;

        CRCell_Heading1 noteHeading;

        CRCell_LabelAndValueTwoLine fieldcell;
        CRCell_LabelAndValue observationDateCell;
        CRCell_LabelAndValue createdByCell;
        CRCell_CheckBox keepOriginalImageSizeCheckBox;

        CRCell_Heading1 map1Heading;
        CRCell_LinkButton selectMap1PictureButton;

        CRCell_Heading1 map2Heading;
        CRCell_LinkButton selectMap2PictureButton;
        CRCell_LinkButton selectMap2LegendButton;

        CRCell_Heading1 map3Heading;
        CRCell_LinkButton selectMap3PictureButton;

        CRCell_Heading1 map4Heading;
        CRCell_LinkButton selectMap4PictureButton;
        CRCell_LinkButton selectMap4LegendButton;

        CRCell_TextBox categoryTextBox = new CRCell_TextBox();
        CRCell_TextArea noteTextArea;

        /// <summary>
        /// Mirrors the checkbox through KeepOriginalImageSizeChanged; AttachPictureButtonPressed
        /// reads the checkbox itself, not this field.
        /// </summary>
        bool keepOriginalImageSize = false;
        /// <summary>
        /// The tag of the last attach button pressed, e.g. "field".
        /// </summary>
        string mapForPicture = "";

        /// <summary>
        /// Limits for the next attached picture, set in AttachPictureButtonPressed; all three are
        /// zero when the original size is kept.
        /// </summary>
        long maxSize;
        long maxWidth;
        long maxHeight;

        public Map3D_ViewModel(NavigationState navigationState, Map3D_ViewModel_Args _args)
            : base(navigationState)
        {
            args = _args;

            _FarmContactDB = navigationState.theFarmContact;

            _FarmContactID = _FarmContactDB.farmContactID;
        }

        public string ScreenTitle
        {
            get
            {
                // Falls back to the plain title while no field is known.
                if (_FieldDB != null)
                {
                    return (_FieldDB.fieldName + " 3D Map");
                }
                else
                {
                    return "3D Map";
                }
            }
        }

        Map3D_ViewModel_Args args;
        #region RefreshData
        public override void RefreshData()
        {
            // args must be non-null; each refresh replaces map3DObj with a new empty object,
            // dropping any edits held in the previous one.
            _isAdd = args.isAdd;

            map3DObj = new Map3DObject();
        }
        #endregion RefreshData

        private string GetMapTypeHeader(string mapTypeValue)
        {
            string ret = "Map";

            // Checked in order with case-sensitive Contains, so "Elevation EC" gives "Elevation
            // Map" and "ec survey" falls through to "Map".
            if(mapTypeValue.Contains("Sybebex") || mapTypeValue.Contains("SYBEBEX"))
            {
                ret = "SYBEBEX Map";
            }
            else if(mapTypeValue.Contains("Elevation"))
            {
                ret = "Elevation Map";
            }
            else if(mapTypeValue.Contains("EC"))
            {
                ret = "EC Map";
            }
            else if(mapTypeValue.Contains("Drainage"))
            {
                ret = "Drainage Plan";
            }


            return ret;
        }
        #region FieldCell
        private void SelectFieldCropButtonPressed(object tag)
        {
        }
        #endregion FieldCell

        #region PictureCell

        private void KeepOriginalImageSizeChanged(object tag)
        {
            if (keepOriginalImageSizeCheckBox.Checked)
            {
                keepOriginalImageSize = true;
            }
            else
            {
                keepOriginalImageSize = false;
            }
        }
        private void AttachPictureButtonPressed(object tag)
        {
            mapForPicture = tag.ToString();
            // Reads the checkbox cell, which must exist by now. The "field" tag gets a landscape
            // 1024 by 576 box, and every other tag a portrait 576 by 1024 box.
            if (!keepOriginalImageSizeCheckBox.Checked)
            {
                maxSize = 400000;
                // 1 MB = 1048576
                // .5 MB = 524288

                if (tag.ToString().Equals("field"))
                {
                    maxWidth = 1024;
                    maxHeight = 576;
                }
                else
                {
                    //portrait
                    maxWidth = 576;
                    maxHeight = 1024;
                }
            }
            else
            {
                maxSize = 0;
                maxWidth = 0;
                maxHeight = 0;
            }
        }

        private void onImagePressed(object Tag)
        {
            if (Tag is FileReferenceDB)
            {
                string ext = System.IO.Path.GetExtension(FileReferenceDB_Manager.LocalFileName(Tag as FileReferenceDB));
                // Case-sensitive extension check on the reference's local file name, so ".JPG"
                // does not match ".jpg".
                if (ext != ".bmp" && ext != ".jpg")
                {
                }
            }

        }

        private void onImageDownloadPressed(object Tag)
        {
            if (Tag is FileReferenceDB)
            {
                FileReferenceDB fileReference = Tag as FileReferenceDB;
                List<FileDownload_FileReferenceDB> fileDownload_FileReferenceDBs = new List<FileDownload_FileReferenceDB>();
                FileDownload_FileReferenceDB thisPic = new FileDownload_FileReferenceDB(fileReference);
                fileDownload_FileReferenceDBs.Add(thisPic);
            }

        }

        private void onDeleteImagePressed(object Tag)
        {
            if (Tag is FileReferenceDB)
            {

                FileReferenceDB fileReference = Tag as FileReferenceDB;
                // The ID is read before the dialog, so the delegate below works from a plain
                // string.
                string fileReferenceID = fileReference.fileReferenceID;
                navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove this Picture", "Don't Remove it", "Remove it", null, delegate
                {
                    // Add and edit modes take the same path: DataChanged runs only when
                    // RemovePicture cleared a slot.
                    if (_isAdd)
                    {
                        if (RemovePicture(fileReferenceID))
                        {
                            DataChanged();
                        }
                    }
                    else
                    {
                        if (RemovePicture(fileReferenceID))
                        {
                            DataChanged();
                        }
                    }
                });
            }
        }

        private bool RemovePicture(string removeFileReferenceID)
        {
            // Clears at most one slot, the first whose ID matches, in the order picture 1 to 4,
            // then legend 2 and legend 4, by setting it to the empty-Guid text. Returns false when
            // nothing matched or map3DDB is null.
            bool ret = false;
            if (map3DObj.map3DDB != null)
            {
                if (map3DObj.map3DDB.fileReferenceID1.Equals(removeFileReferenceID))
                {
                    map3DObj.map3DDB.fileReferenceID1 = System.Guid.Empty.ToString();
                    ret = true;
                }
                else if (map3DObj.map3DDB.fileReferenceID2.Equals(removeFileReferenceID))
                {
                    map3DObj.map3DDB.fileReferenceID2 = System.Guid.Empty.ToString();
                    ret = true;
                }
                else if (map3DObj.map3DDB.fileReferenceID3.Equals(removeFileReferenceID))
                {
                    map3DObj.map3DDB.fileReferenceID3 = System.Guid.Empty.ToString();
                    ret = true;
                }
                else if (map3DObj.map3DDB.fileReferenceID4.Equals(removeFileReferenceID))
                {
                    map3DObj.map3DDB.fileReferenceID4 = System.Guid.Empty.ToString();
                    ret = true;
                }
                else if (map3DObj.map3DDB.legendFileReferenceID2.Equals(removeFileReferenceID))
                {
                    map3DObj.map3DDB.legendFileReferenceID2 = System.Guid.Empty.ToString();
                    ret = true;
                }
                else if (map3DObj.map3DDB.legendFileReferenceID4.Equals(removeFileReferenceID))
                {
                    map3DObj.map3DDB.legendFileReferenceID4 = System.Guid.Empty.ToString();
                    ret = true;
                }
            }
            return ret;
        }

        #endregion PictureCell

        #region Delegates
        private void DataChanged()
        {
        }
        #endregion

        public void HomeButtonPressed()
        {
            // Navigates straight home when ChangesExist is false; otherwise the delegate given to
            // DisplayMessage does the navigation.
            if (Map3DObject_Manager.ChangesExist(map3DObj))
            {
                navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving?", "Don't Go Home", "Go Home", null, delegate
                {
                    navigationState.navigationCoordinator.Home();
                });
            }
            else
            {
                navigationState.navigationCoordinator.Home();
            }
        }
        #region Button Actions

        public void BackButtonPressed()
        {
            // Same confirmation pattern as HomeButtonPressed, but navigating back.
            if (Map3DObject_Manager.ChangesExist(map3DObj))
            {
                navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null, delegate
                {
                    navigationState.navigationCoordinator.Back();
                });
            }
            else
            {
                navigationState.navigationCoordinator.Back();
            }
        }

        private void CancelButtonPressed(object Tag)
        {
            // Leaves without the changes check used by BackButtonPressed.
            navigationState.navigationCoordinator.Back();
        }

        private void DeleteButtonPressed(object tag)
        {
            string _message = "Warning";
            string _alertMessage = "Are you sure you want to remove this 3D Map record?";

            string _okText = "Don't Remove it";
            string _cancelText = "Remove it";

            // Deletion and navigation happen only inside the delegate passed to the dialog.
            this.navigationState.navigationCoordinator.DisplayMessage(_message, _alertMessage, _okText, _cancelText, null, delegate
            {
                DeleteMap3DRecord();
            });

        }

        private void DeleteMap3DRecord()
        {
            // Deletes before navigating back, so the previous screen is reached after the record
            // is gone.
            Map3DDB_Manager.Delete(map3DObj.map3DDB);
            navigationState.navigationCoordinator.Back();
        }

        private void UpdateNoteFromScreen()
        {
            // Writes to the map3DDB field, not to map3DObj.map3DDB, which NoteTextChanged and
            // AcceptButtonPressed use.
            map3DDB.notes = noteTextArea.Text;
        }
        private void AcceptButtonPressed(object Tag)
        {
            // A field must be chosen and named; otherwise a single-button warning is shown and
            // nothing is saved.
            if (map3DObj.fieldDB == null || string.IsNullOrEmpty(map3DObj.fieldDB.fieldName))
            {
                navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select a Field and Crop prior to saving this record.", "Ok", "", null, null);
            }
            else
            {
                Map3DDB_Manager.Save(map3DObj.map3DDB);
                navigationState.navigationCoordinator.Back();
            }
        }

        private void NoteTextChanged(CRCell sender, string text)
        {
            // Keeps the text area and map3DObj.map3DDB.notes in step on each edit.
            noteTextArea.Text = text;
            map3DObj.map3DDB.notes = text;
        }

        private void CaptureNoteTextChanges()
        {
            // Same target as UpdateNoteFromScreen: the map3DDB field.
            map3DDB.notes = noteTextArea.Text;
        }
        #endregion Button Actions
    }

    public class Map3D_ViewModel_Args
    {
        public String map3DID { get; set; }
        /// <summary>
        /// Read into _isAdd by RefreshData.
        /// </summary>
        public bool isAdd { get; set; }

    }
}
