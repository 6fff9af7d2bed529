/*
 * Hosts a 3D terrain scene in a Forms view through an Urho surface and keeps it in step with the
 * view model's layer list. The surface and the running Urho application are static, so they are
 * created once and then shared by every later instance. Each new renderer re-parents the surface,
 * builds a fresh elevation grid with the visible layers, swaps it into the viewer options and
 * disposes the grids it replaced. Layer changes pushed through OnNext only replace the layers on
 * the current grid.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BelroVan.ViewModels.Map3D;
using BelroVan;
using RenraTec.TD;
using CyvaVan.Controls;
using BelroVan.Converters;


using Urho.Droid;

[assembly: ExportRenderer(typeof(Map3DContentView), typeof(CropPro_Android.Screens.Maps3D.Map3DContentViewRenderer))]

namespace CropPro_Android.Screens.Maps3D
{
    public class Map3DContentViewRenderer : ViewRenderer, IObserver<GenericMap_File>
    {
        Map3DContentView pageView;
        Model3DScreenPage_ViewModel viewModel;
        private GridVisual elevationGrid;
        private Android.App.Activity activity;
        /// <summary>
        /// Static so the surface and application outlive a single page; a later renderer takes them
        /// over instead of creating new ones.
        /// </summary>
        static UrhoSurfacePlaceholder surface;
        static Urho.Application SybebexSurfaceApp;
        IDisposable unsubscriber;

        public Map3DContentViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // Sizes the surface to exactly this renderer's bounds, so bounds 0,0,1080,1600 give a
            // 1080 by 1600 surface at the top-left corner.
            var msw = MeasureSpec.MakeMeasureSpec(r - l, Android.Views.MeasureSpecMode.Exactly);
            var msh = MeasureSpec.MakeMeasureSpec(b - t, Android.Views.MeasureSpecMode.Exactly);
            if (surface != null)
            {
                surface.Measure(msw, msh);
                surface.Layout(0, 0, r - l, b - t);

            }

        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            // Only a fresh attach of a new element sets up the scene; re-attaches and detaches
            // return early.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }

            pageView = e.NewElement as Map3DContentView;
            viewModel = pageView.BindingContext as Model3DScreenPage_ViewModel;

            unsubscriber = viewModel.Subscribe(this);

            // SetupUserInterface is async void, so this catch only sees exceptions thrown before
            // its first await.
            try
            {
                SetupUserInterface();
            }
            catch (Exception ex)
            {

            }
        }


        async void SetupUserInterface()
        {
            activity = this.Context as Android.App.Activity;

            List<Layer> layers = new List<Layer>();
            foreach (GenericMap_File file in viewModel.LayerList)
            {
                if (file.Visible)
                {
                    Layer layer = new Layer(file.FilePath, 100, SkiaSharp.SKColors.Black, double.MinValue, double.MaxValue, double.MaxValue, double.MinValue);
                    // Layers with neither a texture image nor any flags are left out of the scene.
                    if (layer.TextureImage != null || layer.Flags.Count > 0)
                    {
                        layers.Add(layer);
                    }
                }
            }

            if (surface == null)
            {
                List<GridVisual> gridVisuals = CreateGrids(layers);
                // Create options for surface rendering. Only once, on first page creation. Further pages can change settings for surface renderer.
                var options = new ViewerOptions(assetsFolder: "Data",
                        tempDirectoryName: Global.TempDirectory,
                        backgroundColor: Urho.Color.Black,
                        trace: false,
                        logger: Global.navigationState.DataContext.Logger)
                { Grids = gridVisuals };

                // Create surface: it requires Activity instance where it will be located
                surface = UrhoSurface.CreateSurface(activity);
                // Added as a child view so that OnLayout can size it to this renderer.
                AddView(surface); // set surface Urho3D platform to this platform-view

                // Run application using surface options

                SybebexSurfaceApp = await surface.Show(typeof(GridViewer), options, false);

            }
            else
            {
                RemoveView(surface);
                AddView(surface);
                // Renderer need to know which surface object belong to platform-render-control
                List<GridVisual> gridVisuals = CreateGrids(layers);
                // The old grid list is read before the swap so that its scene nodes and models can
                // be released once the viewer holds the new grids.
                List<GridVisual> gridVisuals1 = ((ViewerOptions)SybebexSurfaceApp.Options).Grids;
                ((ViewerOptions)SybebexSurfaceApp.Options).Grids = gridVisuals;
                if (gridVisuals1 != null)
                {
                    foreach (GridVisual gridVisual in gridVisuals1)
                    {
                        // Nodes are removed from the scene before they are disposed, and static
                        // models are disposed before their nodes. The null checks cover grids
                        // whose parts were never built.
                        if (gridVisual.SidesSceneNode != null)
                        {
                            gridVisual.SidesSceneNode.Remove();
                        }
                        if (gridVisual.SurfaceSceneNode != null)
                        {
                            gridVisual.SurfaceSceneNode.Remove();
                        }
                        if (gridVisual.SurfaceSceneStaticModel != null)
                        {
                            gridVisual.SurfaceSceneStaticModel.Dispose();
                        }
                        if (gridVisual.SidesSceneStaticModel != null)
                        {
                            gridVisual.SidesSceneStaticModel.Dispose();
                        }
                        if (gridVisual.SidesSceneNode != null)
                        {
                            gridVisual.SidesSceneNode.Dispose();
                        }
                        if (gridVisual.SurfaceSceneNode != null)
                        {
                            gridVisual.SurfaceSceneNode.Dispose();
                        }
                        gridVisual.Dispose();
                    }
                }
            }
        }
        private List<GridVisual> CreateGrids(List<Layer> layers)
        {
            List<GridVisual> gridVisuals = new List<GridVisual>();
            // Kept in a field so OnNext can replace the layers on the grid now shown.
            elevationGrid = new GridVisual(viewModel.elevationGridPath, null, 100, Urho.Color.Black, Global.TempDirectory, 8, true, false, null, viewModel.fieldUtmZone);
            elevationGrid.SetLayers(layers);
            gridVisuals.Add(elevationGrid);

            return gridVisuals;
        }

        public void OnNext(GenericMap_File value)
        {
            // Rebuilds from the whole layer list, whichever file changed, using the same
            // visibility and content filter as setup.
            List<Layer> layers = new List<Layer>();
            foreach (GenericMap_File file in viewModel.LayerList)
            {
                if (file.Visible)
                {
                    Layer layer = new Layer(file.FilePath, 100, SkiaSharp.SKColors.Black, double.MinValue, double.MaxValue, double.MaxValue, double.MinValue);
                    if (layer.TextureImage != null || layer.Flags.Count > 0)
                    {
                        layers.Add(layer);
                    }
                }
            }
            elevationGrid.SetLayers(layers);
        }

        /// <summary>
        /// Errors and completion from the view model's stream leave the scene unchanged.
        /// </summary>
        public void OnError(Exception error)
        {
        }

        public void OnCompleted()
        {
        }
    }
}
