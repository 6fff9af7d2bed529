/*
 * A quad visual textured with the stacked image of its LayerSet. Initialize can first replace the
 * layer set with a single temporary copy of the first layer's texture file. It then builds the
 * layered image and sets the caption and bounding box from the top layer. Last, it initializes the
 * base quad at level 16.
 */
using RenraTec.Logging;
using System.IO;
using System.Threading.Tasks;
using Urho;
using Urho.Resources;
using SkiaSharp;
using TaskExtensions = System.Threading.Tasks.TaskExtensions;

namespace RenraTec.TD
{
    public class OverlayVisual : QuadVisual
    {
        private bool isDisposed;
								
		private bool generateMobileFiles;

        public LayerSet LayerSet { get; set; } = new LayerSet();

        public OverlayVisual(string caption)
        {
			Caption = caption;
        }

		public bool GenerateMobileTestFiles
		{
			get
			{
				return generateMobileFiles;
			}

			set
			{
				generateMobileFiles = value;
			}
		}

		public void Initialize(TileTreeUrhoOptions tileTreeOptions, string tempDirectoryName, bool trace, ICRLogger logger)
        {
			// The switch must be set through GenerateMobileTestFiles before Initialize to have any
			// effect.
			if (generateMobileFiles)
			{
				this.CreateTemporaryFilesForMobileTestVersion(tileTreeOptions.ResourceCache);
			}

            var image = this.LayerSet.CreateLayeredSurfaceImage();

            var topLayer = this.LayerSet.TopLayer;
            // The constructor's caption is overwritten with the centre of the top layer to three
            // decimals; for example, north 48.2 and south 48.1 give a first number of "48.150".
            Caption = $"{((topLayer.LatitudeNorth + topLayer.LatitudeSouth) / 2):0.000} {((topLayer.LongitudeWest + topLayer.LongitudeEast) / 2):0.000}";

            BoundingBox = new QuadModelBoundingBox(topLayer.LatitudeNorth, topLayer.LatitudeSouth, topLayer.LongitudeWest, topLayer.LongitudeEast);

            base.Initialize(tileTreeOptions, Caption, image, 16);
        }

		private void CreateTemporaryFilesForMobileTestVersion(Urho.Resources.ResourceCache resourceCache)
		{
			string sourceFileName = string.Empty;
			uint opacity = 100;

			// Only the first layer is considered; if there are no layers, or its path is blank,
			// the layer set is left unchanged.
			if (this.LayerSet.Layers != null && this.LayerSet.Layers.Count > 0)
			{
				sourceFileName = this.LayerSet.Layers[0].LayerPath;
				opacity = this.LayerSet.Layers[0].Opacity;
			}
			if (!string.IsNullOrWhiteSpace(sourceFileName))
			{
				// The layer's file is read from the "Textures" folder of the resource cache and
				// copied byte for byte to a new temporary file. The temporary path then replaces
				// every layer with a single one that keeps the original opacity and uses the
				// extreme double values as its four numeric arguments.
				var sourceFile = resourceCache.GetFile(Path.Combine("Textures", sourceFileName), true);
				byte[] resourceData = new byte[sourceFile.Size];
				sourceFile.Read(resourceData, sourceFile.Size);

				sourceFileName = Path.GetTempFileName();
				File.WriteAllBytes(sourceFileName, resourceData);

				var layer = new Layer(sourceFileName, opacity, SKColors.Black, double.MinValue, double.MaxValue, double.MaxValue, double.MinValue);
				this.LayerSet.Layers.Clear();
				this.LayerSet.Layers.Add(layer);
			}
		}

		~OverlayVisual()
        {
            this.Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            // LayerSet is cleared before the flag is set, so any access after disposal finds null.
            this.LayerSet = null;
            this.isDisposed = true;

            base.Dispose(disposing);
        }
    }
}
