/*
 * Applies to every Forms Entry on Android: when the native control is first created, its
 * background is removed, which takes away the default platform styling.
 */
using Android.Content;
using CropPro_Android.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(CustomEntryRenderer))]
namespace CropPro_Android.Renderers
{
	public class CustomEntryRenderer : EntryRenderer
	{
		public CustomEntryRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			if (e.OldElement == null)
			{
				Control.SetBackground(null);
			}
		}
	}
}
