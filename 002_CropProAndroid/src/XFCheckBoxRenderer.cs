/*
 * Draws XFCheckBox elements as a filled rectangle with a stroked border, using the element's
 * color, stroke color and stroke thickness.
 */
using Android.Content;
using Android.Graphics;
using CropPro_Android.Renderers;
using CyvaVan.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rect = Android.Graphics.Rect;

[assembly: ExportRenderer(typeof(XFCheckBox), typeof(CropPro_Android.XFCheckBoxRenderer))]

namespace CropPro_Android
{
    public class XFCheckBoxRenderer : BoxRenderer
    {
        public XFCheckBoxRenderer(Context context) : base(context)
        {
            // Without this the renderer, being a view group, would skip its Draw override.
            SetWillNotDraw(false);
        }

        public override void Draw(Canvas canvas)
        {
            XFCheckBox checkBox = (XFCheckBox)Element;

            Rect drawingRect = new Rect();
            GetDrawingRect(drawingRect);

            // Both names refer to the same Rect, so Inset shrinks the stroke bounds too. A 40 by
            // 40 view with thickness 2 fills and strokes the rectangle from 2,2 to 38,38.
            Rect fillRect = drawingRect;
            fillRect.Inset((int)checkBox.StrokeThickness, (int)checkBox.StrokeThickness);

            Paint paint = new Paint
            {
                Color = ((BoxView)checkBox).Color.ToAndroid(),
                AntiAlias = true
            };

            canvas.DrawRect(fillRect, paint);

            paint.Color = checkBox.StrokeColor.ToAndroid();
            paint.StrokeWidth = (float)checkBox.StrokeThickness;
            paint.SetStyle(Paint.Style.Stroke);

            canvas.DrawRect(drawingRect, paint);
        }
    }
}
