// Stands in for UrhoSharp's user interface (Urho.Gui). Elements keep what is set on them; nothing
// is drawn, and no element is ever under the cursor or focused.
using System.Collections.Generic;

namespace Urho.Gui
{
    public enum HorizontalAlignment { Left, Center, Right, Custom }
    public enum VerticalAlignment { Top, Center, Custom }
    public enum FaceCameraMode { RotateXyz }

    public class Font : Resource { }

    public class UIElement : RefCounted
    {
        private readonly List<UIElement> children = new List<UIElement>();
        public IReadOnlyList<UIElement> Children => children;
        public IntVector2 Position { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool Visible { get; set; } = true;
        public float Opacity { get; set; } = 1;
        public int Priority { get; set; }
        public Color Color { get; private set; } = Color.White;
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// This only appends, so a duplicate child is not refused. Urho's AddChild first takes the
        /// element from its earlier parent.
        /// </summary>
        public void AddChild(UIElement element) => children.Add(element);
        public Sprite CreateSprite() { var sprite = new Sprite(); AddChild(sprite); return sprite; }
        public void SetPosition(int x, int y) => Position = new IntVector2(x, y);
        public void SetSize(int width, int height) { Width = width; Height = height; }
        public void SetColor(Color color) => Color = color;
        public void SetAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical) { HorizontalAlignment = horizontal; VerticalAlignment = vertical; }
    }

    public class BorderImage : UIElement { }

    public class Cursor : BorderImage { }

    public class Text : UIElement
    {
        public string Value { get; set; } = string.Empty;
        public Font Font { get; private set; }
        public float FontSize { get; private set; }
        /// <summary>
        /// This always reports success and accepts a null font. Urho's Text.SetFont returns false
        /// when the font is null.
        /// </summary>
        public bool SetFont(Font font, float size) { Font = font; FontSize = size; return true; }
    }

    public class Sprite : UIElement
    {
        public Texture Texture { get; set; }
        public float Scale { get; private set; } = 1;
        public IntVector2 HotSpot { get; private set; }
        public void SetScale(float scale) => Scale = scale;
        public void SetHotSpot(int x, int y) => HotSpot = new IntVector2(x, y);
    }

    public class UI
    {
        public UIElement Root { get; } = new UIElement();
        public Cursor Cursor { get; set; }
        public UIElement FocusElement { get; set; }
        public IntVector2 CursorPosition { get; set; }
        public UIElement GetElementAt(IntVector2 position, bool enabledOnly = true) => null;
    }

    public class Text3D : Component
    {
        public string Text { get; set; } = string.Empty;
        public FaceCameraMode FaceCameraMode { get; set; }
        public Font Font { get; private set; }
        public float FontSize { get; private set; }
        public Color Color { get; private set; } = Color.White;
        public float Opacity { get; set; } = 1;
        public int Width { get; set; }
        public bool Wordwrap { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; private set; }
        public VerticalAlignment VerticalAlignment { get; private set; }

        /// <summary>
        /// As on Text, success is always reported here, even for a null font.
        /// </summary>
        public bool SetFont(Font font, float size) { Font = font; FontSize = size; return true; }
        public void SetColor(Color color) => Color = color;
        public void SetAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical) { HorizontalAlignment = horizontal; VerticalAlignment = vertical; }
    }
}

// The viewer files import these UrhoSharp namespaces without using any of their types; each holds
// one marker so the imports resolve.
namespace Urho.Physics { internal static class NamespaceMarker { } }
namespace Urho.Actions { internal static class NamespaceMarker { } }
namespace Urho.Extensions { internal static class NamespaceMarker { } }
