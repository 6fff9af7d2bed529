/*
 * Lists the current farm's fields in sorted order and reports a tapped field to a callback
 * supplied by the caller. The constructor stores the callback, creates Fields and takes the farm
 * from the navigation state before RefreshData loads the list. OnFieldNamePressed looks the tapped
 * ID up in Fields and awaits the callback with the farm and the field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;

namespace BelroVan
{
    public class FieldList_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB;
        bool _ShowInactiveFields;

      

        private ObservableCollection<FieldDB> _Fields;
        public ObservableCollection<FieldDB> Fields
        {
            get
            {
                return _Fields;
            }
            set
            {
                _Fields = value;
                OnPropertyChanged("Fields");
            }
        }

        private FieldSelectedEvent fieldSelectedCallback;

        public FieldList_ViewModel(NavigationState navigationState, FieldSelectedEvent callback) : base(navigationState)
        {
            fieldSelectedCallback = callback;
            Fields = new ObservableCollection<FieldDB>();
            _FarmDB = navigationState.theFarm;
            RefreshData();
        }

        public override void RefreshData()
        {
            // Fetches the farm's fields from the user database, passing !_ShowInactiveFields as
            // the third argument. It then orders them with FieldDB_Manager.CompareFields before
            // appending each one to Fields.
            List<FieldDB> sortableFields = FarmDB_Manager.Fields(_FarmDB, navigationState.userDatabase, !_ShowInactiveFields);

            sortableFields.Sort(FieldDB_Manager.CompareFields);

            foreach (var s in sortableFields)
            {
                Fields.Add(s);
            }
        }

      
        public ICommand OnFieldNamePressed
        {
            get
            {
                // The tag is a field ID; the matching FieldDB in Fields is passed with the farm to
                // the callback, and the busy flag is cleared after the callback's task completes.
                return new Command<object>(async (tag) =>
                {
                    if (CommandHandlerIsRunning == true)
                        return;

                    CommandHandlerIsRunning = true;

                    if (tag != null)
                    {
                        string fieldID = (string)tag;
                        FieldDB fieldDB = Fields.First(t => t.fieldID == fieldID);

                        if (fieldDB != null)
                        {
                            if(fieldSelectedCallback != null) {
                                await fieldSelectedCallback?.Invoke(_FarmDB, fieldDB);
                            }
                            CommandHandlerIsRunning = false;
                        }
                    }
                });
            }
        }

       
    }
}
