/*
 * Declares callback delegates for pickers and dialogs, a contract for saving an image as JPG, and
 * enums for file explorer icons, note kinds, note filtering and ad cell sizes. The dialog
 * delegates return void, so any answer reaches the caller through the callback it passes in.
 */
using System;
using BelroVan.Models.Enums;
using Xamarin.Forms;

namespace BelroVan
{
    public delegate void DatePickerChangedEvent(DateTime dateTime);
    public delegate void DisplayMessageButtonPressedDelegate();
    /// <summary>
    /// The buttons are matched by position: Button1Action goes with Button1Text and Button2Action
    /// with Button2Text.
    /// </summary>
    public delegate void DisplayMessageHandler(string Title, string Message, string Button1Text, string Button2Text, DisplayMessageButtonPressedDelegate Button1Action, DisplayMessageButtonPressedDelegate Button2Action);
    public delegate void DisplayTextInputDialogClosedDelegate(string NewText, bool Cancelled);
    /// <summary>
    /// The entered text comes back through InputClosedAction together with a Cancelled flag.
    /// MaskText is passed along as a plain bool.
    /// </summary>
    public delegate void DisplayTextInputDialogHandler(string Title, string Message, string DefaultText, bool MaskText, DisplayTextInputDialogClosedDelegate InputClosedAction);
    public delegate void PickerChangedEvent(string Key, string Value);

    public interface ICRImage
    {
        bool SaveAsJPG(string DestinationPath);
    }

    /// <summary>
    /// No member has an explicit value, so each is numbered by its position. Download is 0, None is
    /// 17 and GRD is 18. Inserting a member before GRD would change GRD's number.
    /// </summary>
    public enum CRFileExplorerImageTypes
    {
        Download,
        BMP,
        CSV,
        DOC,
        GIF,
        JPG,
        KML,
        KMZ,
        PDF,
        PNG,
        RTF,
        SHP,
        XLS,
        XML,
        TXT,
        Folder,
        Unknown,
        None,
        GRD,
    }


    public enum NoteTypeString
    {
        FieldNote,
        FarmNote,
        FieldOperationNote,
        FieldWorkOrderNote,
        EquipmentNote,
        VariableRatePrescriptionNote,
        CropPlantingNote,
        StorageLocationNote,
        WeedObservationNote
    }

    public enum Notes_SelectionType
    {
        UnreadOnly,
        All,
    }



    /// <summary>
    /// Sets the cell size to be used by CRAdCell.
    /// </summary>

    public enum CRAdCellSize
    {
        Tiny,
        Small,
        Medium,
        Large,
        ExtraLarge,
    }

    /// <summary>
    /// Used by CRCellEntry.
    /// </summary>

    public delegate void AcresChangedEvent(double newAcres);
}
