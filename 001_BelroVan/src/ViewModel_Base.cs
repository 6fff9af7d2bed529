/*
 * Common base for screen view models. It holds the navigation state, an observable cell collection
 * that screens bind to, and property change notification. Subclasses fill _cells in RefreshData
 * and raise change events through OnPropertyChanged.
 */
using Xamarin.Forms;
using System.Collections.ObjectModel;
using RenraTec;
using RenraTec.Models;
using System.ComponentModel;

namespace BelroVan
{
    public abstract class ViewModel_Base : CROpenScreen1, INotifyPropertyChanged
    {
        /// <summary>Refreshes all data from the database.</summary>
        public abstract void RefreshData();
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Subclasses add to _cells directly, which raises the collection's own change events.
        /// Replacing the whole collection through Cells raises PropertyChanged instead.
        /// </summary>
        protected ObservableCollection<CRCell> _cells = new ObservableCollection<CRCell>();

        public ObservableCollection<CRCell> Cells
        {
            get => _cells;
            set
            {
                _cells = value;
                OnPropertyChanged("Cells");
            }
        }

        public NavigationState navigationState;
        /// <summary>
        /// Lets a subclass run one-time setup on its first RefreshData and skip it on later calls.
        /// </summary>
        public bool AlreadySetup = false;
        protected ICRDataContext screenDataContext;

        public ViewModel_Base(NavigationState navigationState)
        {
            this.navigationState = navigationState;
        }

        public void ResetData()
        {
            return;
        }
        

        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local so that a subscriber removed between the null check
            // and the call cannot cause a call through null.
            var changed = PropertyChanged;

            if (changed != null)
                changed(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
