/*
 * Draws CRGradientButton controls with a two-color gradient background and a press effect.
 * OnElementChanged builds the gradient from the element's start color, end color, orientation and
 * corner radius. It also hooks the native touch event and turns off all caps. ButtonTouched dims
 * that same gradient while a finger is down and restores it on release.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using BelroVan.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Animation;

[assembly: ExportRenderer(typeof(CRGradientButton), typeof(CropPro_Android.Renderers.CRGradientButtonRenderer))]

namespace CropPro_Android.Renderers
{
    class CRGradientButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        GradientDrawable _gradient;
        public CRGradientButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null || Element == null)
            {
                Control.Touch -= ButtonTouched;
            }

            if (Control != null)
            {
                try
                {
                    Control.Touch += ButtonTouched;
                    // An empty StateListAnimator removes the default state-driven animations, such
                    // as the elevation change on press.
                    Control.StateListAnimator = new StateListAnimator();
                    Control.SetBackground(DrawGradient(e));

                }
                catch (Exception ex)
                {


                }
               
            }

            Control.SetAllCaps(false);
        }

        void ButtonTouched(object sender, Android.Views.View.TouchEventArgs e)
        {
            // Left unhandled so the button's own click handling still receives the touch.
            e.Handled = false;
            if (e.Event.Action == Android.Views.MotionEventActions.Down)
            {
                // Alpha runs from 0 to 255, so 200 shows the gradient at about 78 percent opacity
                // while the button is pressed.
                _gradient.Alpha = 200;
                Control.SetBackground(_gradient);
            }
            else if (e.Event.Action == Android.Views.MotionEventActions.Up)
            {
                _gradient.Alpha = 255;
                Control.SetBackground(_gradient);
            }
        }

        GradientDrawable DrawGradient(ElementChangedEventArgs<Button> e)
        {
            var btn = (e.NewElement as CRGradientButton);
            var orientation = btn.GradientOrientation == CRGradientButton.GradientOrientationStates.Horizontal ? GradientDrawable.Orientation.LeftRight : GradientDrawable.Orientation.TopBottom;
            _gradient = new GradientDrawable(
                orientation,
                new int[] { btn.StartColor.ToAndroid().ToArgb(), btn.EndColor.ToAndroid().ToArgb() });
            // CornerRadius is scaled by 10 into pixels, so a radius of 2 gives 20.
            _gradient.SetCornerRadius((float)(btn.CornerRadius * 10));
            _gradient.SetStroke(0, btn.StartColor.ToAndroid());

            return _gradient;
        }
    }
}
