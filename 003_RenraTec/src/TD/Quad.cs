using System;
using System.Drawing;
using System.IO;
using SkiaSharp;

namespace RenraTec.TD
{
    /// <summary>
    /// A tile quad holding an SKBitmap as its Model plus display data. Disposing it releases the
    /// bitmap.
    /// </summary>
    public class Quad : UrhoSkiaBase {

        private bool isDisposed;
        private QuadModelBoundingBox boundingBox;

        protected int state = 0;

        public int Level { get; set; } 
        
        /// <summary>
        /// Name is the name of the quad which defaults to the image file name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Model - the bitmap created for the quad
        /// </summary>
        public object Model { get; set; }
     
        /// <summary>
        /// Tag is used to hold client specific data examples include polygon Ids for mapping or names for a touchscreen plot
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// PolygonPressedEvent - of EventHandler signature 
        /// </summary>
        public PolygonPressedEvent PolygonPressedEvent { get; set; }

        /// <summary>
        /// Caption - to display the name of the plot
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// LayerName - The name of a layer to add the quad to
        /// </summary>
        public string LayerName { get; set; }


        /// <summary>
        /// IsLoaded - true when the model has been created
        /// </summary>
        public virtual bool IsLoaded()
        {
            return Model != null;
        }
        
        /// <summary>
        /// State - Gets or sets the state of the quad.  Examples include normal, hilight, disabled
        /// </summary>
        public int State
        {
            get { return state; }
            set 
            { 
                // UpdateMaterial runs only on a real change, so setting the same state again costs
                // nothing.
                if(state != value)
                {
                    state = value;
                    UpdateMaterial();
                } 
            }
        }
        
        /// <summary>
        /// UpdateMaterial - Allows for setting the material to a different material based on the state
        /// </summary>
        public virtual void UpdateMaterial()
        {
          
        }

        /* Methods  **/

        /// <summary>
        /// ReleaseResources - Releases the model so it can be disposed of and the memory can be reclaimed
        /// </summary>
        public virtual void ReleaseResources()
        {
            // Model is cleared before the bitmap is disposed, so IsLoaded turns false first. A
            // null Model casts to null and ?. skips disposal, so a second call does nothing.
            SKBitmap tempModel = (SKBitmap)Model;
            Model = null;
            tempModel?.Dispose();
        }

        /// <summary>
        /// Initialize - Creates the model from the tile image file or uses a blank bitmap if there is no file
        /// </summary>
        /// <param name="initializationOptions">Options used when the quad is initialized</param>
        /// <param name="name">Name of the quad</param>
        /// <param name="source">Path of the tile image file</param>
        /// <param name="level">Level of the quad</param>
        public virtual void Initialize(TileTreeOptions initializationOptions,string name, object source,  int level)
        {
            Level = level;
            Name = name;
            // source must be a string path or null; any other type makes the cast throw.
            Model = CreateModel((string)source);
        }



        private static SKBitmap CreateModel(string tilePath)
        {
            SKBitmap model;
            // With no path, a blank white 256x256 RGBA bitmap is used, so the quad still gets a
            // Model.
            if (string.IsNullOrWhiteSpace(tilePath))
            {
                model = new SKBitmap(
                    new SKImageInfo(256, 256, SKColorType.Rgba8888)
                );
                model.Erase(SKColors.White);
            }
            else
            {
                // The file is read fully into memory before decoding. File.OpenRead throws if the
                // file is missing. SKBitmap.Decode returns null for data it can't decode, which
                // leaves Model null and IsLoaded false.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream file = File.OpenRead(tilePath))
                    {
                        file.CopyTo(ms);
                        // CopyTo leaves the stream at its end, so it is rewound before decoding.
                        ms.Position = 0;
                        model = SKBitmap.Decode(ms,new SKImageInfo(256, 256, SKColorType.Rgba8888));
                    }
                }
            }
            return model;
        }

        public QuadModelBoundingBox BoundingBox
        {
            get { return boundingBox; }
            set
            {
                boundingBox = value;
                // Bounds is recomputed on every BoundingBox assignment, so a value written
                // straight to Bounds is lost at the next one.
                Bounds = boundingBox.GetRectangle();
            }
        }
        public RectangleF Bounds { get; set; }

        /*  Destructor **/

        ~Quad()
        {
            Dispose(false);
        }


        /// <summary>
        /// Cleanup 
        /// </summary>
        /// <param name="disposing">If owned by containing object set to true else false if garbage collector is running cleanup</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here. On the finalizer path (disposing false)
            // ReleaseResources is skipped, so the bitmap is not touched from the finalizer thread.
            if (isDisposed)
                return;

            if (disposing)
                ReleaseResources();
            isDisposed = true;

            base.Dispose(disposing);
        }

    }
}
