// Stands in for Xamarin.Forms.GoogleMaps' Map view: it keeps its pins, polygons, ground overlays,
// settings and camera; nothing draws, and nothing here raises its events.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    public enum MapType { Street, Satellite, Hybrid, Terrain, None }

    public class UiSettings
    {
        public bool MyLocationButtonEnabled { get; set; }
        public bool CompassEnabled { get; set; }
        public bool ZoomControlsEnabled { get; set; }
        public bool ZoomGesturesEnabled { get; set; }
        public bool RotateGesturesEnabled { get; set; }
        public bool MapToolbarEnabled { get; set; }
    }

    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);
        public static readonly BindableProperty MyLocationEnabledProperty =
            BindableProperty.Create(nameof(MyLocationEnabled), typeof(bool), typeof(Map), false);

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public bool MyLocationEnabled
        {
            get => (bool)GetValue(MyLocationEnabledProperty);
            set => SetValue(MyLocationEnabledProperty, value);
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public ObservableCollection<Polygon> Polygons { get; } = new ObservableCollection<Polygon>();
        public ObservableCollection<GroundOverlay> GroundOverlays { get; } = new ObservableCollection<GroundOverlay>();
        public UiSettings UiSettings { get; } = new UiSettings();

        /// <summary>The region the camera shows, as last set by MoveToRegion or MoveCamera.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public event EventHandler<PinClickedEventArgs> PinClicked;
        public event EventHandler<MapClickedEventArgs> MapClicked;
        public event EventHandler<PinDragEventArgs> PinDragStart;
        public event EventHandler<PinDragEventArgs> PinDragEnd;
        public event EventHandler<PinDragEventArgs> PinDragging;

        /// <summary>
        /// animate is ignored and VisibleRegion changes at once; in the library the region follows
        /// the camera as the native map moves.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            VisibleRegion = mapSpan;
        }

        public void MoveCamera(CameraUpdate cameraUpdate)
        {
            // The region is worked out from the zoom, not read from a map: zoom 2 gives 360/4 = 90
            // degrees of latitude and of longitude.
            VisibleRegion = MapSpan.FromCenterAndZoom(cameraUpdate.Position, cameraUpdate.Zoom);
        }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin) { Pin = pin; }
        public Pin Pin { get; }
    }

    public class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Position point) { Point = point; }
        public Position Point { get; }
    }

    public class PinDragEventArgs : EventArgs
    {
        public PinDragEventArgs(Pin pin) { Pin = pin; }
        public Pin Pin { get; }
    }
}
