using RenraTec.TD;
using Urho;

namespace CropPro_Android.Screens.Maps3D
{
    /// <summary>
    /// The 3D app that the field map's surface runs: the viewer's scene with the elevation grids
    /// that its options hold.
    /// </summary>
    public class GridViewer : CRViewer
    {
        public GridViewer(ApplicationOptions options) : base(options)
        {
        }

        protected override void CreateScene()
        {
            SetupScene(true);
            CreateCamera(600);
            foreach (GridVisual grid in ((ViewerOptions)Options).Grids)
            {
                grid.InitializeFieldGeometry(ResourceCache, Context, Scene, out BoundingBox realWorldBoundingBox, out BoundingBox viewBox);
            }
        }
    }
}
