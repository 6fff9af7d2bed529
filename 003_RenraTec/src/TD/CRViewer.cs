/*
 * Hosts an Urho 3D viewer that subclasses extend through virtual hooks. The constructor sends
 * engine warnings and errors to NLog. Start then builds the console and debug HUD, the input
 * handling, the on-screen texts, the scene, the viewport and the camera, in that order. Each
 * frame, OnUpdate turns touch gestures into calls to overridable zoom and pan methods and then
 * raises Updated. The scene holds one octree, one large fog zone and an optional light, with the
 * camera node parented to a rotation node; ReleaseResources frees the polygon and overlay visuals
 * held in ViewerOptions when the viewer stops or is disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NLog;
using Urho;
using Urho.Gui;
using Urho.Resources;
using Urho.Urho2D;

namespace RenraTec.TD
{
    /// <summary>
    /// base class for running the Urho 3d application, basically all the Urho3d specific functionality is in here
    /// </summary>
    public class CRViewer : Application
    {
        /// <summary>
        /// Guards Dispose so that ReleaseResources and the base disposal run at most once, whether
        /// disposal comes from user code or the finalizer.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Created in Start; HandleKeyDown shows it on F3, alongside the console (F1) and debug HUD
        /// (F2) built by CreateConsoleAndDebugHud.
        /// </summary>
        private MonoDebugHud MonoDebugHud { get; set; }
        private UrhoConsole console;
        private DebugHud debugHud;

        protected const double Epsilon = 0.000009999999747378752;

        /// <summary>
        /// Scene is the Urho scene object.
        /// </summary>
        protected Scene? Scene { get; set; }

        /// <summary>
        /// Arrow pointing north
        /// </summary>
        private Urho.Node north;

        /// <summary>
        /// Camera rotation around the vertical axis
        /// </summary>
        protected double Yaw { get; set; }

        /// <summary>
        /// Camera pitch
        /// </summary>
        protected double Pitch { get; set; } = 15;

        /// <summary>
        /// Current mouse panning mode
        /// </summary>
        protected PanningMode panningMode;

        /// <summary>
        /// Is touch enabled for camera panning?
        /// </summary>
        protected bool TouchEnabled { get; set; } = false;

        /// <summary>
        /// Remember the world position last seen when the panning mode is engaged
        /// </summary>
        protected Vector3 mouseDownStartWorldHitLocation;

        /// <summary>
        /// Remember the distance to the world position last seen when the panning mode is engaged
        /// </summary>
        protected float mouseDownStartWorldHitLocationDistance;

        /// <summary>
        /// Maximum distance in meters that the camera's ray cast may travel while looking for a terrain intersection.
        /// </summary>
        protected float MaxRayCastDistance;

        /// <summary>
        /// Is the scene being displayed or is it in the process of loading?  This lets us avoid race conditions
        /// trying to remove TDSections while the display is being drawn.
        /// </summary>
        protected bool sceneAvailable;

        /// <summary>
        /// holds the camera that will be used to look at the scene
        /// </summary>
        protected Node? CameraRotationNode { get; set; }

        /// <summary>
        /// the camera we use
        /// </summary>
        protected Node? CameraNode { get; set; }

        /// <summary>
        /// the text to display the fact the map isn't viewable
        /// </summary>
        protected Text OnScreenTextAltitude;

        /// <summary>
        /// the text to display you are here
        /// </summary>
        protected Text OnScreenTextYouAreHere;

        /// <summary>
        /// the text to display while loading
        /// </summary>
        protected Text OnScreenTextLoading;

        /// <summary>
        /// node holding the zone
        /// </summary>
        private Node zoneNode;

        /// <summary>
        /// states the processing of the data can be in
        /// </summary>
        protected enum LoadingState
        {
            Initializing,
            Loading,
            Loaded,
            Invalid,
        }

        /// <summary>
        /// UpdateNorthIndicator places the north arrow on screen only while this is Loaded; in
        /// every other state the arrow is moved out of view.
        /// </summary>
        protected LoadingState loadingState { get; set; }

        /// <summary>
        /// Keeps every sprite made by AddLegend so that RemoveLegends can dispose the sprites and
        /// their textures before a new set is built.
        /// </summary>
        private readonly List<Urho.Gui.Sprite> legendSprites = new List<Urho.Gui.Sprite>();

        protected enum PanningMode : byte
        {
            NotPanning = 0,
            StandardPanning = 1,
            GrabPanning = 2
        }

        [Preserve]
        public CRViewer(ApplicationOptions? options = null) : base(options)
        {
            // Sets the shared static scale before MaxRayCastDistance is derived from it.
            GridVisual.MetersToUrhoUnits = .1f;

            // At 0.1 units per meter, 10000 meters becomes a ray length of 1000 scene units.
            MaxRayCastDistance = 10000 * GridVisual.MetersToUrhoUnits;

            // Only Warning and Error messages pass the outer check, so each engine warning becomes
            // an NLog Warn and each error an NLog Error, while all other levels are dropped.
            Log.LogMessage += (e) =>
            {
                if (e.Level is Urho.IO.LogLevel.Warning or Urho.IO.LogLevel.Error)
                {
                    switch (e.Level)
                    {
                        case Urho.IO.LogLevel.Error:
                            LogManager.GetCurrentClassLogger().Error(e.Message);
                            break;

                        case Urho.IO.LogLevel.Warning:
                            LogManager.GetCurrentClassLogger().Warn(e.Message);
                            break;

                        default:
                            break;
                    }
                }
            };

            UnhandledException += Application_UnhandledException;
        }

        /// <summary>
        /// Marks every exception the engine reports as handled, without logging it, so the engine
        /// does not treat it as unhandled.
        /// </summary>
        private static void Application_UnhandledException(object? sender, Urho.UnhandledExceptionEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Touch movement is applied before the base update and before Updated is raised, so
        /// subscribers see the camera after this frame's gesture.
        /// </summary>
        protected override void OnUpdate(float timeStep)
        {
            MoveCameraByTouches(timeStep);
            base.OnUpdate(timeStep);
            RaiseUpdated(new EventArgs());
        }

        /// <summary>
        /// Does nothing unless InitializeTouchInput has set TouchEnabled and a camera node exists.
        /// Two touches moving against each other on either axis zoom, and two touches moving
        /// together pan. A single moving touch that is not over a UI element pans with one finger,
        /// while a stationary one only moves a visible cursor.
        /// </summary>
        private void MoveCameraByTouches(float timeStep)
        {
            if (!TouchEnabled || CameraNode == null) return;
            var graphics = Graphics;
            var input = Input;
            var numTouches = input.NumTouches;

            // The factor makes gestures independent of resolution: on a 1080x1920 screen the
            // smaller side is 1080, so the factor is 50/1080, about 0.046, and a 100-pixel drag
            // gives about 4.6.
            var smallerDimension = Math.Min(graphics.Width, graphics.Height);
            var factor = 1.0f / smallerDimension * (50);

            if (numTouches == 2)
            {
                var state1 = input.GetTouch(0);
                var state2 = input.GetTouch(1);

                // SameDirection is false when the two fingers move in opposite signs on X or on Y,
                // which this treats as a pinch or spread.
                if (!SameDirection(state1.Delta, state2.Delta))
                {
                    var fromZero = state1.Position.X;
                    var fromOne = state2.Position.X;
                    var lastFromZero = state1.LastPosition.X;
                    var lastFromOne = state2.LastPosition.X;

                    var delta1Component = state1.Delta.X;
                    var delta2Component = state2.Delta.X;

                    // Chooses the axis on which the two finger deltas differ most. For deltas
                    // (2,10) and (3,-12), X differs by 1 and Y by 22, so the Y positions are
                    // compared.
                    if (Math.Abs(state1.Delta.Y - state2.Delta.Y) > Math.Abs(state1.Delta.X - state2.Delta.X))
                    {
                        fromZero = state1.Position.Y;
                        fromOne = state2.Position.Y;
                        lastFromZero = state1.LastPosition.Y;
                        lastFromOne = state2.LastPosition.Y;

                        delta1Component = state1.Delta.Y;
                        delta2Component = state2.Delta.Y;
                    }

                    int multiplier;

                    // If the finger gap on the chosen axis grew since the last frame, the fingers
                    // are spreading and the zoom is positive; an unchanged or smaller gap counts
                    // as pinching.
                    if (Math.Abs(fromZero - fromOne) > Math.Abs(lastFromZero - lastFromOne))
                    {
                        multiplier = 1;  // spreading
                    }
                    else
                    {
                        multiplier = -1;  // pinching
                    }

                    // Continuing the example while spreading, with a factor of 0.046: |10-(-12)| *
                    // 1 * 0.046 * 0.5 gives about 0.51.
                    var delta = Math.Abs(delta1Component - delta2Component) * multiplier * factor * .5f;
                    Zoom(delta);
                    return;
                }

                // When both fingers move the same way, the pan uses only the first finger's delta,
                // at twice the one-finger rate.
                TwoFingerTouch_RENAMEME(state1.Delta.X * factor * 2.0f, state1.Delta.Y * factor * 2.0f);
                return;
            }

            if (numTouches != 1)
            {
                return;
            }

            var state = input.GetTouch(0);

            // A touch that lands on a UI element never moves the camera.
            if (state.TouchedElement == null)
            {
                if (state.Delta.X != 0 || state.Delta.Y != 0)
                {
                    // A moving touch is dropped when the camera node has no Camera component.
                    var cam = CameraNode.GetComponent<Camera>();
                    if (cam == null)
                    {
                        return;
                    }

                    // X is negated before the one-finger hook is called, while Y is passed with
                    // its sign unchanged.
                    var deltaX = (float)-state.Delta.X;
                    OneFingerTouch_RENAMEME(deltaX * factor, state.Delta.Y * factor);
                    return;
                }

                // When the cursor is touched, position it at the touch position
                var cursor = UI.Cursor;
                // A touch that has not moved only repositions the cursor, and only while the
                // cursor is visible.
                if (cursor?.Visible == true)
                {
                    cursor.Position = state.Position;
                }
            }
        }

        /// <summary>
        /// move the camera as a result of a touch event with one finger, needs to be implemented in the superclass
        /// </summary>
        protected virtual void OneFingerTouch_RENAMEME(float deltaX, float deltaY)
        {
        }

        /// <summary>
        /// move the camera as a result of a two finger pan, needs to be implemented in the superclass
        /// </summary>
        protected virtual void TwoFingerTouch_RENAMEME(float deltaX, float deltaY)
        {
        }

        /// <summary>
        /// zoom the camera as a result of a two finger pinch, needs to be implemented in the superclass
        /// </summary>
        protected virtual void Zoom(float ticks)
        {
        }

        /// <summary>
        /// Performs a raycast against the terrain using the given cursor position.
        /// Modified with world hit location, distance, and a success flag.
        /// </summary>
        /// <returns>True if the ray cast successfully hit terrain, otherwise false.</returns>
        protected virtual bool CursorRaycast(IntVector2 cursorPosition, float maxDistance, out Ray cameraRay, out Vector3 hitPos, out float hitDistance)
        {
            // Returns false with a zero position and distance in two cases: when the cursor is
            // over a UI element, where the ray is a default Ray, and when no geometry lies within
            // maxDistance. This needs Scene and CameraNode, which Start creates.
            bool hitResult = false;
            hitPos = new Vector3();
            hitDistance = 0.0f;

            var element = UI.GetElementAt(cursorPosition, true);
            if (element == null)
            {
                var camera = CameraNode.GetComponent<Camera>();
                // Pixel coordinates are normalized to 0..1 for GetScreenRay, so (512,384) on a
                // 1024x768 window gives (0.5,0.5), the centre of the view.
                cameraRay = camera.GetScreenRay((float)cursorPosition.X / Graphics.Width, (float)cursorPosition.Y / Graphics.Height);
                // A triangle-level query tests the real mesh surfaces rather than bounding boxes,
                // and returns only the closest hit.
                var raycastHitDrawable = Scene.GetComponent<Octree>().RaycastSingle(cameraRay, RayQueryLevel.Triangle, maxDistance, DrawableFlags.Geometry, uint.MaxValue);

                if (raycastHitDrawable != null)
                {
                    hitResult = true;
                    hitPos = raycastHitDrawable.Value.Position;
                    hitDistance = raycastHitDrawable.Value.Distance;
                }
            }
            else
            {
                cameraRay = new Ray();
            }

            return hitResult;
        }

        /// <summary>
        /// A zero component matches either sign, so a finger still on one axis agrees with the
        /// other finger. Deltas (0,5) and (-3,4) count as the same direction, but (2,5) and (-3,4)
        /// do not.
        /// </summary>
        private bool SameDirection(IntVector2 delta1, IntVector2 delta2)
        {
            return (delta1.X >= 0 && delta2.X >= 0 || delta1.X <= 0 && delta2.X <= 0) && (delta1.Y >= 0 && delta2.Y >= 0 || delta1.Y <= 0 && delta2.Y <= 0);
        }

        /// <summary>
        /// The order matters. The texts must exist before CreateScene, because the default
        /// CreateScene writes to OnScreenTextAltitude, and SetupViewport needs the camera that
        /// CreateScene makes. sceneAvailable becomes true only after every step; an exception from
        /// any step is caught and leaves it false.
        /// </summary>
        protected override void Start()
        {
            try
            {
                sceneAvailable = false;

                Log.LogMessage += (e) =>
                {
                };

                base.Start();
                Input.Enabled = true;

                MonoDebugHud = new MonoDebugHud(this);
                CreateConsoleAndDebugHud();

                // Touch input is used on Android, on iOS or when touch emulation is on; otherwise
                // only the mouse handlers are attached.
                if (Platform == Platforms.Android || Platform == Platforms.iOS || Options.TouchEmulation)
                {
                    InitializeTouchInput();
                }
                else
                {
                    InitializeMouseInput();
                }

                // The altitude text is anchored top-right; the other two use custom alignment and
                // start off screen until a subclass positions them.
                OnScreenTextAltitude = SetupOnScreenText("This map cannot be displayed", 12, new Urho.Color(0, 1, 0, 1), false);
                OnScreenTextYouAreHere = SetupOnScreenText("You Are Here", 12, new Urho.Color(1, 1, 1, 1), true);
                OnScreenTextLoading = SetupOnScreenText("Loading", 16, new Urho.Color(1, 1, 1, 1), true);

                CreateScene();
                SetupViewport();
                MoveCamera3D(0);

                SetCameraViewingDistance();
                // Cleared after the camera setup, which replaces the "Dummy Model" label that the
                // default CreateScene writes.
                OnScreenTextAltitude.Value = string.Empty;
                sceneAvailable = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Marks the scene unavailable only after its resources are released.
        /// </summary>
        protected override void Stop()
        {
            ReleaseResources();
            GC.Collect();
            sceneAvailable = false;
        }

        protected virtual void SetCameraViewingDistance()
        {
        }

        /// <summary>
        /// The console and debug HUD share one style file, loaded once here.
        /// </summary>
        private void CreateConsoleAndDebugHud()
        {
            var xml = ResourceCache.GetXmlFile("UI/DefaultStyle.xml");
            console = Engine.CreateConsole();
            console.DefaultStyle = xml;
            console.Background.Opacity = 0.8f;

            debugHud = Engine.CreateDebugHud();
            debugHud.DefaultStyle = xml;
        }

        /// <summary>
        /// Fonts are doubled on Android and iOS, so a size of 12 becomes 24. Custom-aligned texts
        /// are placed at int.MinValue so they stay hidden until positioned, and each text is added
        /// to the UI root.
        /// </summary>
        private Text SetupOnScreenText(string initialText, float windowsFontSize, Urho.Color color, bool isCustomAlignment)
        {
            var result = new Text()
            {
                Value = initialText,
                HorizontalAlignment = isCustomAlignment ? HorizontalAlignment.Custom : HorizontalAlignment.Right,
                VerticalAlignment = isCustomAlignment ? VerticalAlignment.Custom : VerticalAlignment.Top
            };

            result.SetColor(color);

            if (isCustomAlignment)
            {
                result.SetPosition(int.MinValue, int.MinValue);  // so it's off screen
            }

            float fontSize = windowsFontSize;
            if (Application.Platform == Platforms.Android || Application.Platform == Platforms.iOS)
            {
                fontSize = windowsFontSize * 2.0f;
            }

            result.SetFont(ResourceCache.GetFont("Fonts/Anonymous Pro.ttf"), fontSize);

            UI.Root.AddChild(result);

            return result;
        }

        /// <summary>
        /// The larger joystick layout is chosen only when both sides are at least 1125 pixels:
        /// 1125x2436 gets it, but 1080x1920 does not. A subclass's JoystickLayoutPatch, when not
        /// empty, is applied to the layout before it is added.
        /// </summary>
        protected virtual void InitializeTouchInput()
        {
            TouchEnabled = true;

            XmlFile layout;
            if (Graphics.Height >= 1125 && Graphics.Width >= 1125)
            {
                layout = ResourceCache.GetXmlFile("UI/ScreenJoystickCR2K.xml");
            }
            else
            {
                layout = ResourceCache.GetXmlFile("UI/ScreenJoystickCR.xml");
            }

            if (!string.IsNullOrEmpty(JoystickLayoutPatch))
            {
                var patch = new XmlFile();
                patch.FromString(JoystickLayoutPatch);
                layout.Patch(patch);
            }

            var screenJoystickIndex = Input.AddScreenJoystick(layout, ResourceCache.GetXmlFile("UI/DefaultStyle.xml"));
            Input.SetScreenJoystickVisible(screenJoystickIndex, true);
        }

        /// <summary>
        /// The attached handlers are virtual and empty here, so mouse input has no effect until a
        /// subclass overrides them.
        /// </summary>
        private void InitializeMouseInput()
        {
            Input.MouseButtonDown += HandleMouseDown;
            Input.MouseMoved += HandleMouseMoved;
            Input.MouseButtonUp += HandleMouseUp;
        }

        protected virtual void MoveCamera3D(float timeStep)
        {
        }

        public enum TextStyle
        {
            Default,
            Bold,
            Outline
        }

        /// <summary>
        /// An empty string means no patch is applied to the joystick layout.
        /// </summary>
        protected virtual string JoystickLayoutPatch
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual void HandleMouseDown(MouseButtonDownEventArgs e)
        {
        }

        protected virtual void HandleMouseUp(MouseButtonUpEventArgs e)
        {
        }

        protected virtual void HandleMouseMoved(MouseMovedEventArgs e)
        {
        }

        protected virtual void SetVerticalScaling(float newScale)
        {
        }

        private void SetupViewport()
        {
            // Viewport 0 renders Scene through CameraNode's camera, so both must exist first.
            Renderer.SetViewport(0, new Viewport(Context, Scene, CameraNode.GetComponent<Camera>(), null));
        }

        /// <summary>
        /// The default scene has a light, a camera with a far clip of 600 and a placeholder arrow
        /// model.
        /// </summary>
        protected virtual void CreateScene()
        {
            SetupScene(true);

            CreateCamera(600);

            CreateDummyModel();
            OnScreenTextAltitude.Value = "Dummy Model";
        }

        protected void CreateDummyModel()
        {
            var node = Scene.CreateChild("DummyNode");

            var arrow = new StaticModel();
            node.AddComponent(arrow);
            arrow.Model = ResourceCache.GetModel("Models/Arrow.mdl");
            arrow.CastShadows = true;
        }

        /// <summary>
        /// The rotation node sits at the world origin and the camera at (0, 0.5, -2); the Camera
        /// component is added after positioning.
        /// </summary>
        protected virtual void CreateCamera(float farClip)
        {
            Vector3 initialPosition = new Vector3(0f, 0.5f, -2);

            CreateCameraNodes();

            SetCameraNodesPositions(new Vector3(), initialPosition);

            var camera = CameraNode.CreateComponent<Camera>();
            camera.FarClip = farClip;
        }

        /// <summary>
        /// Must run before UpdateNorthIndicator or HideIndicators, since both use north.
        /// </summary>
        protected void CreateNorthIndicator()
        {
            north = Scene.CreateChild("North");

            var arrow = new StaticModel();
            north.AddComponent(arrow);
            arrow.Model = ResourceCache.GetModel("Models/Arrow.mdl");
            arrow.CastShadows = true;
        }

        public bool IsNorthIndicated { get; set; } = true;

        public void UpdateNorthIndicator()
        {
            if (IsNorthIndicated && loadingState == LoadingState.Loaded)
            {
                // Places the arrow one ray direction past the camera's position through a point
                // near the bottom-left of the screen, so it follows the camera and stays at that
                // screen spot.
                var cameraRay = CameraNode.GetComponent<Camera>().GetScreenRay(.06f, .96f);
                north.SetWorldPosition(cameraRay.Origin + cameraRay.Direction);
                north.SetScale(.075f);
            }
            else
            {
                // Moving the arrow to float.MinValue on every axis hides it without removing the
                // node.
                north.SetWorldPosition(new Vector3(float.MinValue, float.MinValue, float.MinValue));
            }
        }

        /// <summary>
        /// The north arrow is hidden only when the argument is false, while the two
        /// custom-positioned texts are always moved off screen.
        /// </summary>
        public void HideIndicators(bool showNorthIndicator)
        {
            if (!showNorthIndicator)
            {
                north.SetWorldPosition(new Vector3(float.MinValue, float.MinValue, float.MinValue));
            }
            OnScreenTextYouAreHere.Position = new IntVector2(int.MinValue, int.MinValue);
            OnScreenTextLoading.Position = new IntVector2(int.MinValue, int.MinValue);
        }

        /// <summary>
        /// sets up a scene with an octree
        /// </summary>
        protected void SetupScene(bool addLight)
        {
            // Replaces any earlier scene. The octree comes first because the raycasts and
            // rendering query it.
            Scene = new Scene();
            Scene.CreateComponent<Octree>();

            SetZone();

            if (addLight)
            {
                // create directional light
                var directionalLightNode = Scene.CreateChild("DirectionalLight");
                // Points the light straight down.
                directionalLightNode.SetDirection(new Vector3(0, -1, 0)); // The direction vector does not need to be normalized
                var directionalLight = directionalLightNode.CreateComponent<Light>();
                directionalLight.LightType = LightType.Directional;
                directionalLight.Color = new Color(.9f, .9f, .9f, 1.0f);
            }
        }

        /// <summary>
        /// Because CameraNode is a child, rotating CameraRotationNode orbits the camera around that
        /// node's position.
        /// </summary>
        protected void CreateCameraNodes()
        {
            CameraRotationNode = Scene.CreateChild();
            CameraNode = CameraRotationNode.CreateChild();
        }

        /// <summary>
        /// The parent is placed first and both use world positions, so the camera ends at the given
        /// world point wherever its parent is.
        /// </summary>
        protected void SetCameraNodesPositions(Vector3 rotationPoint, Vector3 position)
        {
            CameraRotationNode.SetWorldPosition(rotationPoint);
            CameraNode.SetWorldPosition(position);
        }

        /// <summary>
        /// One zone spans ±200000 units on every axis; its fog colour comes from ViewerOptions, so
        /// Options must be a ViewerOptions or the cast throws.
        /// </summary>
        protected void SetZone()
        {
            zoneNode = Scene.CreateChild("Zone");
            var zone = zoneNode.CreateComponent<Zone>();  // just one single zone covering everything
            zone.SetBoundingBox(new BoundingBox(-200000.0f, 200000.0f));

            zone.FogColor = ((ViewerOptions)Options).BackgroundColor;
            currentBackgroundColor = zone.FogColor;

            zone.FogStart = 680000;
            zone.FogEnd = 700000;
        }

        /// <summary>
        /// Set the current color of the zone
        /// </summary>
        /// <param name="color">color to apply</param>
        protected void SetZoneColor(Urho.Color color)
        {
            zoneNode.GetComponent<Zone>().FogColor = color;
        }

        /// <summary>
        /// Old legends are always removed, even when the new list is empty; xposition carries each
        /// legend's right edge into the next AddLegend call.
        /// </summary>
        protected void CreateLegends(List<Urho.Resources.Image> legends)
        {
            RemoveLegends();

            if (legends.Count > 0)
            {
                var xposition = 0;

                foreach (var image in legends)
                {
                    AddLegend(image, ref xposition);
                }
            }
        }

        public double WidthDIP { get; set; } = 1024;

        public double HeightDIP { get; set; } = 1024;

        /// <summary>
        /// Current background color
        /// </summary>
        protected Urho.Color currentBackgroundColor = Color.Black;

        protected float verticalScale = 1.0f;

        /// <summary>
        /// Each sprite is hidden and its texture disposed before the sprite itself; then the list
        /// is emptied.
        /// </summary>
        private void RemoveLegends()
        {
            foreach (var legend in legendSprites)
            {
                legend.Visible = false;
                legend.Texture.Dispose();
                legend.Texture = null;
                legend.Dispose();
            }

            legendSprites.Clear();
        }

        /// <summary>
        /// Copies the image into a one-level texture and scales small wide legends up to a share of
        /// the larger screen side. On a 1920x1080 desktop the target is 1920/3 = 640, so a 400x100
        /// legend gets a scale of 1.6. Touch platforms use a half instead of a third, and taller or
        /// already wider legends keep a scale of 1.
        /// </summary>
        private void AddLegend(Urho.Resources.Image image, ref int xLocation)
        {
            var texture = new Texture2D();
            texture.SetNumLevels(1);
            texture.SetSize(image.Width, image.Height, Graphics.RGBAFormat, TextureUsage.Dynamic);
            texture.SetData(0, 0, 0, image.Width, image.Height, image.DataBytes);

            texture.FilterMode = TextureFilterMode.Bilinear;
            texture.SetAddressMode(TextureCoordinate.U, TextureAddressMode.Clamp);
            texture.SetAddressMode(TextureCoordinate.V, TextureAddressMode.Clamp);
            texture.SetAddressMode(TextureCoordinate.W, TextureAddressMode.Clamp);

            var sprite = UI.Root.CreateSprite();
            sprite.Texture = texture;
            var targetWidth = texture.Width;
            var targetHeight = texture.Height;
            float scale = 1f;

            var imageDeviation = Graphics.Height > Graphics.Width ? Graphics.Height : Graphics.Width;
            float requestedMaximumLegendWidthProportionality = 3;

            if (Application.Platform == Platforms.Android || Application.Platform == Platforms.iOS)  // All touch screens
            {
                requestedMaximumLegendWidthProportionality = 2;
            }

            float legendBreakWidthDeviationProportionality = 1 / requestedMaximumLegendWidthProportionality;

            if (targetWidth > targetHeight && targetWidth < imageDeviation * legendBreakWidthDeviationProportionality)  // like the 30% scale, wider than taller
            {
                scale = (imageDeviation * legendBreakWidthDeviationProportionality) / targetWidth;
            }

            sprite.SetScale(scale);

            sprite.SetSize(targetWidth, targetHeight);

            // With the hotspot at the bottom-left and the y position equal to the scaled height,
            // the sprite's top edge lands at the top of the screen.
            sprite.SetHotSpot(0, targetHeight);

            sprite.Position = new IntVector2(xLocation, (int)(targetHeight * scale));
            sprite.SetAlignment(HorizontalAlignment.Left, VerticalAlignment.Top);
            sprite.Opacity = 0.75f;

            // A low priority draws the legends beneath UI elements of higher priority.
            sprite.Priority = -100;

            legendSprites.Add(sprite);

            // The next legend starts after the scaled width plus a 2-pixel gap; the 400-wide
            // legend at 1.6 moves xLocation from 0 to 642.
            xLocation = xLocation + (int)(sprite.Width * scale) + 2;
        }

        /// <summary>
        /// Esc exits and F1 to F3 toggle the diagnostics; keys 1 to 9 cycle renderer settings or
        /// save a screenshot.
        /// </summary>
        private void HandleKeyDown(KeyDownEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Esc:
                    Exit();
                    break;
                case Key.F1:
                    console.Toggle();
                    break;
                case Key.F2:
                    debugHud.ToggleAll();
                    break;
                case Key.F3:
                    MonoDebugHud.Show();
                    break;
                default:
                    Renderer renderer = Renderer;

                    switch (e.Key)
                    {
                        case Key.Key1:
                            {
                                // Texture quality cycles 0, 1, 2 and back to 0; material quality
                                // below follows the same cycle.
                                int quality = renderer.TextureQuality;
                                ++quality;
                                if (quality > 2)
                                {
                                    quality = 0;
                                }
                                renderer.TextureQuality = quality;
                            }
                            break;

                        case Key.Key2:
                            {
                                int quality = renderer.MaterialQuality;
                                ++quality;
                                if (quality > 2)
                                {
                                    quality = 0;
                                }
                                renderer.MaterialQuality = quality;
                            }
                            break;

                        case Key.Key3:
                            renderer.SpecularLighting = !renderer.SpecularLighting;
                            break;

                        case Key.Key4:
                            renderer.DrawShadows = !renderer.DrawShadows;
                            break;

                        case Key.Key5:
                            {
                                // The size doubles and wraps past 2048, so 1024 goes to 2048 and
                                // 2048 goes back to 512.
                                var shadowMapSize = renderer.ShadowMapSize;
                                shadowMapSize *= 2;
                                if (shadowMapSize > 2048)
                                {
                                    shadowMapSize = 512;
                                }
                                renderer.ShadowMapSize = shadowMapSize;
                                break;
                            }

                        case Key.Key6:
                            {
                                // Shadow quality cycles through the values 0 to 3.
                                int quality = (int)renderer.ShadowQuality;
                                ++quality;
                                if (quality > 3)
                                {
                                    quality = 0;
                                }
                                renderer.ShadowQuality = (ShadowQuality)quality;
                            }
                            break;

                        case Key.Key7:
                            {
                                // Switches occlusion between off (0 triangles) and on (5000
                                // triangles).
                                var occlusion = renderer.MaxOccluderTriangles <= 0;
                                renderer.MaxOccluderTriangles = occlusion ? 5000 : 0;
                            }
                            break;

                        case Key.Key8:
                            renderer.DynamicInstancing = !renderer.DynamicInstancing;
                            break;

                        case Key.Key9:
                            {
                                var image = new Urho.Resources.Image();
                                Graphics.TakeScreenShot(image);

                                // Here we save in the Data folder with date and time appended
                                image.SavePNG(FileSystem.ProgramDir + "Data/Screenshot_" +
                                    GetType().Name + "_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture) + ".png");
                                break;
                            }
                    }
                    break;
            }
        }

        /// <summary>
        /// Each polygon and overlay visual releases its own resources; both lists are then set to
        /// null, so a second call skips them. Layer cache resources are released last.
        /// </summary>
        protected virtual void ReleaseResources()
        {
            // dispose of overlay/polygon visuals which have their own agenda
            if (((ViewerOptions)Options).Polygons != null)
            {
                foreach (var polygonVisual in ((ViewerOptions)Options).Polygons)
                {
                    polygonVisual.ReleaseResources();
                }
            }

            ((ViewerOptions)Options).Polygons = null;

            if (((ViewerOptions)Options).Overlays != null)
            {
                foreach (var overlayVisual in ((ViewerOptions)Options).Overlays)
                {
                    overlayVisual.ReleaseResources();
                }
            }

            ((ViewerOptions)Options).Overlays = null;

            LayerSet.ReleaseCacheResources();
        }

        /// <summary>
        /// this is raised when update is called
        /// </summary>
        public event EventHandler? Updated;

        /// <summary>
        /// Raised once per frame from OnUpdate, after the touch handling.
        /// </summary>
        protected virtual void RaiseUpdated(EventArgs e)
        {
            Updated?.Invoke(this, e);
        }

        /// <summary>
        /// Disposing with false skips ReleaseResources, so finalization only reaches the base
        /// disposal.
        /// </summary>
        ~CRViewer()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// After the first call, isDisposed makes later calls return at once. ReleaseResources runs
        /// only on explicit disposal, and base disposal runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (isDisposed)
                return;

            if (disposing)
            {
                // dispose of your state here
                ReleaseResources();
            }

            isDisposed = true;

            base.Dispose(disposing);
        }
    }
}
