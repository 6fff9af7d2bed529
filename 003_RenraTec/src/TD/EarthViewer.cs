/*
 * Draws a globe built from map tiles, two polar caps, polygon and overlay visuals and floating
 * captions, and turns mouse and touch input into panning, zooming, hovering and clicking on it.
 * The camera node stays at the origin. Every visual is rewritten relative to the static viewPoint,
 * and the globe's scale comes from distanceScaleFactor, so zooming resizes the globe instead of
 * moving the camera. CreateScene must run first, because LoadScene creates the child nodes that
 * OnUpdate's ClearScene tears down and rebuilds every frame. HandleBegin stores a snapshot of the
 * view at press time. HandleMove either grab-pans from that snapshot or hover-tests, and HandleEnd
 * treats a press with no movement as a click on an overlay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Urho;
using Urho.Gui;
using Urho.Resources;
using Urho.Urho2D;
using Vector3 = Urho.Vector3;
using Thread = System.Threading.Thread;
using Key = Urho.Key;
using Color = Urho.Color;
using Image = Urho.Resources.Image;

namespace RenraTec.TD
{
    public class EarthViewer : CRViewer
    {
        /// <summary>
        /// Camera position in world Urho units, on a sphere of globeRadiusMeters. It is static so
        /// the static RaycastEarth can turn camera-relative rays into world rays.
        /// </summary>
        public static CRPoint3D viewPoint;
        /// <summary>
        /// Latitude span the view should cover. SetCameraViewingDistance shrinks the globe until
        /// the on-screen height in degrees reaches this value.
        /// </summary>
        private double viewPointHeightDegrees;
        public object Tag { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// Globe radius as a fraction of EARTH_RADIUS_MEAN. Larger values bring the surface closer
        /// to the camera. Zoom clamps it to the range .3 to 1.00155.
        /// </summary>
        private double distanceScaleFactor = 1.0;

        /// <summary>
        /// Longitude and latitude of the hovered point, with NaN in Z. All three parts are NaN when
        /// the cursor hits nothing.
        /// </summary>
        public Vector3 CursorPosition { get; set; }

        /// <summary>
        /// Recomputed every frame in OnUpdate from the camera's height above the scaled surface. It
        /// drives tile selection, polygon texture size and caption size.
        /// </summary>
        public int ZoomLevel { get; set; }

        /// <summary>
        /// Cap meshes covering the regions around each pole. Their vertex data is refreshed every
        /// frame, but they are only drawn while the camera frustum reaches them.
        /// </summary>
        private QuadVisual northPole;
        private QuadVisual southPole;

        /// <summary>
        /// Supplies the globe tiles for the current view and zoom level. It is created in
        /// CreateEarth and set to null in ReleaseResources.
        /// </summary>
        private TileTree<QuadVisual> tileTree;

        /// <summary>
        /// Parent nodes for each frame's drawables. ClearScene replaces all four every update, so
        /// components attached to them last only one frame.
        /// </summary>
        Node earth;
        Node overlays;
        Node polygons;
        Node text;

        /// <summary>
        /// Current visible extent across and down the screen centre, found by raycasting the screen
        /// edges. It becomes 180 degrees and half the mean circumference when an edge ray misses
        /// the globe.
        /// </summary>
        double screenViewWidthDegreesCurrent = 0;
        double screenViewHeightDegreesCurrent = 0;

        double screenViewWidthMetersCurrent = 0;
        double screenViewHeightMetersCurrent = 0;

        /// <summary>
        /// Yaw and pitch at press time. GrabPan restarts from these on every move, and HandleEnd
        /// compares against them to tell a click from a drag.
        /// </summary>
        double mouseDownStartYaw = 0;
        double mouseDownStartPitch = 0;

        /// <summary>
        /// Latitude and longitude under the cursor at press time, which GrabPan tries to keep under
        /// the cursor.
        /// </summary>
        double mouseDownStartHitLongitude = 0;
        double mouseDownStartHitLatitude = 0;

        /// <summary>
        /// Last globe hit during a grab. It is reset only in HandleBegin, so a move whose raycast
        /// misses reuses the previous hit.
        /// </summary>
        bool grabPannedSuccessfully = false;
        Vector3 grabPannedWorldPosition = new Vector3();

        /// <summary>
        /// Expects options to be a ViewerOptions, because the constructor casts it to subscribe to
        /// SceneChanged.
        /// </summary>
        public EarthViewer(ApplicationOptions options = null)
            : base(options)
        {
            // Static setting shared by every GridVisual: one Urho unit equals 1000 metres.
            GridVisual.MetersToUrhoUnits = .001f;
            // Two mean Earth radii in Urho units, which is the globe's diameter. This caps ray
            // lengths for cursor picks.
            MaxRayCastDistance = (float)(2 * (float)GeometryHelper.EARTH_RADIUS_MEAN * GridVisual.MetersToUrhoUnits);

            base.IsNorthIndicated = false;

            ((ViewerOptions)(object)options).SceneChanged += SceneChanged;
        }

        /// <summary>
        /// Runs when the options report a new scene. It re-centres the camera on the bounding
        /// extent of the current data, then fits the zoom so that extent's latitude span fills the
        /// screen height.
        /// </summary>
        private void SceneChanged(object sender, EventArgs e)
        {
            double minLongitude, maxLongitude, minLatitude, maxLatitude;
            GetViewRange(out minLongitude, out maxLongitude, out minLatitude, out maxLatitude);

            CalculateViewPosition(minLongitude, maxLongitude, minLatitude, maxLatitude);

            SetCameraViewingDistance();
        }
        /// <summary>
        /// Builds the union of the bounding boxes of all polygons and of the top layer of each
        /// overlay that has layers. The outputs stay at double.MaxValue and double.MinValue when
        /// nothing contributes, which CalculateViewPosition detects.
        /// </summary>
        private void GetViewRange(out double minLongitude, out double maxLongitude, out double minLatitude, out double maxLatitude)
        {
            minLongitude = double.MaxValue;
            maxLongitude = double.MinValue;
            minLatitude = double.MaxValue;
            maxLatitude = double.MinValue;

            if (((ViewerOptions)Options).Polygons != null)
            {
                foreach (MultiPolygonVisual this_polygonVisual in ((ViewerOptions)Options).Polygons)
                {
                    if (this_polygonVisual.BoundingBox.West < minLongitude) minLongitude = this_polygonVisual.BoundingBox.West;
                    if (this_polygonVisual.BoundingBox.East > maxLongitude) maxLongitude = this_polygonVisual.BoundingBox.East;
                    if (this_polygonVisual.BoundingBox.South < minLatitude) minLatitude = this_polygonVisual.BoundingBox.South;
                    if (this_polygonVisual.BoundingBox.North > maxLatitude) maxLatitude = this_polygonVisual.BoundingBox.North;
                }
            }

            if (((ViewerOptions)Options).Overlays != null)
            {
                foreach (OverlayVisual this_overlayVisual in ((ViewerOptions)Options).Overlays)
                {
                    // Overlays without layers are neither initialised nor counted in the extent.
                    // Each call re-initialises every other overlay, with trace and logger.
                    if (this_overlayVisual.LayerSet.Layers.Count > 0)
                    {
                        this_overlayVisual.Initialize(
                            new TileTreeUrhoOptions(ResourceCache, Context, CoreAssets.Techniques.DiffAlpha),
                            ((ViewerOptions)Options).TempDirectoryName,
                            ((ViewerOptions)Options).Trace,
                            ((ViewerOptions)Options).Logger);

                        if (this_overlayVisual.LayerSet.TopLayer.LongitudeWest < minLongitude) minLongitude = this_overlayVisual.LayerSet.TopLayer.LongitudeWest;
                        if (this_overlayVisual.LayerSet.TopLayer.LongitudeEast > maxLongitude) maxLongitude = this_overlayVisual.LayerSet.TopLayer.LongitudeEast;
                        if (this_overlayVisual.LayerSet.TopLayer.LatitudeSouth < minLatitude) minLatitude = this_overlayVisual.LayerSet.TopLayer.LatitudeSouth;
                        if (this_overlayVisual.LayerSet.TopLayer.LatitudeNorth > maxLatitude) maxLatitude = this_overlayVisual.LayerSet.TopLayer.LatitudeNorth;
                    }
                }
            }
        }

        /// <summary>
        /// Per-frame driver. Each frame it handles input and rotation, derives ZoomLevel, then
        /// rebuilds every drawable from scratch in a fixed order. Any exception is swallowed, which
        /// skips the rest of that frame with no report.
        /// </summary>
        protected override void OnUpdate(float timeStep)
        {
            try
            {
                if (sceneAvailable)
                {
                    // manage the globe itself
                    base.OnUpdate(timeStep);

                    MoveCamera3D(timeStep);

                    // Camera height above the scaled surface in metres, because the camera sits at
                    // globeRadiusMeters from the centre.
                    double distanceMeters = QuadModel.globeRadiusMeters - distanceScaleFactor * GeometryHelper.EARTH_RADIUS_MEAN;
                    // Each halving of the height raises the zoom by one. For example, if height ×
                    // 600 / HeightDIP equals 1024, then log2 is 10 and ZoomLevel is floor(26 −
                    // 10), which is 16.
                    ZoomLevel = (int)Math.Floor(26 - Math.Log(distanceMeters * 600 / HeightDIP, 2));

                    ClearScene();
                    AddQuadsToScene();
                    AddPolesToScene();
                    AddPolygonsToScene();
                    AddOverlaysToScene();
                    UpdateNorthIndicator();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Detaches the previous frame's nodes, with all their components, and creates empty
        /// replacements. It requires that LoadScene has already created all four nodes.
        /// </summary>
        private void ClearScene()
        {
            earth.Parent.RemoveChild(earth);
            earth = Scene.CreateChild("Earth");

            overlays.Parent.RemoveChild(overlays);
            overlays = Scene.CreateChild("Overlays");

            polygons.Parent.RemoveChild(polygons);
            polygons = Scene.CreateChild("Polygons");

            text.Parent.RemoveChild(text);
            text = Scene.CreateChild("Text");
        }

        /// <summary>
        /// Fetches the tiles for the current view and rewrites their vertices relative to the
        /// camera. Each tile then gets a StaticModel under the fresh earth node.
        /// </summary>
        private void AddQuadsToScene()
        {
            // Passes the view centre to the tile query as negated yaw and pitch.
            var viewWindow = new PointF(-(float)Yaw, -(float)Pitch);

            // Unused tile resources are released before the query, so only the tiles of this
            // frame's query are rewritten below.
            tileTree.ReleaseUnusedResources();
            List<QuadTreeNode<QuadVisual>> newQuads = tileTree.QueryQuads(viewWindow, ZoomLevel, (float)screenViewWidthDegreesCurrent);

            foreach (QuadTreeNode<QuadVisual> quad in newQuads)
            {
                // All buffers are locked on the calling thread before any worker touches them.
                quad.Value.LockVertexBuffer();
            }

            // Only the vertex rewrite runs in parallel, on at most two threads. ForEach returns
            // after every tile is done, so unlocking below never races a writer.
            Parallel.ForEach(newQuads, new ParallelOptions { MaxDegreeOfParallelism = 2 }, quad =>
            {
                quad.Value.UpdateLockedCameraRelativeData(-viewPoint, distanceScaleFactor);
            });

            // Models are attached only after their buffers are unlocked.
            foreach (var quad in newQuads)
            {
                quad.Value.UnLockVertexBuffer();
                StaticModel model = earth.CreateComponent<StaticModel>();
                model.Model = (CRModel)quad.Value.Model;
                model.SetMaterial(quad.Value.Material);
            }
        }

        /// <summary>
        /// An overlay whose model is still null is initialised this frame and drawn from the next
        /// frame on. Overlays with a model are rewritten relative to the camera and attached, with
        /// a caption when they have one.
        /// </summary>
        private void AddOverlaysToScene()
        {
            if (((ViewerOptions)Options).Overlays != null)
            {
                foreach (OverlayVisual overlay in ((ViewerOptions)Options).Overlays)
                {
                    if (overlay.LayerSet.Layers.Count > 0)
                    {
                        if (overlay.Model == null)
                        {
                            // This lazy initialisation passes no trace and no logger, unlike
                            // GetViewRange.
                            overlay.Initialize(new TileTreeUrhoOptions(ResourceCache, Context, CoreAssets.Techniques.DiffAlpha), ((ViewerOptions)Options).TempDirectoryName, false, null);
                        }
                        else
                        {
                            // The scale is (factor·R + 0.1)/R, which equals factor + 0.1/R. This
                            // lifts the overlay 0.1 m above the tile surface at the current zoom.
                            overlay.UpdateCameraRelativeData(-viewPoint, (distanceScaleFactor * GeometryHelper.EARTH_RADIUS_MEAN + .1) / GeometryHelper.EARTH_RADIUS_MEAN);

                            StaticModel model = overlays.CreateComponent<StaticModel>();
                            model.Model = (CRModel)overlay.Model;
                            model.SetMaterial(overlay.Material);

                            if (!string.IsNullOrWhiteSpace(overlay.Caption))
                            {
                                CreateText(overlay);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same lazy create-then-draw pattern as overlays, but first sets each polygon's texture
        /// size from the zoom. Its models are created under the overlays node, so
        /// CursorRaycastOverlays picks them up as well.
        /// </summary>
        private void AddPolygonsToScene()
        {
            if (((ViewerOptions)Options).Polygons != null)
            {
                foreach (MultiPolygonVisual polygon in ((ViewerOptions)Options).Polygons)
                {
                    // 2 to the power of (ZoomLevel − 3), with the exponent clamped to the range 4
                    // to 8. Zoom 5 gives 16, zoom 10 gives 128, and zoom 15 or more gives 256.
                    polygon.TextureSize = (int)Math.Pow(2, Math.Max(4, Math.Min(ZoomLevel - 3, 8)));

                    if (polygon.Model == null)
                    {
                        polygon.Initialize(new TileTreeUrhoOptions(ResourceCache, Context, CoreAssets.Techniques.DiffAlpha));
                    }
                    else
                    {
                        polygon.UpdateCameraRelativeData(-viewPoint, (distanceScaleFactor * GeometryHelper.EARTH_RADIUS_MEAN + .1) / GeometryHelper.EARTH_RADIUS_MEAN);

                        StaticModel model = overlays.CreateComponent<StaticModel>();
                        model.Model = (CRModel)polygon.Model;
                        model.SetMaterial(polygon.Material);

                        if (!string.IsNullOrWhiteSpace(polygon.Caption))
                        {
                            CreateText(polygon);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Font size shrinks as zoom grows, with a floor of 6. The size-under-20 rule means
        /// captions appear only above zoom 10. For example, zoom 12 gives size 18, and zoom 24 or
        /// more gives 6.
        /// </summary>
        private void CreateText(QuadVisual quadVisual)
        {
            int textSize = Math.Max(30 - ZoomLevel, 6);

            // only display text at higher zooms
            if (textSize < 20)
            {
                Node m_textSurface = text.CreateChild("", CreateMode.Replicated);
                // Places the caption along the visual's normal, .11/MetersToUrhoUnits metres above
                // the scaled surface. At .001 that is 110 m, or 0.11 Urho units, above the
                // surface. Subtracting viewPoint makes the position camera-relative, like the
                // meshes.
                m_textSurface.Position = (Vector3)(quadVisual.GetNormal() * ((distanceScaleFactor * GeometryHelper.EARTH_RADIUS_MEAN) + .11 / GridVisual.MetersToUrhoUnits) * GridVisual.MetersToUrhoUnits - viewPoint);

                Text3D m_t3d = m_textSurface.CreateComponent<Text3D>(CreateMode.Replicated);
                m_t3d.Text = quadVisual.Caption;
                // RotateXyz keeps the caption facing the camera as the globe turns.
                m_t3d.FaceCameraMode = FaceCameraMode.RotateXyz;
                m_t3d.SetFont(ResourceCache.GetFont("Fonts/Anonymous Pro.ttf", true), textSize);
                m_t3d.SetColor(Color.Black);
                m_t3d.Opacity = 0.9f;
                m_t3d.Width = 100;
                m_t3d.Wordwrap = true;
                m_t3d.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
            }
        }

        /// <summary>
        /// Clears sceneAvailable first, so OnUpdate stops using the tile tree and poles before they
        /// are released and set to null.
        /// </summary>
        protected override void ReleaseResources()
        {
            sceneAvailable = false;

            tileTree.ReleaseResources();
            northPole.ReleaseResources();
            southPole.ReleaseResources();

            tileTree = null;
            northPole = null;
            southPole = null;

            base.ReleaseResources();
        }

        /// <summary>
        /// Always make the poles are placed,
        /// but keep having to adjust their position as the camera rotates.
        /// </summary>
        private void AddPolesToScene()
        {
            // The caps are rewritten every frame even when neither is drawn, so their bounding
            // boxes are current for the frustum test below.
            UpdatePolesCameraRelative();

            // See if the camera can see the south pole
            var camera = CameraNode.GetComponent<Camera>();

            // A cap is attached when its box is at least partly inside the frustum. A fully
            // outside cap gets no model for this frame.
            if (camera.Frustum.IsInside(((CRModel)southPole.Model).BoundingBox) != Intersection.Outside)
            {
                StaticModel model = earth.CreateComponent<StaticModel>();
                model.Model = (CRModel)southPole.Model;
                model.SetMaterial(southPole.Material);
            }

            // See if the camera can see the north pole
            if (camera.Frustum.IsInside(((CRModel)northPole.Model).BoundingBox) != Intersection.Outside)
            {
                StaticModel model = earth.CreateComponent<StaticModel>();
                model.Model = (CRModel)northPole.Model;
                model.SetMaterial(northPole.Material);
            }
        }

        /// <summary>
        /// Same lock, update, unlock pattern as the tiles: the two rewrites run as tasks. WaitAll
        /// ensures neither buffer is unlocked while it is still being written.
        /// </summary>
        private void UpdatePolesCameraRelative()
        {
            northPole.LockVertexBuffer();
            southPole.LockVertexBuffer();

            Task t1 = Task.Run(() => { northPole.UpdateLockedCameraRelativeData(-viewPoint, distanceScaleFactor); });
            Task t2 = Task.Run(() => { southPole.UpdateLockedCameraRelativeData(-viewPoint, distanceScaleFactor); });

            Task.WaitAll(t1, t2);

            northPole.UnLockVertexBuffer();
            southPole.UnLockVertexBuffer();
        }

        /// <summary>
        /// Moves the view so the point grabbed at press time stays under the cursor. The cursor is
        /// raycast from the press-time view, and pitch and yaw are then shifted by how far that hit
        /// has drifted from the press-time latitude and longitude.
        /// </summary>
        private void GrabPan(IntVector2 cursorPosition)
        {
            if (UI.GetElementAt(cursorPosition, true) == null) // ignore mouse position if the cursor is located over the ui
            {
                // Rewinds to the press-time view, so the raycast below measures the total drag
                // rather than the step since the last move.
                Yaw = mouseDownStartYaw;
                Pitch = mouseDownStartPitch;
                CameraRotationNode.Rotation = new Quaternion((float)Pitch, (float)Yaw, 0f);
                viewPoint = GeometryHelper.GetWorldPositionFromLatLon(Pitch, -Yaw);
                // Scales the position to the globe radius in Urho units, so viewPoint stays
                // consistent with the rewind rotation.
                viewPoint *= QuadModel.globeRadiusMeters * GridVisual.MetersToUrhoUnits;

                Ray cameraRay;
                Vector3 intersectionWorldNormalized;
                float intersectionDistance;
                if (CursorRaycast(cursorPosition, MaxRayCastDistance, out cameraRay, out intersectionWorldNormalized, out intersectionDistance))
                {
                    grabPannedSuccessfully = true;
                    grabPannedWorldPosition = intersectionWorldNormalized;
                }

                if (grabPannedSuccessfully)
                {
                    CRPoint3D intersectionWorldPosition = CRPoint3D.ToCRPoint3D(grabPannedWorldPosition) + viewPoint;
                    // Example: the press hit latitude 10 and the cursor now hits 12. Pitch -= (10
                    // − 12), which raises it by 2.
                    Pitch -= (mouseDownStartHitLatitude - GeometryHelper.GetLatitudeFromWorldPosition(intersectionWorldPosition));
                    Yaw -= (mouseDownStartHitLongitude - GeometryHelper.GetLongitudeFromWorldPosition(intersectionWorldPosition));
                    // Pitch is clamped to ±70 degrees, so the view never reaches the poles.
                    Pitch = Math.Min(Pitch, 70);
                    Pitch = Math.Max(Pitch, -70);
                    CameraRotationNode.Rotation = new Quaternion((float)Pitch, (float)Yaw, 0f);
                    viewPoint = GeometryHelper.GetWorldPositionFromLatLon(Pitch, -Yaw);
                    viewPoint *= QuadModel.globeRadiusMeters * GridVisual.MetersToUrhoUnits;
                }
            }
        }

        /// <summary>
        /// The camera node stays at its local origin. MoveCamera3D(0) applies the initial yaw and
        /// pitch and computes the first screen extents.
        /// </summary>
        protected override void CreateCamera(float farClip)
        {
            Vector3 toCameraNodeLocalPosition = new Vector3(0, 0, 0);

            CreateCameraNodes();

            SetCameraNodesPositions(toCameraNodeLocalPosition, toCameraNodeLocalPosition);
            var cameraComponent = CameraNode.CreateComponent<Camera>();
            cameraComponent.FarClip = farClip;

            MoveCamera3D(0);
        }

        /// <summary>
        /// The order matters. The camera must exist before CalculateViewPosition and LoadScene,
        /// because LoadScene hangs the light from the camera node.
        /// </summary>
        protected override void CreateScene()
        {
            SetupScene(false);
            CreateCamera(10000);

            double minLongitude, maxLongitude, minLatitude, maxLatitude;
            GetViewRange(out minLongitude, out maxLongitude, out minLatitude, out maxLatitude);

            CalculateViewPosition(minLongitude, maxLongitude, minLatitude, maxLatitude);
            CameraNode.SetWorldPosition(new Vector3(0, 0, 0));

            CreateNorthIndicator();

            LoadScene();
        }

        /// <summary>
        /// Creates the earth, tiles and poles, plus the empty overlay, polygon and text nodes that
        /// ClearScene later replaces. loadingState brackets the work.
        /// </summary>
        private void LoadScene()
        {
            loadingState = LoadingState.Loading;

            CreateEarth();
            overlays = Scene.CreateChild("Overlays");
            polygons = Scene.CreateChild("Polygons");
            text = Scene.CreateChild("Text");

            // add a light so we can see the earth
            var lightNode = CameraNode.CreateChild(name: "CameraDirectionalLight");
            lightNode.SetDirection(new Vector3(0, 0, 1));
            var light = lightNode.CreateComponent<Light>();
            light.LightType = LightType.Directional;
            light.Color = new Color(.9f, .9f, .9f);

            loadingState = LoadingState.Loaded;
        }

        /// <summary>
        /// Points the camera at the centre of the given extent, or at a default location with a
        /// 10-degree span when GetViewRange found nothing. It also resets the globe scale to 1.
        /// </summary>
        private void CalculateViewPosition(double minLongitude, double maxLongitude, double minLatitude, double maxLatitude)
        {
            double latitude = -52.4201;
            double longitude = -104.4985;

            viewPointHeightDegrees = 10;

            // A minLongitude still at double.MaxValue is the empty-extent sentinel from
            // GetViewRange.
            if (minLongitude != double.MaxValue)
            {
                // Note the sign. For latitudes 40 to 50 and longitudes −100 to −80, latitude is
                // −45, longitude is −90 and the span is 10. This puts viewPoint at (45, −90), with
                // Yaw 90 and Pitch 45.
                latitude = -(maxLatitude + minLatitude) / 2;
                longitude = (maxLongitude + minLongitude) / 2;
                viewPointHeightDegrees = Math.Abs(maxLatitude - minLatitude);
            }

            viewPoint = GeometryHelper.GetWorldPositionFromLatLon(-latitude, longitude);
            viewPoint *= (float)(QuadModel.globeRadiusMeters * GridVisual.MetersToUrhoUnits);
            distanceScaleFactor = 1;

            Yaw = -longitude;
            Pitch = -latitude;
        }

        /// <summary>
        /// Shrinks the globe in steps of .0001 until the screen's height in degrees reaches
        /// viewPointHeightDegrees. Each step re-raycasts all four screen edges. When an edge
        /// misses, the height becomes 180, which ends the loop for any target up to 180.
        /// </summary>
        protected override void SetCameraViewingDistance()
        {
            RecalculateScreenViewWidthHeight();

            while (screenViewHeightDegreesCurrent < viewPointHeightDegrees)
            {
                distanceScaleFactor -= .0001;

                RecalculateScreenViewWidthHeight();
            }
        }

        /// <summary>
        /// Creates the tile tree, then queries the whole globe at zoom 0 on the main thread. It
        /// tries up to 10 times, sleeping 100 ms after each empty result. The first tile's texture
        /// path is reused for both polar caps.
        /// </summary>
        private void CreateEarth()
        {
            earth = Scene.CreateChild("Earth");

            tileTree = new TileTree<QuadVisual>(new TileTreeUrhoOptions(ResourceCache, Context, CoreAssets.Techniques.Diff));

            // Wait until the first quad is loaded.  We need to load one quad on the main thread
            QuadVisual emptyTile = null;
            for (int i = 0; i < 10 && emptyTile == null; i++)
            {
                var newQuads = tileTree.QueryQuads(new PointF(0f, 0f), 0, 360);
                if (newQuads.Count > 0)
                {
                    emptyTile = newQuads[0].Value;
                }
                else
                {
                    Thread.Sleep(100);
                }
            }

            var boundingBox = new QuadModelBoundingBox(0, 0, 0);
            string texturePath = string.Empty;
            // When no tile arrives within the retries, both caps get string.Empty as their texture
            // path.
            if (emptyTile != null)
            {
                texturePath = emptyTile.TexturePath;
            }

            northPole = new QuadVisual();
            // Each cap runs from the North or South of a QuadModelBoundingBox built from (0, 0, 0)
            // to its pole, across all longitudes.
            northPole.BoundingBox = new QuadModelBoundingBox(90, boundingBox.North, -180, 180);
            northPole.Initialize(new TileTreeUrhoOptions(ResourceCache, Context, CoreAssets.Techniques.Diff), "North Pole", texturePath, 0);

            southPole = new QuadVisual();
            southPole.BoundingBox = new QuadModelBoundingBox(boundingBox.South, -90, -180, 180);
            southPole.Initialize(new TileTreeUrhoOptions(ResourceCache, Context, CoreAssets.Techniques.Diff), "South Pole", texturePath, 0);
        }

        /// <summary>
        /// Converts the cursor's pixel coordinates to the 0 to 1 range that GetScreenRay takes,
        /// then intersects the ray with the analytic sphere, not with scene geometry. hitPos is
        /// camera-relative, so callers add viewPoint to get world coordinates.
        /// </summary>
        protected override bool CursorRaycast(
            IntVector2 cursorPosition,
            float maxDistance,
            out Ray cameraRay,
            out Vector3 hitPos,
            out float hitDistance)
        {
            hitPos = new Vector3();
            hitDistance = 0;
            cameraRay = new Ray();
            // A cursor over a UI element returns false, with the default ray and a zero hit.
            if (UI.GetElementAt(cursorPosition, true) != null) // ignore mouse position if the cursor is located over the ui
            {
                return false;
            }

            var graphics = Graphics;
            var camera = CameraNode.GetComponent<Camera>();

            cameraRay = camera.GetScreenRay((float)cursorPosition.X / graphics.Width, (float)cursorPosition.Y / graphics.Height);

            double distance = RaycastEarth(cameraRay, distanceScaleFactor);

            if (distance < double.MaxValue)
            {
                hitPos = cameraRay.Origin + cameraRay.Direction * (float)distance;
                hitDistance = (float)distance;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the nearest drawable whose texture is opaque at the hit point. The earth node is
        /// disabled during the query, so only overlays, polygons and captions are tested, and it is
        /// re-enabled before returning.
        /// </summary>
        private bool CursorRaycastOverlays(IntVector2 cursorPosition, float maxDistance, out Ray cameraRay, out Vector3 hitPos, out float hitDistance, out StaticModel hitOverlay)
        {
            earth.Enabled = false;

            hitPos = new Vector3();
            hitDistance = 0;
            cameraRay = new Ray();
            hitOverlay = null;
            bool hit = false;

            if (UI.GetElementAt(cursorPosition, true) == null) // ignore mouse position if the cursor is located over the ui
            {
                var camera = CameraNode.GetComponent<Camera>();

                cameraRay = camera.GetScreenRay((float)cursorPosition.X / Graphics.Width, (float)cursorPosition.Y / Graphics.Height);

                // TriangleUv precision is needed so each result carries the texture coordinate
                // used for the alpha test.
                List<RayQueryResult> results = Scene.GetComponent<Octree>().Raycast(cameraRay, RayQueryLevel.TriangleUv, maxDistance);

                if (results.Count >= 1)
                {
                    foreach (var r in results)
                    {
                        var drawable = r.Drawable;
                        StaticModel overlay = drawable as StaticModel;
                        if (overlay != null)
                        {
                            // The hit's texture is read back and sampled bilinearly at its UV.
                            // Fully transparent pixels are skipped, so clicks pass through the
                            // clear parts of an overlay to results further along the list.
                            var texture = overlay.GetMaterial(0).GetTexture(TextureUnit.Diffuse) as Texture2D;
                            Image image = new Image();
                            if (texture.GetImage(image))
                            {
                                Color color = image.GetPixelBilinear(r.TextureUV.X, r.TextureUV.Y);
                                if (color.A != 0)
                                {
                                    hitPos = r.Position;
                                    hitDistance = r.Distance;
                                    hitOverlay = overlay;
                                    hit = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            earth.Enabled = true;

            return hit;
        }

        /// <summary>
        /// Tests the camera ray against the globe at its current scale, centred on the world
        /// origin. Adding viewPoint turns the camera-relative ray origin into world coordinates.
        /// </summary>
        private static double RaycastEarth(Ray cameraRay, double distanceScaleFactor)
        {
            // Radius in Urho units: factor × mean radius × .001.
            double radiusInUnits = distanceScaleFactor * GeometryHelper.EARTH_RADIUS_MEAN * GridVisual.MetersToUrhoUnits;

            var distance = IntersectRaySphere(cameraRay.Origin + (Vector3)viewPoint, cameraRay.Direction, radiusInUnits);

            return distance;
        }

        /// <summary>
        /// Solves |o + t·d|² = r² for a unit direction d, giving t = −b − √(b² − c). Example: o =
        /// (0, 0, 10), d = (0, 0, −1), r = 6 give b = −10, c = 64, discriminant 36 and t = 4. A
        /// miss returns double.MaxValue, which callers test for.
        /// </summary>
        private static double IntersectRaySphere(Vector3 rayOrigin, Vector3 rayDirection, double sphereRadius)
        {
            /* Create a ray from the camera position through the point that was clicked on the window.   
             * This ray will intersect a theoretical sphere at some position giving the lat and lon of where we clicked on the earth. */

            double distance = double.MaxValue;

            float b = Vector3.Dot(rayOrigin, rayDirection);
            float c = Vector3.Dot(rayOrigin, rayOrigin) - ((float)sphereRadius * (float)sphereRadius);

            // The origin lies outside the sphere and the ray points away from it, so there can be
            // no hit.
            if (c > 0.0f && b > 0.0f)
                return distance;

            float discr = b * b - c;
            if (discr < 0.0f)
                return distance;

            distance = -b - (float)Math.Sqrt(discr);
            // An origin inside the sphere gives a negative root, which is clamped to a hit at
            // distance 0.
            if (distance < 0.0f)
                distance = 0.0f;

            return distance;
        }

        /// <summary>
        /// Skipped while a UI element has focus. Outside standard panning, the mouse wheel adjusts
        /// vertical scaling when Left Ctrl is held and zooms otherwise. The method always
        /// re-applies yaw and pitch and refreshes the screen extents.
        /// </summary>
        protected override void MoveCamera3D(float timeStep)
        {
            if (UI.FocusElement != null) // ignore input while a ui element has focus
            {
                return;
            }

            const float moveSpeed = 100.0f;
            // Time-scaled step. For example, a timeStep of .016 gives 1.6, so each wheel tick with
            // Ctrl held changes vertical scaling by 8.
            float moveStep = moveSpeed * timeStep;

            if (panningMode != PanningMode.StandardPanning)
            {
                if (Input.MouseMoveWheel != 0)
                {
                    if (Input.GetKeyDown(Key.LeftCtrl))
                    {
                        double verticalScaling = moveStep * 5;
                        SetVerticalScaling(verticalScale + Input.MouseMoveWheel * (float)verticalScaling);
                    }
                    else
                    {
                        Zoom(Input.MouseMoveWheel);
                    }
                }

                CameraRotationNode.Rotation = new Quaternion((float)Pitch, (float)Yaw, 0f);
                RecalculateScreenViewWidthHeight();
            }
        }

        /// <summary>
        /// Touch events go to the same begin, move and end logic as the mouse. A touch begin counts
        /// as a left-button press.
        /// </summary>
        protected override void InitializeTouchInput()
        {
            TouchEnabled = true;
            Input.TouchBegin += HandleTouchBegin;
            Input.TouchEnd += HandleTouchEnd;
            Input.TouchMove += HandleTouchMove;
        }

        /// <summary>
        /// Zooms only when the cursor is on the globe. The change is proportional to the gap
        /// between the current scale and 1.0016, so steps shrink near the surface. Ticks are capped
        /// at 3, and zooming in moves half as fast as zooming out.
        /// </summary>
        protected override void Zoom(float ticks)
        {
            Ray cameraRay;
            Vector3 intersectionWorldNormalized;
            float intersectionDistance;
            if (CursorRaycast(UI.CursorPosition, MaxRayCastDistance, out cameraRay, out intersectionWorldNormalized, out intersectionDistance))
            {
                var distance = 1.0016 - distanceScaleFactor;
                var stepAdjust = Math.Sign(ticks) * Math.Min(Math.Abs(ticks), 3) * .1;

                if (Math.Sign(ticks) > 0)
                {
                    stepAdjust /= 2;
                }

                // Example: factor 1.0 and +1 tick give a gap of .0016 and a step of .05, so the
                // factor rises by .00008. Two ticks out from 1.0 give a step of −.2, so it falls
                // by .00032.
                distanceScaleFactor += distance * stepAdjust;

                // Clamped to the range .3 to 1.00155, just below the 1.0016 reference, so the gap
                // never becomes zero or negative.
                if (distanceScaleFactor < .3)
                {
                    distanceScaleFactor = .3;
                }

                if (distanceScaleFactor > 1.00155)
                {
                    distanceScaleFactor = 1.00155;
                }
            }
        }

        private void HandleTouchEnd(TouchEndEventArgs e)
        {
            HandleEnd(new IntVector2(e.X, e.Y));
        }

        protected override void HandleMouseUp(MouseButtonUpEventArgs e)
        {
            HandleEnd(UI.CursorPosition);
        }

        /// <summary>
        /// A grab that ended with yaw and pitch within Epsilon of the press-time values counts as a
        /// click. The topmost opaque overlay or polygon under the cursor then has its
        /// PolygonPressedEvent called with the model's Tag. Every end resets the mouse mode and the
        /// panning state and refreshes the screen extents.
        /// </summary>
        private void HandleEnd(IntVector2 cursorPosition)
        {
            if (panningMode == PanningMode.GrabPanning)
            {
                if (Math.Abs(mouseDownStartYaw - Yaw) < Epsilon && Math.Abs(mouseDownStartPitch - Pitch) < Epsilon)
                {
                    Ray cameraRay;
                    Vector3 intersectionWorldNormalized;
                    float intersectionDistance;
                    StaticModel overlay;

                    if (CursorRaycastOverlays(cursorPosition, MaxRayCastDistance, out cameraRay, out intersectionWorldNormalized, out intersectionDistance, out overlay))
                    {
                        var model = overlay.Model as CRModel;

                        if (model != null)
                        {
                            if (model.PolygonPressedEvent != null)
                            {
                                model.PolygonPressedEvent(model.Tag);
                            }
                        }
                    }
                }
            }

            Input.SetMouseMode(MouseMode.Absolute);
            panningMode = PanningMode.NotPanning;
            RecalculateScreenViewWidthHeight();
        }

        private void HandleTouchMove(TouchMoveEventArgs e)
        {
            HandleMove(new IntVector2(e.X, e.Y));
        }

        protected override void HandleMouseMoved(MouseMovedEventArgs e)
        {
            HandleMove(UI.CursorPosition);
        }

        /// <summary>
        /// Clears the hover outputs, then either grab-pans or, when not panning, hover-tests
        /// overlays first and the globe second. Afterwards it marks as Highlighted the polygon
        /// whose Guid Tag matches the hovered Tag, and resets all others to Normal.
        /// </summary>
        private void HandleMove(IntVector2 cursorPosition2)
        {
            Tag = null;
            Caption = string.Empty;
            CursorPosition = new Vector3(float.NaN, float.NaN, float.NaN);

            if (panningMode == PanningMode.GrabPanning)
            {
                GrabPan(cursorPosition2);
            }
            else if (panningMode == PanningMode.NotPanning)
            {
                Ray cameraRay;
                float intersectionDistance;
                Vector3 intersectionWorldNormalized;
                StaticModel overlay;

                // Because of the short-circuit, the globe is tested only when no overlay was hit.
                // In that case overlay is null, so Tag and Caption stay cleared.
                if (CursorRaycastOverlays(cursorPosition2, MaxRayCastDistance, out cameraRay, out intersectionWorldNormalized, out intersectionDistance, out overlay) ||
                    CursorRaycast(cursorPosition2, MaxRayCastDistance, out cameraRay, out intersectionWorldNormalized, out intersectionDistance))
                {
                    CRPoint3D intersectionWorldPosition = CRPoint3D.ToCRPoint3D(intersectionWorldNormalized) + viewPoint;
                    double latitude = GeometryHelper.GetLatitudeFromWorldPosition(intersectionWorldPosition);
                    double longitude = GeometryHelper.GetLongitudeFromWorldPosition(intersectionWorldPosition);

                    if (overlay != null)
                    {
                        var model = overlay.Model as CRModel;

                        if (model != null)
                        {
                            Tag = model.Tag;
                            Caption = model.Name;
                        }
                    }

                    CursorPosition = new Vector3((float)longitude, (float)latitude, float.NaN);
                }
            }

            if (((ViewerOptions)Options).Polygons != null)
            {
                foreach (MultiPolygonVisual polygon in ((ViewerOptions)Options).Polygons)
                {
                    // Every polygon's Tag must be a Guid, because each one is cast whenever a Tag
                    // is set.
                    if (Tag != null && (Guid)polygon.Tag == (Guid)Tag)
                    {
                        polygon.State = MultiPolygonState.Highlighted;
                    }
                    else
                    {
                        polygon.State = MultiPolygonState.Normal;
                    }
                }
            }
        }

        private void RecalculateScreenViewWidthHeight()
        {
            RecalculateScreenViewWidth();
            RecalculateScreenViewHeight();
        }

        /// <summary>
        /// Raycasts the left and right screen edges along the vertical centre line. It measures the
        /// span along the left hit's latitude, in metres and in degrees.
        /// </summary>
        private void RecalculateScreenViewWidth()
        {
            const float centerOfScreenHeight = 0.5f;
            const float leftEdgeOfScreen = 0f;
            const float rightEdgeOfScreen = 1f;

            var camera = CameraNode.GetComponent<Camera>();

            Ray leftEdgeRay = camera.GetScreenRay(leftEdgeOfScreen, centerOfScreenHeight);
            double leftEdgeOfScreenDistance = RaycastEarth(leftEdgeRay, distanceScaleFactor);

            Ray rightEdgeRay = camera.GetScreenRay(rightEdgeOfScreen, centerOfScreenHeight);
            double rightEdgeOfScreenDistance = RaycastEarth(rightEdgeRay, distanceScaleFactor);

            if (leftEdgeOfScreenDistance == double.MaxValue || rightEdgeOfScreenDistance == double.MaxValue)
            {
                screenViewWidthMetersCurrent = Math.PI * GeometryHelper.EARTH_RADIUS_MEAN;
                screenViewWidthDegreesCurrent = 180;
            }
            else
            {
                Vector3 leftScreenEdgeHitLocation = leftEdgeRay.Origin + leftEdgeRay.Direction * (float)leftEdgeOfScreenDistance;

                double latitude = GeometryHelper.GetLatitudeFromWorldPosition(CRPoint3D.ToCRPoint3D(leftScreenEdgeHitLocation) + viewPoint);
                double leftDegrees = GeometryHelper.GetLongitudeFromWorldPosition(CRPoint3D.ToCRPoint3D(leftScreenEdgeHitLocation) + viewPoint);
                double rightDegrees = GeometryHelper.GetLongitudeFromWorldPosition(CRPoint3D.ToCRPoint3D(rightEdgeRay.Origin + rightEdgeRay.Direction * (float)rightEdgeOfScreenDistance) + viewPoint);

                screenViewWidthMetersCurrent = GeometryHelper.GetDistanceBetweenPoints(latitude, leftDegrees, latitude, rightDegrees);
                screenViewWidthDegreesCurrent = rightDegrees - leftDegrees;

                // Corrects a span that crosses the antimeridian. For example, left 170 and right
                // −170 give −340, which becomes 20.
                if (screenViewWidthDegreesCurrent < 0)
                {
                    screenViewWidthDegreesCurrent += 360;
                }
            }
        }

        /// <summary>
        /// Same approach along the horizontal centre line, using the top and bottom edge hits. The
        /// degrees are bottom minus top, with no wrap correction, and SetCameraViewingDistance
        /// compares this value to its target.
        /// </summary>
        private void RecalculateScreenViewHeight()
        {
            const float centerOfScreenWidth = 0.5f;
            const float topEdgeOfScreen = 0f;
            const float bottomEdgeOfScreen = 1f;

            var camera = CameraNode.GetComponent<Camera>();

            Ray topEdgeRay = camera.GetScreenRay(centerOfScreenWidth, topEdgeOfScreen);
            double topEdgeOfScreenDistance = RaycastEarth(topEdgeRay, distanceScaleFactor);

            Ray bottomEdgeRay = camera.GetScreenRay(centerOfScreenWidth, bottomEdgeOfScreen);
            double bottomEdgeOfScreenDistance = RaycastEarth(bottomEdgeRay, distanceScaleFactor);

            if (topEdgeOfScreenDistance == double.MaxValue || bottomEdgeOfScreenDistance == double.MaxValue)
            {
                screenViewHeightMetersCurrent = Math.PI * GeometryHelper.EARTH_RADIUS_MEAN;
                screenViewHeightDegreesCurrent = 180;
            }
            else
            {
                Vector3 topScreenEdgeHitLocation = topEdgeRay.Origin + topEdgeRay.Direction * (float)topEdgeOfScreenDistance;

                double longitude = GeometryHelper.GetLongitudeFromWorldPosition(CRPoint3D.ToCRPoint3D(topScreenEdgeHitLocation) + viewPoint);
                double topDegrees = GeometryHelper.GetLatitudeFromWorldPosition(CRPoint3D.ToCRPoint3D(topScreenEdgeHitLocation) + viewPoint);
                double bottomDegrees = GeometryHelper.GetLatitudeFromWorldPosition(CRPoint3D.ToCRPoint3D(bottomEdgeRay.Origin + bottomEdgeRay.Direction * (float)bottomEdgeOfScreenDistance) + viewPoint);

                screenViewHeightMetersCurrent = GeometryHelper.GetDistanceBetweenPoints(topDegrees, longitude, bottomDegrees, longitude);
                screenViewHeightDegreesCurrent = bottomDegrees - topDegrees;
            }
        }

        private void HandleTouchBegin(TouchBeginEventArgs e)
        {
            HandleBegin(MouseButton.Left, new IntVector2(e.X, e.Y));
        }

        protected override void HandleMouseDown(MouseButtonDownEventArgs e)
        {
            HandleBegin((MouseButton)e.Button, UI.CursorPosition);
        }

        /// <summary>
        /// Records the press-time hit, yaw and pitch for GrabPan and HandleEnd. Only a left press
        /// that hits the globe starts grab panning; any other press leaves the viewer not panning.
        /// </summary>
        private void HandleBegin(MouseButton button, IntVector2 cursorPosition)
        {
            grabPannedSuccessfully = false;
            Ray cameraRay;
            bool hit = CursorRaycast(cursorPosition, MaxRayCastDistance, out cameraRay, out mouseDownStartWorldHitLocation, out mouseDownStartWorldHitLocationDistance);
            mouseDownStartYaw = Yaw;
            mouseDownStartPitch = Pitch;

            // On a miss the hit location is the zero vector, so the stored latitude and longitude
            // are those of viewPoint.
            CRPoint3D mouseDownStartWorldHitLocationPoint = new CRPoint3D(mouseDownStartWorldHitLocation.X, mouseDownStartWorldHitLocation.Y, mouseDownStartWorldHitLocation.Z) + viewPoint;
            mouseDownStartHitLongitude = GeometryHelper.GetLongitudeFromWorldPosition(mouseDownStartWorldHitLocationPoint);
            mouseDownStartHitLatitude = GeometryHelper.GetLatitudeFromWorldPosition(mouseDownStartWorldHitLocationPoint);
            panningMode = PanningMode.NotPanning;

            if (button == MouseButton.Left && hit)
            {
                panningMode = PanningMode.GrabPanning;
            }
        }
    }
}
