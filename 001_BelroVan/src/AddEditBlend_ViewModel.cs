/*
 * Backs the screen that adds or edits a fertilizer blend of six product slots. A null blend passed
 * to the constructor means a new blend for the current farm, and a non-null one means edit mode.
 * RefreshData fills six ProductData rows and keeps a clone of the starting blend. Picker commands
 * write the user's choices into those rows and into the period and unit properties. Accept and
 * Home first call SetUserValues to copy that state onto blendDB, then compare it with the clone to
 * decide whether to save or to warn before leaving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;

using Xamarin.Forms;

using BelroVan.ResX;

using RenraTec.Models;


namespace BelroVan
{
    #region AddEditBlend_ViewModel

    /// <summary>
    /// AddEditBlend screen's view model.
    /// </summary>
    public class AddEditBlend_ViewModel : ViewModel_Base
    {
        #region defined variables

        //Context:
        UserDatabase _UserDatabase;
        /// <summary>
        /// Data context handed to every Blend wrapper built here, so percentages are read and
        /// written through it.
        /// </summary>
        CRDataContext _dataContext;
        /// <summary>
        /// Farm from the navigation state; only its farmID is used, stamped onto a newly created
        /// blend.
        /// </summary>
        FarmDB _FarmDB;
        BlendDB _blendDB;

        #endregion

        #region public variables

        /// <summary>
        /// Contains the blend shown in this View
        /// </summary>
        public BlendDB blendDB
        {
            get
            {
                return _blendDB;
            }
            set
            {
                _blendDB = value;
                OnPropertyChanged("blendDB");
            }
        }

        #endregion



        //variables

        IBlend blend;
        /// <summary>
        /// Snapshot taken in RefreshData before any user edit; Accept and Home compare blendDB
        /// against it to detect changes.
        /// </summary>
        BlendDB originalBlendDB;

        /// <summary>
        /// True only when the constructor received an existing blend; ScreenTitle reads it.
        /// </summary>
        bool isEditing;
        public bool IsEditing
        {
            get { return isEditing; }
            set
            {
                isEditing = value;
                OnPropertyChanged("IsEditing");
            }
        }

        /// <summary>
        /// Filled from blendDB in edit mode or from the Fall/Spring picker; it reaches blendDB only
        /// through SetUserValues.
        /// </summary>
        string applicationPeriod;
        public string ApplicationPeriod
        {
            get { return applicationPeriod; }
            set
            {
                applicationPeriod = value;
                OnPropertyChanged("ApplicationPeriod");
            }
        }

        /// <summary>
        /// Holds the unit text chosen in the picker (the Value, not the unit ID), later written to
        /// blendDB.defaultUnits.
        /// </summary>
        string blendUnits;
        public string BlendUnits
        {
            get
            {
                return blendUnits;
            }
            set
            {
                blendUnits = value;
                OnPropertyChanged("BlendUnits");
            }
        }

        /// <summary>
        /// Derived from IsEditing, e.g. a null constructor argument gives "Add Blend".
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                if (!IsEditing)
                    return "Add Blend";
                return "Edit Blend";
            }
        }

        /// <summary>
        /// After RefreshData it holds six rows, and index 0 to 5 map to blend slots 1 to 6.
        /// SetUserValues indexes all six directly.
        /// </summary>
        ObservableCollection<ProductData> _productcells;
        public ObservableCollection<ProductData> ProductCells
        {
            get { return _productcells; }
            set
            {
                _productcells = value;
                OnPropertyChanged("ProductCells");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.AddEditBlend_ViewModel"/> class.
        /// </summary>
        /// <param name="navigationState">Context for the view</param>
        /// <param name="_args">argument to display the data.</param>
        public AddEditBlend_ViewModel(NavigationState navigationState, BlendDB _args) : base(navigationState)
        {
            // A null argument selects the new-blend branch of RefreshData.
            blendDB = _args;

            _UserDatabase = navigationState.userDatabase;
            _FarmDB = navigationState.theFarm;
            _dataContext = navigationState.DataContext;

            // The collection must exist before RefreshData adds rows to it.
            ProductCells = new ObservableCollection<ProductData>();
            RefreshData();

        }


        #region Properties

        /// <summary>
        /// Refreshes the data shown on the Screen
        /// </summary>
        public override void RefreshData()
        {
            if (blendDB != null)
            {
                //save for change later
                originalBlendDB = BlendDB_Manager.Clone(blendDB);

                // The clone above is taken before anything on the screen changes, so later
                // comparisons see only user edits.
                IsEditing = true;
                // The list is fetched once and searched six times. A slot whose ID matches no
                // fertilizer yields null, and its row shows no product.
                var fList = FertilizerDB_Manager.getFertilizerList();
                FertilizerDB fert1 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID1).FirstOrDefault();
                FertilizerDB fert2 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID2).FirstOrDefault();
                FertilizerDB fert3 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID3).FirstOrDefault();
                FertilizerDB fert4 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID4).FirstOrDefault();
                FertilizerDB fert5 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID5).FirstOrDefault();
                FertilizerDB fert6 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID6).FirstOrDefault();

                // Percentages shown in the rows come from the Blend wrapper, not from blendDB's
                // raw fertilizerPct fields.
                blend = new Blend(_dataContext, blendDB);

                // The row order fixes the slot mapping that SetUserValues relies on.
                ProductCells.Add(new ProductData("Product 1", fert1, blend.FertilizerPct1));
                ProductCells.Add(new ProductData("Product 2", fert2, blend.FertilizerPct2));
                ProductCells.Add(new ProductData("Product 3", fert3, blend.FertilizerPct3));
                ProductCells.Add(new ProductData("Product 4", fert4, blend.FertilizerPct4));
                ProductCells.Add(new ProductData("Product 5", fert5, blend.FertilizerPct5));
                ProductCells.Add(new ProductData("Product 6", fert6, blend.FertilizerPct6));

                ApplicationPeriod = blendDB.applicationPeriod;
                BlendUnits = blendDB.defaultUnits;
            }
            else
            {
                // A new blend is tied to the current farm before cloning, so the farm ID alone
                // never counts as a change.
                blendDB = new BlendDB();
                blendDB.farmID = _FarmDB.farmID;
                originalBlendDB = BlendDB_Manager.Clone(blendDB);

                blend = new Blend(_dataContext, blendDB);

                IsEditing = false;

                // New blends start with six empty rows at zero percent, keeping the six-row layout
                // of edit mode.
                ProductCells.Add(new ProductData("Product 1", null, 0));
                ProductCells.Add(new ProductData("Product 2", null, 0));
                ProductCells.Add(new ProductData("Product 3", null, 0));
                ProductCells.Add(new ProductData("Product 4", null, 0));
                ProductCells.Add(new ProductData("Product 5", null, 0));
                ProductCells.Add(new ProductData("Product 6", null, 0));
            }
        }

        /// <summary>
        /// Copies screen state onto blendDB and must run before any comparison or save. Fertilizer
        /// IDs go straight onto blendDB. Units, period and percentages are set on the wrapper, then
        /// read back, percentages via the concrete Blend's unscaled properties.
        /// </summary>
        void SetUserValues()
        {


            // Units, period and percentages are scaled through the Blend wrapper and copied back
            // onto blendDB, while fertilizer IDs go straight onto blendDB.
            blend.DefaultUnits = BlendUnits;
            blend.ApplicationPeriod = ApplicationPeriod;

            // A row with no fertilizer is stored as the Guid.Empty string rather than null.
            blendDB.fertilizerID1 = ProductCells[0].Fertilizer == null ? Guid.Empty.ToString() : ProductCells[0].Fertilizer.fertilizerID;
            blend.FertilizerPct1 = ProductCells[0].Percent;
            blendDB.fertilizerID2 = ProductCells[1].Fertilizer == null ? Guid.Empty.ToString() : ProductCells[1].Fertilizer.fertilizerID;
            blend.FertilizerPct2 = ProductCells[1].Percent;
            blendDB.fertilizerID3 = ProductCells[2].Fertilizer == null ? Guid.Empty.ToString() : ProductCells[2].Fertilizer.fertilizerID;
            blend.FertilizerPct3 = ProductCells[2].Percent;
            blendDB.fertilizerID4 = ProductCells[3].Fertilizer == null ? Guid.Empty.ToString() : ProductCells[3].Fertilizer.fertilizerID;
            blend.FertilizerPct4 = ProductCells[3].Percent;
            blendDB.fertilizerID5 = ProductCells[4].Fertilizer == null ? Guid.Empty.ToString() : ProductCells[4].Fertilizer.fertilizerID;
            blend.FertilizerPct5 = ProductCells[4].Percent;
            blendDB.fertilizerID6 = ProductCells[5].Fertilizer == null ? Guid.Empty.ToString() : ProductCells[5].Fertilizer.fertilizerID;
            blend.FertilizerPct6 = ProductCells[5].Percent;
            blendDB.defaultUnits = blend.DefaultUnits;
            blendDB.applicationPeriod = blend.ApplicationPeriod;
            // The cast holds because RefreshData builds blend as a Blend in both branches.
            blendDB.fertilizerPct1 = ((Blend)blend).FertilizerPct1Unscaled;
            blendDB.fertilizerPct2 = ((Blend)blend).FertilizerPct2Unscaled;
            blendDB.fertilizerPct3 = ((Blend)blend).FertilizerPct3Unscaled;
            blendDB.fertilizerPct4 = ((Blend)blend).FertilizerPct4Unscaled;
            blendDB.fertilizerPct5 = ((Blend)blend).FertilizerPct5Unscaled;
            blendDB.fertilizerPct6 = ((Blend)blend).FertilizerPct6Unscaled;




        }
        #endregion

        #region Commands

        /// <summary>
        /// Each read of the property returns a new Command. Unit IDs feed the picker keys, but only
        /// the display text is kept.
        /// </summary>
        public ICommand SelectUnitButtonPressed
        {
            get
            {
                return new Command(
                   () =>
                   {
                       List<FertilizerRateUnitDB> FRUnits = FertilizerRateUnitLogic.getList();

                       List<KeyValuePair<string, string>> keyvalues = new List<KeyValuePair<string, string>>();
                       foreach (FertilizerRateUnitDB fru in FRUnits)
                       {
                           keyvalues.Add(new KeyValuePair<string, string>(fru.fertilizerRateUnitID, fru.unit));
                       }

                       navigationState.navigationCoordinator.DisplayPickerScreen(keyvalues, "Select", false, (Key, Value) =>
                       {
                           BlendUnits = Value;
                       });
                   }
                );
            }
        }

        /// <summary>
        /// Offers two fixed periods, with each key equal to its label.
        /// </summary>
        public ICommand SelectApplicationPeriodButtonPressed
        {
            get
            {
                return new Command(
                   () =>
                   {
                       List<KeyValuePair<string, string>> keyvalues = new List<KeyValuePair<string, string>>();
                       String[] list = { "Fall", "Spring" };
                       foreach (String fAT in list)
                       {
                           keyvalues.Add(new KeyValuePair<string, string>(fAT, fAT));
                       }


                       navigationState.navigationCoordinator.DisplayPickerScreen(keyvalues, "Select ", true, (Key, Value) =>
                       {
                           ApplicationPeriod = Value;
                       }
                    );
                   }
                );
            }
        }

        /// <summary>
        /// The tag must be the row's ProductData; any other tag does nothing. Clearing empties both
        /// the product and the percent of that row.
        /// </summary>
        public ICommand ClearProductPercent
        {
            get
            {
                return new Command<object>(
                    (object tag) =>
                    {
                        ProductData prod = tag as ProductData;
                        if (prod != null)
                        {
                            prod.Fertilizer = null;
                            prod.Percent = 0;
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Fertilizers are fetched at press time. The picker callback looks up the chosen key in
        /// that same list, so an unknown key leaves the row unchanged. Only the product changes;
        /// the row's percent is kept.
        /// </summary>
        public ICommand SelectProduct
        {
            get
            {
                return new Command<object>(
                    (object tag) =>
                    {
                        ProductData data = tag as ProductData;
                        if (data != null)
                        {
                            List<FertilizerDB> fertilizers = FertilizerDB_Manager.getFertilizerList();

                            List<KeyValuePair<string, string>> productIdAndName = new List<KeyValuePair<string, string>>();
                            foreach (FertilizerDB fert in fertilizers)
                            {
                                productIdAndName.Add(new KeyValuePair<string, string>(fert.fertilizerID, fert.fertilizerName));
                            }



                            navigationState.navigationCoordinator.DisplayPickerScreen(productIdAndName, "Select Fertilizer", true, (Key, Value) =>
                            {
                                FertilizerDB fert = fertilizers.Where(i => i.fertilizerID == Key).FirstOrDefault();
                                if (fert != null)
                                {

                                    data.Fertilizer = fert;

                                }
                            });

                        }
                    }
                );
            }
        }

        /// <summary>
        /// Deletes by setting the obsolete flag and saving, not by removing the record.
        /// SetUserValues is not called, so blendDB is saved as it currently stands.
        /// </summary>
        public ICommand DeleteButtonPressed
        {
            get
            {
                return new Command(
                    async () =>
                    {

                        //just double check we want this
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove blend: " + blendDB.description, "Don't Remove it", "Remove it", null, async () =>
                        {
                            // This runs inside the action handed to the warning message, after the
                            // two button labels.
                            blendDB.obsolete = true;
                            BlendDB_Manager.Save(blendDB);

                            await navigationState.navigationCoordinator.RemoveXPagesAndPop(1);

                        });
                    }
                );
            }
        }

        /// <summary>
        /// Nothing is copied onto blendDB and nothing is saved, so edits held in the rows and
        /// properties are dropped.
        /// </summary>
        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(
                    () =>
                    {
                        navigationState.navigationCoordinator.Back();

                    }
                );
            }
        }

        /// <summary>
        /// Saves only when blendDB differs from the snapshot. If the comparison reports them equal,
        /// the screen just goes back without writing.
        /// </summary>
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(
                    () =>
                    {
                        SetUserValues();

                        if (!BlendDB_Manager.DataIsTheSameAs(blendDB, originalBlendDB))
                            BlendDB_Manager.Save(blendDB);

                        navigationState.navigationCoordinator.Back();

                    }
                );
            }
        }


        /// <summary>
        /// SetUserValues runs first so the comparison sees pending edits. When they differ, going
        /// Home happens only through the warning's action, and nothing is saved either way.
        /// </summary>
        public override ICommand HomeButtonClicked
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        SetUserValues();

                        if (!BlendDB_Manager.DataIsTheSameAs(blendDB, originalBlendDB))
                        {
                            await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go Home without saving?", "Don't Go Home", "Go Home", null, async () =>
                            {
                                await navigationState.navigationCoordinator.Home();
                            });
                        }
                        else
                        {
                            await navigationState.navigationCoordinator.Home();
                        }
                    }
                );
            }
        }



        #endregion


    }


    /// <summary>
    /// One product row of a blend, holding a slot label, the chosen fertilizer (null when empty)
    /// and its percent. Bindings update through PropertyChanged.
    /// </summary>
    public class ProductData : INotifyPropertyChanged
    {
        /// <summary>
        /// Slot label such as "Product 1"; it raises no change notification.
        /// </summary>
        public string Indicator { get; set; }

        private FertilizerDB fertilizer;
        public FertilizerDB Fertilizer
        {
            get
            {
                return fertilizer;
            }
            set
            {
                fertilizer = value;
                OnPropertyChanged("Fertilizer");
            }
        }

        private double percent;
        public double Percent
        {
            get
            {
                return percent;
            }
            set
            {
                percent = value;
                OnPropertyChanged("Percent");
            }
        }


        /// <summary>
        /// Setting both values through the properties raises PropertyChanged, though no handler can
        /// be attached yet.
        /// </summary>
        public ProductData(string ind, FertilizerDB db, double pct)
        {
            Indicator = ind;
            Fertilizer = db;
            Percent = pct;
        }



        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }


    }

    #endregion
}
