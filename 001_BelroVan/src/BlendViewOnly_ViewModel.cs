/*
 * Backs a read-only view of one blend. The constructor stores the blend but loads nothing, so the
 * product rows stay empty until RefreshData runs. RefreshData clears the rows, fetches the
 * fertilizer list, and adds a row only for each of the six slots whose fertilizer ID matches a
 * known fertilizer. Percentages for those rows are read through a Blend wrapper built on the
 * shared data context. The Edit command hands the same BlendDB object to the add/edit screen.
 */
using System.Linq;

using System.Collections.ObjectModel;

using System.Windows.Input;
using Xamarin.Forms;

using BelroVan.ResX;

using RenraTec.Models;

namespace BelroVan
{
    #region BlendViewOnly_ViewModel

    /// <summary>
    /// BlendViewOnly screen's view model.
    /// </summary>
    public class BlendViewOnly_ViewModel : ViewModel_Base
    {
        #region defined variables

        //Context:
        CRDataContext _dataContext;
        #endregion

        #region public variables

        /// <summary>
        /// Blend being shown; RefreshData returns without adding rows when it is null.
        /// </summary>
        BlendDB _blendDB;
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

        public string ScreenTitle
        {
            get
            {
                return "View Blend";
            }
        }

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



        #endregion



        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.BlendViewOnly_ViewModel"/> class.
        /// </summary>
        /// <param name="navigationState">Context for the view</param>
        /// <param name="_blendDB">argument to display the data.</param>
        public BlendViewOnly_ViewModel(NavigationState navigationState, BlendDB _blendDB) : base(navigationState)
        {
            // Only stores references here; the rows are built later by RefreshData.
            blendDB = _blendDB;

            ProductCells = new ObservableCollection<ProductData>();
            // The context must be set before RefreshData, because the Blend wrapper is built with
            // it.
            _dataContext = navigationState.DataContext;
        }





        #region Properties

        /// <summary>
        /// Refreshes the data shown on the Screen
        /// </summary>
        public override void RefreshData()
        {
            // Clearing first means repeated refreshes replace the rows instead of adding to them.
            ProductCells.Clear();

            if (blendDB != null)
            {
                var fList = FertilizerDB_Manager.getFertilizerList();
                FertilizerDB fert1 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID1).FirstOrDefault();
                FertilizerDB fert2 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID2).FirstOrDefault();
                FertilizerDB fert3 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID3).FirstOrDefault();
                FertilizerDB fert4 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID4).FirstOrDefault();
                FertilizerDB fert5 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID5).FirstOrDefault();
                FertilizerDB fert6 = fList.Where(f => f.fertilizerID == blendDB.fertilizerID6).FirstOrDefault();

                // Percentages are read through the wrapper, not from blendDB's raw fields.
                IBlend blend = new Blend(_dataContext, blendDB);

                // Empty or unknown slots are skipped, and labels keep their slot number. For
                // example, fertilizers only in slots 1 and 4 give two rows, "Product1" and
                // "Product4".
                if (fert1 != null) ProductCells.Add(new ProductData("Product1", fert1, blend.FertilizerPct1));
                if (fert2 != null) ProductCells.Add(new ProductData("Product2", fert2, blend.FertilizerPct2));
                if (fert3 != null) ProductCells.Add(new ProductData("Product3", fert3, blend.FertilizerPct3));
                if (fert4 != null) ProductCells.Add(new ProductData("Product4", fert4, blend.FertilizerPct4));
                if (fert5 != null) ProductCells.Add(new ProductData("Product5", fert5, blend.FertilizerPct5));
                if (fert6 != null) ProductCells.Add(new ProductData("Product6", fert6, blend.FertilizerPct6));

            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// The same blendDB object is passed on, so the edit screen starts in edit mode with this
        /// blend. The returned navigation task is not awaited.
        /// </summary>
        public ICommand EditButtonPressed
        {
            get
            {
                return new Command(
                        () =>
                        {
                            navigationState.navigationCoordinator.DisplayAddEditBlendScreen(blendDB);
                        }
                );
            }
        }


        #endregion
    }

    #endregion
}
