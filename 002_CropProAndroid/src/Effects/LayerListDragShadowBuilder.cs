/*
 * Builds the drag shadow by drawing the pressed row at its full size. The touch point is the row's
 * bottom-right corner, so the shadow sits above and to the left of the finger.
 */
using Android.Graphics;
using Android.Views;

namespace CropPro_Android.Effects
{
    public class LayerListDragShadowBuilder : View.DragShadowBuilder
    {
        public View _v;

        public LayerListDragShadowBuilder(View v)
        {
            _v = v;
        }

        public override void OnProvideShadowMetrics(Point outShadowSize, Point outShadowTouchPoint)
        {
            outShadowSize.Set(_v.Width, _v.Height);
            outShadowTouchPoint.Set(_v.Width, _v.Height);
        }

        public override void OnDrawShadow(Canvas canvas)
        {
            _v.Draw(canvas);
        }
    }
}
