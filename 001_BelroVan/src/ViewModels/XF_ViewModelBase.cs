using System;
using System.ComponentModel;
using RenraTec.Models;
using Xamarin.Forms;

namespace BelroVan.ViewModels
{
    //This class will serve as our overall page layout and manipulation of data on that page
    public class GenericXFBase_Args
    {
        public String pageTitle { get; set; }
        public ContentPage content { get; set; }        
        public XF_ViewModelBase viewModel { get; set; }
    }

    public abstract class XF_ViewModelBase : INotifyPropertyChanged
    {
        protected NavigationState navigationState;
        protected ICRDataContext dataContext;

        //Xamarin.Forms base class. Property Interface for Page to implement and react to
        public XF_ViewModelBase(NavigationState _navigationState)
        {
            navigationState = _navigationState;
            // The context is read once here, so a later change to the navigation state's context
            // is not seen by this view model.
            dataContext = _navigationState.DataContext;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            // Copying the handler through ?. means a page with no subscribers raises nothing and
            // throws nothing.
            PropertyChanged?.Invoke(this, new
            PropertyChangedEventArgs(name));
        }

        //wrapper around navigation to allow some cleanup if needed
        public virtual void BackButtonPressed() {
        }
        public virtual void HomeButtonPressed()
        {
        }
        public virtual void RefreshData() {
        }
    }
}
