using RenraTec.Logging;
using RenraTec.Maps;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RenraTec.TD
{
    /// <summary>
    /// A node in a tile pyramid. Its image is fetched in the background, its bitmap is built on the
    /// querying thread, and its four children are created on demand.
    /// </summary>
    public class TileTreeNode<T> : QuadTreeNode<T> where T : Quad, new()
    {
        public DateTime LastQueried { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Limit on concurrent tile fetches. It is shared by every node of the same closed generic
        /// type, because static fields are per closed type.
        /// </summary>
        private const int MaxActiveDownloads = 20;

        /// <summary>
        /// 0/1 flags switched with Interlocked. isLoadingTile marks a fetch in progress.
        /// isTileLoaded marks a fetch started or completed, and is reset to 0 on failure or release
        /// so a later query retries.
        /// </summary>
        private int isLoadingTile = 0;
        private int isTileLoaded = 0;
        private TileTreeOptions initializationOptions;
        /// <summary>
        /// Because tilePath is initialized and set from a different thread we need it to be volatile to 
        /// to make sure it is fully persisted when read.
        /// </summary>
        private volatile string tilePath;
        /// <summary>
        /// Path the current Model was built from. It is compared with tilePath to detect a replaced
        /// tile.
        /// </summary>
        private volatile string loadedTilePath = null;
        private static volatile int activeTileDownloadCount;

        /// <summary>
        /// Node contructor - calls base constructor instantiating a new instance of the Generic object being used.  Also specifies the x and y relative 
        /// to this view level and the level.
        /// </summary>
        /// <param name="initializationOptions">Options that define static and context objects to be used when the Quad is initialized</param>
        /// <param name="x">X value of Tile</param>
        /// <param name="y">Y value of Tile</param>
        /// <param name="level">Level of Tile from top 0 done in normalized x, y and level terms</param>
        public TileTreeNode(TileTreeOptions initializationOptions, int x, int y, int level)
            : base(new T())
        {
            this.initializationOptions = initializationOptions;
            Level = level;
            X = x;
            Y = y;
            // Bounds are fixed from X, Y and Level at construction.
            Value.BoundingBox = new QuadModelBoundingBox(X, Y, Level);
        }

        /// <summary>
        /// True once a fetch has stored a path. This does not mean a bitmap exists yet.
        /// </summary>
        private bool IsTileImageLoaded { get { return (!string.IsNullOrWhiteSpace(tilePath)); } }
        public bool HasSubNodes { get { return SubNodes.Count == 4; } }
        public int Level { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        public void GenerateTileModel()
        {
            // A new path drops the current model so it is rebuilt from the new file.
            if (loadedTilePath != tilePath)
            {
                Value.Model = null;
            }
            if (Value.Model == null)
            {
                Value.Initialize(initializationOptions, tilePath, tilePath, Level);
                loadedTilePath = tilePath;
                // The timestamp is refreshed so a model built just now is not released by the next
                // age sweep.
                LastQueried = DateTime.UtcNow;
            }
        }
        /// <summary>
        /// QueryQuads - recursive method that is called during the render pipeline each frame queries the quad tree for tiles that qualify
        /// to be rendered as determined by the query level (how many levels do we want to actually render in view point) and query width 
        /// (how much of the scene should we draw based on the view point)
        /// </summary>
        /// <param name="viewCenter">Current view point</param>
        /// <param name="queryDepth">Current query depth</param>
        /// <param name="queryWidth">Current query width (how wide is the object that is to be rendered). 
        /// For example a World wind site would be >= 360. A 45 degree sector would be <= 45</param>
        /// <returns>A list of tiles that should be rendered for this frame</returns>
        public override List<QuadTreeNode<T>> QueryQuads(PointF viewCenter, int queryDepth, float queryWidth, bool renderSubLevels = true)
        {
          
            // Store the current data of the last query
            LastQueried = DateTime.UtcNow;

            // Create the results list
            List<QuadTreeNode<T>> results = new List<QuadTreeNode<T>>();

            // Nodes deeper than queryDepth return an empty list, which ends the recursion.
            if (Level <= queryDepth)
            {
                //Get a list of the views
                List<RectangleF> viewRectangles = GetViewRectangles(viewCenter, queryWidth);

                // See if we should keep going            
                if (IsTileImageLoaded)
                {
                    // Generate the volume if needed now since we are actually going to keep going.
                    GenerateTileModel();

                    // Check if the current volume intersects the query volume
                    bool intersectsWithView = false;
                    foreach (RectangleF viewRectangle in viewRectangles)
                    {
                        if (viewRectangle.IntersectsWith(Value.Bounds))
                        {
                            intersectsWithView = true;
                            break;
                        }
                    }

                    // Children are created and queried only for nodes that overlap the view.
                    if (intersectsWithView)
                    {
                        // Yes, this looks to be a valid candidate to render                  
                        // Check to see if we have any sub-nodes
                        if (!HasSubNodes)
                        {
                            // No, we should create some sub-nodes
                            CreateEmptySubNodes();
                        }
                        int subLoadedCount = 0;
                        // Ask the sub-nodes if they can be drawn instead of this node
                        foreach (TileTreeNode<T> node in SubNodes)
                        {
                            if (node.Value.IsLoaded())
                                subLoadedCount++;
                            results.AddRange(node.QueryQuads(viewCenter, queryDepth, queryWidth, renderSubLevels));
                        }
                        // The parent stands in for its children until all four have a bitmap, so
                        // no gap shows while a child is still loading. For example, with 3 of 4
                        // children loaded, only this node is returned.
                        if (subLoadedCount < 4 || results.Count == 0)
                        {
                            //if the query returned a list but the list is invalid, empty  it and only add this node if rendering sublevels or the level is the target
                            results.Clear();
                            // With renderSubLevels false, a node is returned only when it sits
                            // exactly at queryDepth.
                            if (renderSubLevels || Level == queryDepth)
                                results.Add(this);
                        }
                    }
                    else
                    {
                        // A loaded node outside the view is still returned, but its children are
                        // not visited.
                        if (renderSubLevels || Level == queryDepth)
                            results.Add(this);
                    }
                }
                else
                {
                    // Without a path the node only starts its fetch and returns nothing this
                    // frame. No children are created until its own tile exists.
                    LoadTileImage();
                }
            }

            return results;
        }

        /// <summary>
        /// ReleaseUnusedResources - recursively releases resources for tile trees that haven't been queried within 60 seconds.
        /// </summary>
        public override void ReleaseUnusedResources()
        {
            // Check to see that if we have a model and if the tile trees latt query date is more than 60 seconds ago.
            if (Value.Model != null)
            {
                DateTime now = DateTime.UtcNow;
  
                // 600,000,000 ticks is 60 seconds, since one tick is 100 ns.
                if ((now.Ticks - LastQueried.Ticks) > 600000000)
                {
                    //Release resources first 
                    Value?.ReleaseResources();
                    //Clear the path 
                    tilePath = null;
                    //reset isTileLoaded to false so we re-attempt a load
                    Interlocked.Exchange(ref isTileLoaded, 0);
                }
            }

            // Examine all sub-nodes
            foreach (TileTreeNode<T> node in SubNodes)
            {
                // Children are examined even when this node has no model.
                node.ReleaseUnusedResources();
            }
        }

        /// <summary>
        /// ReleaseResources - recursively releases resources for tile trees that have been queried, resets the query date to DateTime.MinValue so they should
        /// be released next time.
        /// </summary>
        public override void ReleaseResources()
        {
            //Check to make sure we have a model to release
            if (Value.Model != null)
            {
                //Reset the query date so we release the resources
                LastQueried = DateTime.MinValue;
                //Release the resources
                ReleaseUnusedResources();
                //Clear the tile path
                tilePath = null;
                //Reset the isTileLoaded so we reload
                Interlocked.Exchange(ref isTileLoaded, 0);                
            }

            // Examine all sub-nodes
            foreach (TileTreeNode<T> node in SubNodes)
            {
                // Recursion covers every existing child, whether or not it holds a model.
                node.ReleaseResources();
            }
        }

        /// <summary>
        /// GetViewRectangles - resolves the view and checks for intersecting the anti meridian breaking it into two rectangles if necessary
        /// </summary>
        /// <param name="viewCenter">Center of view point</param>
        /// <param name="queryWidth">width of view to query</param>
        /// <returns>List of rectangles that intersect with a valid rectangle</returns>
        private List<RectangleF> GetViewRectangles(PointF viewCenter, float queryWidth)
        {
            List<RectangleF> viewRectangles = new List<RectangleF>();
            // A square of side queryWidth centred on viewCenter. Example: centre (170, 0), width
            // 40 gives X from 150 to 190.
            RectangleF viewRectangle = new RectangleF(new PointF(viewCenter.X - (queryWidth * .5f), viewCenter.Y - (queryWidth * .5f)), new SizeF(queryWidth, queryWidth));

            // A left overhang is shifted east by 360. Example: centre (-170, 0), width 40 gives X
            // -190, which becomes 170.
            if (viewRectangle.X < -180)
            {
                viewRectangle.X += 360;
            }
            // A view crossing +180 is split in two. Example: 150..190 becomes 150..180 and
            // -180..-170. Likewise 170..210 becomes 170..180 and -180..-150.
            if (viewRectangle.X + queryWidth > 180)
            {
                //Additional condition for display array is thus can't rely only on GeoLibrar rectangle
                RectangleF viewRectangle2 = new RectangleF(new PointF(-180, viewRectangle.Y), new SizeF(viewRectangle.X + queryWidth - 180, viewRectangle.Size.Height));
                RectangleF viewRectangle3 = new RectangleF(new PointF(viewRectangle.X, viewRectangle.Y), new SizeF(180 - viewRectangle.X, viewRectangle.Size.Height));
                // The eastern part is added first and the wrapped western part second.
                viewRectangles.Add(viewRectangle3);
                viewRectangles.Add(viewRectangle2);
            }
            else
            {
                // It's all good on this view has no wrap around
                viewRectangles.Add(viewRectangle);
            }
            return viewRectangles;
        }

        private void LoadTileImage()
        {
            // A stored path means there is nothing left to fetch.
            if (!string.IsNullOrWhiteSpace(tilePath))
            {
                return;
            }

            // avoid loading the same tile twice.
            if (Interlocked.CompareExchange(ref isLoadingTile, 1, 0) != 0)
            {
                return;
            }

            // more than once thread may be waiting to load an image so check other threads haven't
            // already loaded the image
            if (Interlocked.CompareExchange(ref isTileLoaded, 1, 0) != 0)
            {
                return;
            }

            // throttle access to the server
            Interlocked.Increment(ref activeTileDownloadCount);
            // The count already includes this request. With 19 fetches running it reaches 20,
            // which fails the test, and the request is turned away.
            if (activeTileDownloadCount < MaxActiveDownloads)
            {


                // Nothing awaits the task StartNew returns, so every error must be caught inside
                // the lambda.
                Task.Factory.StartNew(async () =>
                {                    
                    //New up the path
                    string path = string.Empty;
                    bool isFileLoaded = false;
                    try
                    {
                        //Fire off the get tile task
                        Task<string> task = MapTileManager.GetTile(CRBaseMapType.None, Level, X, Y);
                        //await the results
                        path = await task;
                        //Check if the file was created
                        if (task.IsCompleted && !string.IsNullOrWhiteSpace(path) && File.Exists(path) && File.ReadAllBytes(path).Length > 0)
                        {
                            // tilePath is set only after the file has been checked. A later query
                            // then sees IsTileImageLoaded and builds the bitmap on its own thread.
                            tilePath = path;
                            isFileLoaded = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        //In case something goes wrong delete the file here so we don't have a bad tile hanging around
                        if (!isFileLoaded)
                        {
                            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                            {
                                try
                                {
                                    File.Delete(path);
                                }
                                catch (Exception)
                                {
                                    //can't delete file.  Someone else cleaning up?
                                }

                            }
                            //reset isTileLoaded to 0 so we re-attempt a load
                            Interlocked.Exchange(ref isTileLoaded, 0);

                        }
                        // The flag and the counter are reset in finally on every path, so a failed
                        // fetch can be retried on a later query.
                        Interlocked.Exchange(ref isLoadingTile, 0);
                        Interlocked.Decrement(ref activeTileDownloadCount);
                    }

                });
            }
            else
            {
                // A turned-away request undoes the counter and both flags, so a later query tries
                // again.
                Interlocked.Decrement(ref activeTileDownloadCount);
                Interlocked.Exchange(ref isTileLoaded, 0);
                Interlocked.Exchange(ref isLoadingTile, 0);
            }
        }
        private void CreateEmptySubNodes()
        {
            // Children cover (2X,2Y), (2X+1,2Y), (2X,2Y+1) and (2X+1,2Y+1) at Level+1. Example:
            // node (3,1) at level 2 has children (6,2), (7,2), (6,3) and (7,3) at level 3.
            SubNodes.Add(new TileTreeNode<T>(initializationOptions, X * 2, Y * 2, Level + 1));
            SubNodes.Add(new TileTreeNode<T>(initializationOptions, (X * 2) + 1, Y * 2, Level + 1));
            SubNodes.Add(new TileTreeNode<T>(initializationOptions, X * 2, (Y * 2) + 1, Level + 1));
            SubNodes.Add(new TileTreeNode<T>(initializationOptions, (X * 2) + 1, (Y * 2) + 1, Level + 1));
        }
    }

}
