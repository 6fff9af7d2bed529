/*
 * Shows a text file read-only: a section header with the file name, followed by a multi-line text
 * cell. RefreshData, run from the constructor, takes the path from TextEditor_Args, resolves it
 * through ffg.IO.Path.GetFilePathApp and reads it; any read error leaves the text empty.
 */
using System;
using RenraTec.Models;
using Xamarin.Forms;
namespace BelroVan
{
    public class TextEditor_ViewModel : ViewModel_Base
    {
        public string _UserID = (Guid.Empty).ToString();
        public string _FilePath = "";


        // we need to add a ScreenTitle here - so that GlobalFarmViewer can display the Title
        public string ScreenTitle
        {
            get
            {
                string title = "Text File";
                return title;
            }
        }

        private TextEditor_Args args;

        public TextEditor_ViewModel(NavigationState navigationState, TextEditor_Args _args) : base(navigationState)
        {

            args = _args;

            // Requires a ClientDeviceUserDB on the navigation state; its userid is kept as a
            // string.
            _UserID = navigationState.ClientDeviceUserDB.userid.ToString();

            RefreshData();
        }

        public override void RefreshData()
        {
            if (args != null)
            {
                _FilePath = args.FilePath;

            }
            else
            {
                _FilePath = "";

            }

            // The header is appended to _cells before the text cell, so it sits above it. With no
            // args the path is empty, and so is the header title.
            CRCell_SectionHeader shirt = new CRCell_SectionHeader();
            shirt.title = System.IO.Path.GetFileName(_FilePath);
            _cells.Add(shirt);

            CRCell_MultiLineTextView mlcell = new CRCell_MultiLineTextView();

            string text = "";
            try
            {
                text = ffg.IO.File.ReadAllText(ffg.IO.Path.GetFilePathApp(new FilePathDevice(_FilePath)));
            }
            
            catch {  }

            mlcell.Text = text;
            _cells.Add(mlcell);

        }

        public void ResetData()
        {
        }

    }
}
