// Stands in for Xamarin.Forms.GoogleMaps' map items: pins, polygons, polylines and ground overlays
// keep what they are given; nothing draws them.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    public class Pin
    {
        public string Label { get; set; }
        public Position Position { get; set; }
        public BitmapDescriptor Icon { get; set; }
        public bool IsDraggable { get; set; }
        public object Tag { get; set; }
    }

    public class Polygon
    {
        public IList<Position> Positions { get; } = new List<Position>();
        public Color StrokeColor { get; set; } = Color.Blue;
        public float StrokeWidth { get; set; } = 1f;
        public Color FillColor { get; set; } = Color.Blue;
        public bool IsClickable { get; set; }
        public object Tag { get; set; }

        public event EventHandler Clicked;
    }

    /// <summary>
    /// Empty here; the library's Polyline carries positions, stroke color and width.
    /// </summary>
    public class Polyline
    {
    }

    public class GroundOverlay
    {
        public BitmapDescriptor Icon { get; set; }
        public Bounds Bounds { get; set; }
    }

    /// <summary>An image for a pin or overlay; it keeps the image's bytes.</summary>
    public class BitmapDescriptor
    {
        internal BitmapDescriptor(byte[] data) { Data = data; }
        public byte[] Data { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromStream(System.IO.Stream stream)
        {
            var copy = new System.IO.MemoryStream();
            stream.CopyTo(copy);
            return new BitmapDescriptor(copy.ToArray());
        }
    }

    public class CameraUpdate
    {
        internal CameraUpdate(Position position, double zoom) { Position = position; Zoom = zoom; }
        public Position Position { get; }
        public double Zoom { get; }
    }

    /// <summary>
    /// The library's factory also builds updates from a position alone and from bounds.
    /// </summary>
    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewPositionZoom(Position position, double zoom) => new CameraUpdate(position, zoom);
    }
}
