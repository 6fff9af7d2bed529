namespace BelroVan.ViewModels.FieldOperations {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FieldOperation_SeedRate : Xamarin.Forms.ContentPage {
        
        public FieldOperation_SeedRate() {
            this.InitializeComponent();
        }
        
        protected override bool OnBackButtonPressed() {
            return true;
        }
        
        protected override void OnAppearing() {
            FieldOperation_SeedRate_ViewModel view_model = this.BindingContext as FieldOperation_SeedRate_ViewModel;
            if((view_model != null)) {
                view_model.RefreshData();
            }
        }
    }
}
