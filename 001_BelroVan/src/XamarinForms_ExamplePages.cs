/*
 * Builds four Xamarin.Forms test pages entirely in code, each with a fixed title and iOS safe-area
 * layout. The first stacks plain labels on green. The second adds a satellite Google map and a
 * button that pushes a right-side layers page, wrapped in its own NavigationPage, onto this page's
 * navigation stack. The menu page shows two label items on blue. The detail page places labels
 * above a satellite map. No page keeps state beyond its own controls, and none depends on another
 * being created first.
 */
using CyvaVan.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;



using FormsMaps = Xamarin.Forms.GoogleMaps;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace BelroVan

{
    public class XamarinForms_TestPage1 : ContentPage
    {


        public XamarinForms_TestPage1()
        {

            Title = "Test Page 1";
            // Keeps content clear of the iOS status bar and notch; this platform-specific setting
            // has no effect on other platforms.
            this.On<iOS>().SetUseSafeArea(true);

            var stack = new StackLayout();
            stack.Children.Add(new Label() { Text = "Testing out Xamarin Forms ", TextColor = Color.Black });
            stack.Children.Add(new Label() { Text = "Line 2 ", TextColor = Color.Black });
            stack.Children.Add(new Label() { Text = "Line 3 ", TextColor = Color.Black });
            stack.Children.Add(new Label() { Text = "Line 4 ", TextColor = Color.Black });
            stack.BackgroundColor = Color.Green;

            Content = stack;


        }
    }


    public class XamarinForms_TestPage_GoogleMaps : ContentPage
    {
        Xamarin.Forms.GoogleMaps.Map googleMap;

        public XamarinForms_TestPage_GoogleMaps()
        {

            Title = "Test Page 1";
            this.On<iOS>().SetUseSafeArea(true);

            // The alias FormsMaps and the full namespace name the same Xamarin.Forms.GoogleMaps
            // types.
            googleMap = new Xamarin.Forms.GoogleMaps.Map { MapType = FormsMaps.MapType.Satellite };

            var stack = new StackLayout();
            // The Command property is read once here, so the button keeps that one Command
            // instance.
            stack.Children.Add(new Button() { Text = "RightSideMasterDetail", Command = LaunchRightSideMasterDetailPage });
            stack.Children.Add(new Label() { Text = "Testing out Xamarin Forms Google Maps ", TextColor = Color.Black });
            stack.Children.Add(new Label() { Text = "Line 2 ", TextColor = Color.Black });
            // In a StackLayout the map goes below the button and labels.
            stack.Children.Add(googleMap);
            stack.BackgroundColor = Color.Green;

            Content = stack;


        }

        /// <summary>
        /// Each read builds a new Command. Running it calls Navigation.PushAsync, which needs this
        /// page to sit on a navigation stack.
        /// </summary>
        public Xamarin.Forms.Command LaunchRightSideMasterDetailPage
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    // The pushed page is wrapped in a new NavigationPage, so it gets its own
                    // navigation bar and stack.
                    Navigation.PushAsync(new NavigationPage(new CyvaVan.Pages.XamarinForms_GoogleMaps_RightSide_LayersPage()));


                });
            }
        }




    }




    /// <summary>
    /// Menu pane for the map test: two label entries on a blue background.
    /// </summary>
    public class XamarinForms_TestPage_GoogleMaps_Menu : ContentPage
    {
        Xamarin.Forms.GoogleMaps.Map googleMap;

        public XamarinForms_TestPage_GoogleMaps_Menu()
        {

            Title = "Test Page 1";
            this.On<iOS>().SetUseSafeArea(true);

            googleMap = new Xamarin.Forms.GoogleMaps.Map { MapType = FormsMaps.MapType.Satellite };

            var stack = new StackLayout();
            stack.Children.Add(new Label() { Text = "MenuItem1", TextColor = Color.Black });
            stack.Children.Add(new Label() { Text = "MenuItem2", TextColor = Color.Black });
            stack.BackgroundColor = Color.Blue;

            Content = stack;


        }

    }


    /// <summary>
    /// Detail pane for the map test: four labels followed by a satellite map, on green.
    /// </summary>
    public class XamarinForms_TestPage_GoogleMaps_Detail : ContentPage
    {
        Xamarin.Forms.GoogleMaps.Map googleMap;

        public XamarinForms_TestPage_GoogleMaps_Detail()
        {

            Title = "Test Page 1";
            this.On<iOS>().SetUseSafeArea(true);

            googleMap = new Xamarin.Forms.GoogleMaps.Map { MapType = FormsMaps.MapType.Satellite };

            var stack = new StackLayout();

            stack.Children.Add(new Label() { Text = "Testing out Xamarin Forms Google Maps ", TextColor = Color.Black });
            stack.Children.Add(new Label() { Text = "Line 2 ", TextColor = Color.Black });
            stack.Children.Add(new Label() { Text = "Line 3 ", TextColor = Color.Black });
            stack.Children.Add(new Label() { Text = "Line 4 ", TextColor = Color.Black });
            // Added last, so the map takes the space left below the labels.
            stack.Children.Add(googleMap);
            stack.BackgroundColor = Color.Green;



            Content = stack;


        }

    }






}
