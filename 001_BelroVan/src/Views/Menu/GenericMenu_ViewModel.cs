/*
 * Base view model for menu pages that holds a title, a loading flag and a bindable list of menu
 * entries, and raises PropertyChanged whenever one of them is set. Subclasses get the navigation
 * state passed to the constructor and override RefreshData to fill the list.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Windows.Input;

namespace BelroVan.Views.Menu
{
    public class GenericMenu_ViewModel : INotifyPropertyChanged
    {
        #region Protected Members
        protected NavigationState NavigationState;
        protected bool CommandHandlerIsRunning = false;
        #endregion

        #region Observables
        private bool isLoadingData = false;
        public event PropertyChangedEventHandler PropertyChanged;
        public bool IsLoadingData
        {
            get { return isLoadingData; }
            // Raises the event on every assignment, even when the value is unchanged.
            set { isLoadingData = value; OnPropertyChanged("IsLoadingData"); }
        }

        private String menuTitle;
        public String MenuTitle
        {
            get { return menuTitle; }
            set { menuTitle = value; OnPropertyChanged("MenuTitle"); }
        }

        private ObservableCollection<MenuItemObject> menuItems;

        public ObservableCollection<MenuItemObject> MenuItems
        {
            get { return menuItems; }
            set { menuItems = value; OnPropertyChanged("MenuItems"); }
        }

        public void OnPropertyChanged(string name)
        {
            // The null-conditional call means raising with no subscribers does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        public GenericMenu_ViewModel(NavigationState _navigationState)
        {
            IsLoadingData = false;
            this.NavigationState = _navigationState;
            // Starts with an empty list rather than null, so bindings and subclasses can add items
            // at once.
            MenuItems = new ObservableCollection<MenuItemObject>();
        }

        #region Refresh
        /// <summary>
        /// Empty by default, so subclasses override it to load their menu entries.
        /// </summary>
        public virtual void RefreshData()
        {
        }
        #endregion
    }

    #region Data Structures
    public class MenuItemObject
    {
        public String item { get; set; }

        public ICommand command { get; set; }

        public Color bgColor { get; set; }
    }
    #endregion
}
