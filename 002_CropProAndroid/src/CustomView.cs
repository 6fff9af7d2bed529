/*
 * A custom Android view that draws a short green text at its top-left corner and sizes itself so
 * its height follows its resolved width minus 20 pixels.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace CropPro_Android
{
    public class CustomView : View
    {
        public CustomView(Context context) : base(context)
        {

        }

        public CustomView(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public CustomView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            Paint paint = new Paint();
            paint.Color = Color.Green;
            canvas.DrawText("C B D", 1, 1, paint);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int padding = 20;
            var width = View.ResolveSize(this.PaddingLeft + this.PaddingRight + this.SuggestedMinimumWidth, widthMeasureSpec);
            // GetSize strips state bits from the resolved width before the padding is subtracted;
            // a width of 300 asks for a height of 280, still limited by the parent's height spec.
            var height = View.ResolveSize(View.MeasureSpec.GetSize(width) - padding, heightMeasureSpec);

            SetMeasuredDimension(width, height);
        }
    }
}
