// Stands in for the Xamarin.CommunityToolkit package's XAML schema (the package is not served
// here): the 2020 toolkit namespace maps to the stand-in's behaviours and views.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Behaviors")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
