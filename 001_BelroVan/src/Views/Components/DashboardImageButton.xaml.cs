/*
 * A tappable dashboard tile that shows an image above or beside a title label, built from the XAML
 * children named title and image. Each display property stores its value through a bindable
 * property whose change callback copies the new value onto the matching child, so bindings and
 * direct assignments both reach the screen. A tap anywhere on the view first raises Clicked and
 * then runs the bound Command with CommandParameter, but only when the command exists and its
 * CanExecute accepts that parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardImageButton : ContentView
    {
        /// <summary>
        /// Defaults to an empty string in TwoWay mode; the change callback, not the getter, is what
        /// pushes text into the title label.
        /// </summary>
        public static readonly BindableProperty TitleTextProperty =
            BindableProperty.Create (nameof (TitleText), typeof (string), typeof (DashboardImageButton), "", BindingMode.TwoWay, propertyChanged: TitleTextPropertyChanged);

        /// <summary>
        /// Defaults to white; each change is copied to the title label's TextColor.
        /// </summary>
        public static readonly BindableProperty TitleTextColorProperty =
            BindableProperty.Create (nameof (TitleTextColor), typeof (Color), typeof (DashboardImageButton), Color.FromHex("#FFFFFF"), BindingMode.TwoWay, propertyChanged: TitleTextColorPropertyChanged);

        public static readonly BindableProperty ImageSourceProperty =
    BindableProperty.Create (nameof (ImageSource), typeof (ImageSource), typeof (DashboardImageButton), null, BindingMode.TwoWay, propertyChanged: ImageSourcePropertyChanged);

        /// <summary>
        /// Command and CommandParameter have no change callbacks because they are only read at tap
        /// time, so a rebinding takes effect on the next tap.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create (nameof (Command), typeof (ICommand), typeof (DashboardImageButton));
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create (nameof (CommandParameter), typeof (object), typeof (DashboardImageButton));

        public DashboardImageButton ()
        {
            InitializeComponent ();

            // The recognizer is attached to the view itself. Clicked fires on every tap, even when
            // the command is missing or CanExecute returns false.
            GestureRecognizers.Add (new TapGestureRecognizer {
                Command = new Command (() => {
                    // Invoke Clicked event for the control
                    Clicked?.Invoke (this, EventArgs.Empty);

                    // If there is a command defined then execute it
                    if (Command != null) {
                        if (Command.CanExecute (CommandParameter)) {
                            Command.Execute (CommandParameter);
                        }
                    }
                }),
            });
        }

        public string TitleText {
            // Reads back the stored value and converts it with ToString.
            get => GetValue (TitleTextProperty).ToString ();
            set => SetValue (TitleTextProperty, value);
        }

        private static void TitleTextPropertyChanged (BindableObject bindable, object oldValue, object newValue)
        {
            var b = (DashboardImageButton)bindable;
            // The sender is always this control type, so the cast finds the instance whose label
            // must change.
            b.title.Text = newValue.ToString ();
        }


        public Color TitleTextColor {
            get => (Color) GetValue (TitleTextColorProperty);
            set => SetValue (TitleTextColorProperty, value);
        }

        private static void TitleTextColorPropertyChanged (BindableObject bindable, object oldValue, object newValue)
        {
            var b = (DashboardImageButton) bindable;
            b.title.TextColor = (Color) newValue;
        }

        public ImageSource ImageSource {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        private static void ImageSourcePropertyChanged (BindableObject bindable, object oldValue, object newValue)
        {
            var b = (DashboardImageButton)bindable;
            // A null source clears the image.
            b.image.Source = (ImageSource)newValue;
        }


        public event EventHandler Clicked;

        public ICommand Command {
            get => (ICommand)GetValue (CommandProperty);
            set => SetValue (CommandProperty, value);
        }
        public object CommandParameter {
            get => GetValue (CommandParameterProperty);
            set => SetValue (CommandParameterProperty, value);
        }

    }
}
