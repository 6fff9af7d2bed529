/*
 * Holds viewer settings on top of Urho's ApplicationOptions: temp directory, background colour,
 * text size and style, logging, the visual lists and screen-capture flags. Replacing the Grids,
 * Polygons or Overlays list, or setting ScreenCapturePath, raises SceneChanged; the other setters
 * only store their value. Adding items to a list returned by a getter raises nothing, because only
 * the setters call RaiseSceneChanged.
 */
using RenraTec.Logging;
using System;
using System.Collections.Generic;
using Urho;

namespace RenraTec.TD
{
    public class ViewerOptions : ApplicationOptions
    {
        public string TempDirectoryName { get; set; }

        private List<MultiPolygonVisual> polygons = new List<MultiPolygonVisual>();
        private List<GridVisual> grids  = new List<GridVisual>();
        private List<OverlayVisual> overlays = new List<OverlayVisual>();
        private bool screenCaptureSaveLegends = false;
        private bool screenCaptureShowNorth = false;
        private string screenCapturePath = string.Empty;
        private bool screenCaptureTrim = true;
        private bool screenCaptureShowLegends = true;

        /// <summary>
        /// The Black default is always replaced by the constructor's backgroundColor argument.
        /// </summary>
        public Color BackgroundColor { get; set; } = Color.Black;

        /// <summary>
        /// TextSize - size of text to be used in elements of the view for example scale text under the scale bar.
        /// </summary>
        public int TextSize { get; set; } = 3;

        public bool Trace { get; set; }
        public ICRLogger Logger { get; set; }
        public List<GridVisual> Grids
        {
            get { return grids; }
            // Raises SceneChanged even when the same list is assigned again, since no comparison
            // is made.
            set
            {
                grids = value;
                RaiseSceneChanged(new EventArgs());
            }
        }
        public List<MultiPolygonVisual> Polygons
        {
            get { return polygons; }
            set
            {
                polygons = value;
                RaiseSceneChanged(new EventArgs());
            }
        }
        public List<OverlayVisual> Overlays
        {
            get { return overlays; }
            set
            {
                overlays = value;
                RaiseSceneChanged(new EventArgs());
            }
        }
        /// <summary>
        /// Unlike the other capture settings, changing the path raises SceneChanged.
        /// </summary>
        public string ScreenCapturePath
        {
            get { return screenCapturePath; }
            set
            {
                screenCapturePath = value;
                RaiseSceneChanged(new EventArgs());
            }
        }


        /// <summary>
        /// These capture flags store their value without raising SceneChanged.
        /// </summary>
        public bool ScreenCaptureTrim
        {
            get { return screenCaptureTrim; }
            set { screenCaptureTrim = value; }
        }



        public bool ScreenCaptureShowLegends
        {
            get { return screenCaptureShowLegends; }
            set { screenCaptureShowLegends = value; }
        }


        public bool ScreenCaptureSaveLegends
        {
            get { return screenCaptureSaveLegends; }
            set { screenCaptureSaveLegends = value; }
        }

        public bool ScreenCaptureShowNorth
        {
            get { return screenCaptureShowNorth; }
            set { screenCaptureShowNorth = value; }
        }

        public CRViewer.TextStyle TextStyle { get; set; }

        #region Constructor

        /// <summary>
        /// assetsFolder goes to the ApplicationOptions base; TextSize, the visual lists and capture
        /// settings keep their defaults.
        /// </summary>
        public ViewerOptions(string assetsFolder, string tempDirectoryName, Color backgroundColor, bool trace, ICRLogger logger) : base(assetsFolder)
        {
            TempDirectoryName = tempDirectoryName;
            Trace = trace;
            Logger = logger;
            BackgroundColor = backgroundColor;
        }
        #endregion


        /// <summary>
        /// Handlers run synchronously on the thread calling a setter, with this options object as
        /// sender.
        /// </summary>
        public event EventHandler SceneChanged;
        protected virtual void RaiseSceneChanged(EventArgs e)
        {
            // The null-conditional invoke lets setters run when no handler is subscribed.
            SceneChanged?.Invoke(this, e);
        }

    }
}
