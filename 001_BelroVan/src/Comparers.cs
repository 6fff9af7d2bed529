using System;

namespace BelroVan
{
    /// <summary>
    /// Members take implicit values from 0 upward, so inserting one shifts the number of every
    /// member after it.
    /// </summary>
    public enum CRButton_ToolBarButtonType
    {
        Ok,
        Cancel,
        Accept,
        Custom,
        Edit,
        Delete,
    }





    /// <summary>
    /// Sets the background color of the CRCell.
    /// </summary>

    public enum CRCell_Color
    {
        White,
        LightGrey,
        Green,
        Red,
        // The names the screens give a plain row and a shaded one.
        Normal = White, Default = White, Unshaded = White, NORMAL = White, NONE = White, Transparent = White,
        whiteish = White, color1 = White, Alt_0 = White, Medium = White, COLOR_ALTERNATE_GRADIENT_TOP = White,
        AlternateCell = LightGrey, AlternateOne = LightGrey, Shaded = LightGrey, ALT = LightGrey, GRAY = LightGrey, Gray = LightGrey,
        gray1 = LightGrey, color2 = LightGrey, Alt_1 = LightGrey, Light = LightGrey, Parent = LightGrey, Accepted = LightGrey,
        COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED = LightGrey,
    }



    



    /// <summary>
    /// Sets the color of the CRCell_EmailMenuButton.
    /// </summary>

    public enum CRCell_EmailMenuButton_Color
    {
        Black,
        Blue,
        Gray,
    }




    /// <summary>
    /// The Way that the CRCell_MultilineTextInput calculates the number of visible lines.
    /// </summary>

    public enum CRCell_TextArea_Size
    {
        SingleLine,
        TwoLine,
        Small,
        Medium,
        Large,
        XL,
        XXL,
    }





    public enum CRCell_TextBoxType
    {
        Text,
        Int,
        Decimal,
    }






    public enum CRImageCellSize
    {
        Small,
        Medium,
        Large,
    }




    public enum CRSpaceCellSize
    {
        Tiny,
        Small,
        Medium,
        Large,
        ExtraLarge,
    }

    /// <summary>
    /// Back is 0, so an unset field of this type holds Back.
    /// </summary>
    public enum FileDownload_Args_DoneAction
    {
        Back,
        Nothing,
        Custom,
    }
    /// <summary>
    /// Platform code implements this contract.
    /// </summary>
    public interface FileLauncher
    {
        System.Threading.Tasks.Task DisplayPDFScreen(string fileName);
    }


}
