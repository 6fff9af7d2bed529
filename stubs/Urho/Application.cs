// Stands in for UrhoSharp's application, engine subsystems and input (Urho namespace). Nothing is
// drawn and no device input arrives; Run calls Start, then raises a frame update about every 16 ms
// until Exit, then calls Stop.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Urho.Gui;
using Urho.Resources;

namespace Urho
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute { }

    public enum Platforms { Android, iOS, Linux }

    public class Context { }

    public class ApplicationOptions
    {
        public ApplicationOptions(string assetsFolder = null) { ResourcePaths = assetsFolder == null ? new string[0] : new[] { assetsFolder }; }
        public string[] ResourcePaths { get; set; }
        public bool TouchEmulation { get; set; }
    }

    public class UnhandledExceptionEventArgs : EventArgs
    {
        public UnhandledExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public class Application : IDisposable
    {
        private volatile bool exiting;

        public Application(ApplicationOptions options)
        {
            Options = options ?? new ApplicationOptions();
            ResourceCache = new ResourceCache(Options.ResourcePaths);
        }

        /// <summary>
        /// The platform is fixed at Linux here, whatever the host is. UrhoSharp reports the
        /// platform the app actually runs on.
        /// </summary>
        public static Platforms Platform => Platforms.Linux;

        public ApplicationOptions Options { get; }
        public Context Context { get; } = new Context();
        public Engine Engine { get; } = new Engine();
        public Graphics Graphics { get; } = new Graphics();
        public Renderer Renderer { get; } = new Renderer();
        public Input Input { get; } = new Input();
        public UI UI { get; } = new UI();
        public FileSystem FileSystem { get; } = new FileSystem();
        public ResourceCache ResourceCache { get; }

        public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        protected virtual void Start() { }
        protected virtual void Stop() { }
        protected virtual void OnUpdate(float timeStep) { }

        public void Exit() => exiting = true;

        /// <summary>The host's main loop: returns after Exit, once Stop has run.</summary>
        public int Run()
        {
            Guard(Start);
            var clock = Stopwatch.StartNew();
            while (!exiting)
            {
                Thread.Sleep(16);
                float timeStep = (float)clock.Elapsed.TotalSeconds;
                clock.Restart();
                Guard(() => OnUpdate(timeStep));
            }
            Guard(Stop);
            return 0;
        }

        private void Guard(Action step)
        {
            try { step(); }
            catch (Exception e)
            {
                var args = new UnhandledExceptionEventArgs(e);
                UnhandledException?.Invoke(this, args);
                if (!args.Handled) throw;
            }
        }

        /// <summary>
        /// Dispose releases nothing, since this stub holds no native engine. UrhoSharp's
        /// Application frees its native engine objects on disposal.
        /// </summary>
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public class LogMessageEventArgs : EventArgs
    {
        public IO.LogLevel Level { get; set; }
        public string Message { get; set; }
    }

    /// <summary>The engine's log; the stand-in engine writes nothing to it.</summary>
    public static class Log
    {
        public static event Action<LogMessageEventArgs> LogMessage;
    }

    public class Engine
    {
        public UrhoConsole CreateConsole() => new UrhoConsole();
        public DebugHud CreateDebugHud() => new DebugHud();
    }

    public class UrhoConsole
    {
        public XmlFile DefaultStyle { get; set; }
        public BorderImage Background { get; } = new BorderImage();
        public bool Visible { get; private set; }
        public void Toggle() => Visible = !Visible;
    }

    public class DebugHud
    {
        public XmlFile DefaultStyle { get; set; }
        public bool Visible { get; private set; }
        public void ToggleAll() => Visible = !Visible;
    }

    public class MonoDebugHud
    {
        public MonoDebugHud(Application application) { }
        public bool Visible { get; private set; }
        public void Show() => Visible = true;
    }

    public class Graphics
    {
        public static uint RGBAFormat => 4;
        /// <summary>
        /// The size here is a settable fixed default of 1280 by 720. UrhoSharp's Graphics reports
        /// the size of the real window.
        /// </summary>
        public int Width { get; set; } = 1280;
        public int Height { get; set; } = 720;

        /// <summary>Nothing is drawn, so a screenshot is a blank frame of the window's size.</summary>
        public bool TakeScreenShot(Image image) => image.SetSize(Width, Height, 4);
    }

    public enum ShadowQuality { }

    public class RenderPath { }

    public class Viewport
    {
        public Viewport(Context context, Scene scene, Camera camera, RenderPath renderPath) { Scene = scene; Camera = camera; }
        public Scene Scene { get; }
        public Camera Camera { get; }
    }

    public class Renderer
    {
        private readonly Dictionary<uint, Viewport> viewports = new Dictionary<uint, Viewport>();
        /// <summary>
        /// The quality and shadow settings below are only stored. They change nothing, because this
        /// stub renders nothing.
        /// </summary>
        public int TextureQuality { get; set; } = 2;
        public int MaterialQuality { get; set; } = 2;
        public bool SpecularLighting { get; set; } = true;
        public bool DrawShadows { get; set; } = true;
        public int ShadowMapSize { get; set; } = 1024;
        public ShadowQuality ShadowQuality { get; set; }
        public int MaxOccluderTriangles { get; set; } = 5000;
        public bool DynamicInstancing { get; set; } = true;
        /// <summary>
        /// A viewport set here is only kept by its index. No scene is ever drawn through it.
        /// </summary>
        public void SetViewport(uint index, Viewport viewport) => viewports[index] = viewport;
    }

    public class FileSystem
    {
        public string ProgramDir => AppContext.BaseDirectory;
    }

    public enum Key { Esc, F1, F2, F3, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9, LeftCtrl }
    public enum MouseButton { Left = 1 }
    public enum MouseMode { Absolute }

    public struct KeyDownEventArgs { public Key Key { get; set; } }
    public struct MouseButtonDownEventArgs { public int Button { get; set; } }
    public struct MouseButtonUpEventArgs { public int Button { get; set; } }
    public struct MouseMovedEventArgs { public int X { get; set; } public int Y { get; set; } }
    public struct TouchBeginEventArgs { public int X { get; set; } public int Y { get; set; } }
    public struct TouchEndEventArgs { public int X { get; set; } public int Y { get; set; } }
    public struct TouchMoveEventArgs { public int X { get; set; } public int Y { get; set; } }

    public class TouchState
    {
        public IntVector2 Position { get; set; }
        public IntVector2 LastPosition { get; set; }
        public IntVector2 Delta { get; set; }
        public UIElement TouchedElement { get; set; }
    }

    /// <summary>No device is attached: no touches, keys or wheel movement, and the events never fire.</summary>
    public class Input
    {
        private readonly List<bool> joysticks = new List<bool>();
        public bool Enabled { get; set; }
        public uint NumTouches => 0;
        public int MouseMoveWheel => 0;
        public MouseMode MouseMode { get; private set; }

        public event Action<MouseButtonDownEventArgs> MouseButtonDown;
        public event Action<MouseButtonUpEventArgs> MouseButtonUp;
        public event Action<MouseMovedEventArgs> MouseMoved;
        public event Action<TouchBeginEventArgs> TouchBegin;
        public event Action<TouchEndEventArgs> TouchEnd;
        public event Action<TouchMoveEventArgs> TouchMove;

        public TouchState GetTouch(uint index) => throw new ArgumentOutOfRangeException(nameof(index));
        public bool GetKeyDown(Key key) => false;
        public void SetMouseMode(MouseMode mode) => MouseMode = mode;

        public int AddScreenJoystick(XmlFile layout, XmlFile style) { joysticks.Add(false); return joysticks.Count - 1; }
        public void SetScreenJoystickVisible(int index, bool visible) => joysticks[index] = visible;
    }

    public class MemoryBuffer
    {
        public MemoryBuffer(byte[] data) { Data = data; }
        public byte[] Data { get; }
    }
}
