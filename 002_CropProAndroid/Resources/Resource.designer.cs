// The head's resource ids, as the Android build generates them into Resource.designer.cs.
namespace CropPro_Android
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int Crop_Circle = 0x7f020000;
            public const int blank = 0x7f020001;
            public const int blankImage = 0x7f020002;
            public const int cropRecordsBanner3 = 0x7f020003;
            public const int csm = 0x7f020004;
            public const int doc = 0x7f020005;
            public const int gpsBlack = 0x7f020006;
            public const int gpsFile = 0x7f020007;
            public const int gpx = 0x7f020008;
            public const int image = 0x7f020009;
            public const int ini = 0x7f02000a;
            public const int js = 0x7f02000b;
            public const int json = 0x7f02000c;
            public const int kml = 0x7f02000d;
            public const int kmz = 0x7f02000e;
            public const int mp4 = 0x7f02000f;
            public const int pdf = 0x7f020010;
            public const int pdfNA_Icon = 0x7f020011;
            public const int pdf_Icon = 0x7f020012;
            public const int pictureNAWhite96 = 0x7f020013;
            public const int ppt = 0x7f020014;
            public const int svg = 0x7f020015;
            public const int turnOff = 0x7f020016;
            public const int turnOn = 0x7f020017;
            public const int unknown = 0x7f020018;
        }

        public partial class Layout
        {
            public const int DraggableListView_Cell = 0x7f030000;
            public const int DraggableListView_Test = 0x7f030001;
            public const int GenericMap_Layers = 0x7f030002;
            public const int GenericVideoActivity = 0x7f030003;
            public const int SimpleListLayoutR = 0x7f030004;
            public const int WebScreen = 0x7f030005;
        }

        public partial class Id
        {
            public const int GenericVideo = 0x7f080000;
            public const int acceptButton = 0x7f080001;
            public const int backButton = 0x7f080002;
            public const int bottomToolbar = 0x7f080003;
            public const int chBox = 0x7f080004;
            public const int content_webView = 0x7f080005;
            public const int firstLine = 0x7f080006;
            public const int headerTextview = 0x7f080007;
            public const int homeButton = 0x7f080008;
            public const int image = 0x7f080009;
            public const int my_list = 0x7f08000a;
            public const int refreshButton = 0x7f08000b;
            public const int tvName = 0x7f08000c;
        }
    }
}
