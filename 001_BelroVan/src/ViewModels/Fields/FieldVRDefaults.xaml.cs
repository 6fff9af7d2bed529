/*
 * Xamarin.Forms page built from compiled XAML whose hardware back button is handed to its
 * FieldVRDefaults_ViewModel binding context.
 */
using Xamarin.Forms;

using Xamarin.Forms.Xaml;



namespace BelroVan.ViewModels.Fields

{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class FieldVRDefaults : ContentPage

    {

        public FieldVRDefaults()

        {

            InitializeComponent();

        }



        protected override bool OnBackButtonPressed()

        {

            var viewModel = BindingContext as FieldVRDefaults_ViewModel;

            if (viewModel != null)

            {

                viewModel.BackButtonPressed();

                return true;

            }

            // Both paths return true, so the default back navigation never runs, even when no
            // matching view model is bound.
            return true;

        }

    }

}
