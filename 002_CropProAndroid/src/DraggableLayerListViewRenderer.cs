/*
 * Renders the draggable layer list natively. A long press on an item becomes an Android drag whose
 * data is the item position as plain text, and the element's restore command moves the whole list
 * view back to where it stood at the first long press. OnElementChanged wires up the view long
 * click, the restore command and the item long click. HandleLongClick records the starting X and Y
 * once and then tells the element that dragging began.
 */
using Android.Content;

using CyvaVan.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(DraggableLayerListView), typeof(CropPro_Android.DraggableLayerListViewRenderer))]

namespace CropPro_Android
{
    public class DraggableLayerListViewRenderer : ListViewRenderer
    {
        private Context _context;
        /// <summary>
        /// Set only on the first long click, so later moves never change the position that the
        /// restore command returns to.
        /// </summary>
        private float originalX, originalY;
        private bool firstTime = true;
        public DraggableLayerListViewRenderer(Context context) : base(context)
        {
            _context = context;
        }


        float dX, dY;
        bool touchedDown = false;
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                LongClick -= HandleLongClick;
            }
            if (e.NewElement != null)
            {
                LongClick += HandleLongClick;
                ((Element as DraggableLayerListView)).RestorePositionCommand = new Command(() =>
                {
                    if (!firstTime)
                    {

                        SetX(originalX);
                        SetY(originalY);
                    }
                });
            }

            this.Control.ItemLongClick += (s, args) =>
            {
                // The clip label is "List" and its text is the item index, so the third row gives
                // "2".
                var dragData = Android.Content.ClipData.NewPlainText("List", args.Position.ToString());
                var shadowBuilder = new Effects.LayerListDragShadowBuilder(args.View);
                args.View.StartDrag(dragData, shadowBuilder, null, 0);
            };
        }

        private void HandleLongClick(object sender, Android.Views.View.LongClickEventArgs e)
        {
            var element = (Element as DraggableLayerListView);
            if (firstTime)
            {
                originalX = GetX();
                originalY = GetY();
                firstTime = false;
            }

            element.DragStarted();
            touchedDown = true;
        }
    }

    public class DragItem : Java.Lang.Object { }
}
