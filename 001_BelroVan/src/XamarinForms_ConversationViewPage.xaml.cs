/*
 * Code-behind for a compiled-XAML page that adds no logic beyond loading its markup.
 */
using Xamarin.CommunityToolkit.Behaviors;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;


namespace BelroVan
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class XamarinForms_ConversationViewPage : ContentPage
	{
		public XamarinForms_ConversationViewPage()
		{
			// Fields for named XAML elements stay null until this call builds the page.
			InitializeComponent();
		}
	}
}
