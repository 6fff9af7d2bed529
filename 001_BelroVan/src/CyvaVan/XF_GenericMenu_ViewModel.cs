/*
 * Base view model for menu pages. It holds a bindable list of menu item strings, which starts
 * empty, and sends each tap through a command to an action that subclasses override.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using BelroVan;
using BelroVan.ViewModels;
using BelroVan.Views;
using Xamarin.Forms;

namespace CyvaVan
{
    public class XF_GenericMenu_ViewModel : XF_ViewModelBase
    {
        ObservableCollection<string> menuItems;
        public ObservableCollection<string> MenuItems
        {
            get { return menuItems; }
            set { menuItems = value; OnPropertyChanged("MenuItems"); }
        }

        public XF_GenericMenu_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            MenuItems = new ObservableCollection<string>();
        }

		/// <summary>
		/// Each read builds a new command, which passes its parameter unchanged to
		/// ExecuteMenuItemAction. Subclasses handle taps by overriding that method, which does
		/// nothing here.
		/// </summary>
		public ICommand ExecuteMenuItem
        {
            get
            {
                return new Command<object>((menuParam) =>
                {
                    ExecuteMenuItemAction(menuParam);
                });
            }
        }

        public virtual void ExecuteMenuItemAction(object menuParam)
        {

        }
    }
}
