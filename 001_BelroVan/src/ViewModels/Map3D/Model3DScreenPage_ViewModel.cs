/*
 * Keeps an ordered list of map layers for a 3D screen, lets the user reorder them by drag and
 * drop, and passes layer changes to subscribed observers. A drag records the dragged layer; a drop
 * moves it within a private order list, copies that order into the bound LayerList and notifies
 * every observer. Visibility toggles also notify observers, but are ignored while a drop is
 * reloading the list. Observers register through Subscribe and leave by disposing the returned
 * handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BelroVan.ViewModels.Map3D
{
    public class Model3DScreenPage_ViewModel : ViewModel_Base, IObservable<GenericMap_File>
    {
        ObservableRangeCollection<GenericMap_File> _layerList = new ObservableRangeCollection<GenericMap_File>();
        public ObservableRangeCollection<GenericMap_File> LayerList { get { return _layerList; }
            set { _layerList = value; OnPropertyChanged("LayerList"); } }
        /// <summary>
        /// _orderList is the working order; LayerList is the bound copy, replaced as a whole from
        /// it after each move.
        /// </summary>
        ObservableRangeCollection<GenericMap_File> _orderList = new ObservableRangeCollection<GenericMap_File>();
        public string elevationGridPath;
        public int fieldUtmZone;
        /// <summary>
        /// Each observer here receives the layer passed to OnNext, both after a reorder and on a
        /// visibility toggle.
        /// </summary>
        List<IObserver<GenericMap_File>> _observers = new List<IObserver<GenericMap_File>>();
        bool _showLayerGrid;
        public bool ShowLayerGrid
        {
            get { return _showLayerGrid; }
            set { _showLayerGrid = value; OnPropertyChanged("ShowLayerGrid"); }
        }

        #region Commands

        public ICommand ItemDragged { get; set; }
        public ICommand ItemDropped { get; set; }

        #endregion

        public Model3DScreenPage_ViewModel(NavigationState navigationState, string _elevationGridPath,
            List<GenericMap_File> layers, int _fieldUtmZone) :base(navigationState)
        {
            elevationGridPath = _elevationGridPath;
            fieldUtmZone = _fieldUtmZone;

            foreach (var map_File in layers)
            {
                _orderList.Add(map_File);
            }
            // Adds every layer in one range operation instead of one change notice per item.
            LayerList.AddRange(_orderList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            
            ItemDragged = new Command<object>( LayerDragging);
            ItemDropped = new Command<object>( LayerDropped);
        }

        /// <summary>
        /// Each read of this property creates a new command; running it flips ShowLayerGrid, which
        /// raises its change notice.
        /// </summary>
        public ICommand ToggleLayerGrid
        {
            get
            {
                var command = new Command(delegate ()
                {
                    ShowLayerGrid = !ShowLayerGrid;
                });

                return command;
            }
        }

        GenericMap_File ItemBeingDragged;

        /// <summary>
        /// Only a GenericMap_File tag replaces the remembered item; any other tag leaves the
        /// previous one in place.
        /// </summary>
        void LayerDragging(object tag)
        {
            var newInfoItem = tag as GenericMap_File;
            if (newInfoItem != null)
            {
                ItemBeingDragged = newInfoItem;
            }

        }

        /// <summary>
        /// Stays true from the start of a drop's reload through its 50 ms wait, so visibility
        /// toggles arriving in that window are dropped.
        /// </summary>
        bool IsReloadingLayers = false;

        /// <summary>
        /// async void, so the command returns at the first await and the rest of the reload runs
        /// later.
        /// </summary>
        async void LayerDropped(object tag)
        {
            var newInfoItem = tag as GenericMap_File;

            if (newInfoItem != null)
            {
                var dropInfoItem = newInfoItem;

                // Nothing happens when the layer is dropped onto itself or when no drag was
                // recorded.
                if (ItemBeingDragged != null && dropInfoItem != null && ItemBeingDragged != dropInfoItem)
                {
                    var itemBeingDraggedindex = _orderList.IndexOf(ItemBeingDragged);
                    var dropInfoItemindex = _orderList.IndexOf(dropInfoItem);
                    // Move takes the old and new index: dragging D (index 3) onto B (index 1)
                    // turns A,B,C,D into A,D,B,C.
                    _orderList.Move(itemBeingDraggedindex, dropInfoItemindex);
                    #region Reload Layers
                    IsReloadingLayers = true;
                    // ReplaceRange refills LayerList from _orderList in one step, so the bound
                    // view shows the new order.
                    LayerList.ReplaceRange(_orderList);

                    await System.Threading.Tasks.Task.Delay(50);
                    foreach (var observer in _observers)
                    {
                        // Observers learn only of the dragged layer, not of the one it was dropped
                        // on.
                        observer.OnNext(ItemBeingDragged);
                    }
                    IsReloadingLayers = false;

                    #endregion
                }
            }
        }

        /// <summary>
        /// Each read creates a new command; its tag must be a GenericMap_File for observers to be
        /// notified.
        /// </summary>
        public ICommand ToggleLayerVisibility
        {
            get
            {
                var command = new Command<object>(delegate (object tag) {
                    if (!IsReloadingLayers)
                    {
                        var info = tag as GenericMap_File;
                        if (info != null)
                        {
                            foreach (var observer in _observers)
                            {
                                observer.OnNext((GenericMap_File)tag);
                            }
                        }
                    }
                });

                return command;
            }
        }



        /// <summary>
        /// The same observer is never listed twice, yet each call returns its own handle, and
        /// disposing any of them removes that observer.
        /// </summary>
        public IDisposable Subscribe(IObserver<GenericMap_File> observer)
        {
            if (!_observers.Contains(observer))
                _observers.Add(observer);
            return new Unsubscriber(_observers, observer);
        }

        /// <summary>
        /// Holds the view model's own observer list, so Dispose removes the observer from the live
        /// list.
        /// </summary>
        private class Unsubscriber : IDisposable
        {
            private List<IObserver<GenericMap_File>> _observers;
            private IObserver<GenericMap_File> _observer;

            public Unsubscriber(List<IObserver<GenericMap_File>> observers, IObserver<GenericMap_File> observer)
            {
                this._observers = observers;
                this._observer = observer;
            }

            public void Dispose()
            {
                // Disposing twice does no harm: the second call finds the observer gone and does
                // nothing.
                if (_observer != null && _observers.Contains(_observer))
                    _observers.Remove(_observer);
            }
        }
    }
}
