/*
 * Lists the current farm's blends and routes taps to other screens. RefreshData rebuilds the
 * inherited cell list from BlendDB_Manager, one two-line cell per blend, tagged with its blendID.
 * Tapping a cell maps that tag back to the blend, held in the _Blends list, and opens the
 * view-only screen. The left toolbar button opens the add/edit screen with null, which puts it in
 * add mode. Both commands use the inherited CommandHandlerIsRunning flag to ignore presses while a
 * navigation is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using BelroVan.ResX;

namespace BelroVan
{
    #region BlendList_ViewModel

    /// <summary>
    /// BlendList screen's view model.
    /// </summary>
    public class BlendList_ViewModel : ViewModel_Base
    {
        #region defined variables

        //Context:
        FarmDB _FarmDB;



        #endregion

        #region public variables

        public string ScreenTitle
        {
            get
            {
                return "Blends";
            }
        }


        #endregion

        #region private variables

        /// <summary>
        /// Blends from the last refresh, kept so a cell's tag can be resolved back to the full
        /// record.
        /// </summary>
        List<BlendDB> _Blends = new List<BlendDB>();



        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.BlendList_ViewModel"/> class.
        /// </summary>
        /// <param name="navigationState">Context for the view</param>
        public BlendList_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            // The left toolbar button is set up as the add button here.
            LeftButtonText = BelroVan.ResX.AppResources.ButtonText_AddBlend;
            LeftButtonVisible = true;

            _FarmDB = navigationState.theFarm;
        }



        #region Properties

        /// <summary>
        /// Refreshes the data shown on the Screen
        /// </summary>
        public override void RefreshData()
        {
            //clear existing
            _cells.Clear();
            // Each refresh replaces the list entirely; the cells were cleared above so none are
            // duplicated.
            _Blends = BlendDB_Manager.getBlendsByFarm(_FarmDB.farmID);
            foreach (BlendDB Blend in _Blends)
            {
                CRCell_LabelAndValueTwoLine b = new CRCell_LabelAndValueTwoLine();
                b.label = Blend.description;
                b.value = Blend.applicationPeriod;
                // The tag carries the blendID, which BlendCellPressed casts back to string.
                b.Tag = Blend.blendID;
                b.ShowSeparator = true;
                b.ShowAccessory = true;
                _cells.Add(b);
            }
        }
        #endregion

        #region Commands

        public System.Windows.Input.ICommand BlendCellPressed
        {
            get
            {
                return new Command<object>(
                    async (object tag) =>
                    {
                        // A tap while a previous handler is still awaiting navigation is dropped.
                        if (CommandHandlerIsRunning)
                            return;
                        CommandHandlerIsRunning = true;

                        if (tag != null)
                        {
                            // A tag from the cells above is always a string blendID. If no blend
                            // from the last refresh matches, nothing opens.
                            string BlendID = (string)tag;
                            BlendDB blend = _Blends.Where(t => t.blendID == BlendID).FirstOrDefault();
                            if (blend != null)
                                await navigationState.navigationCoordinator.DisplayBlendViewOnlyScreen(blend);


                        }

                        CommandHandlerIsRunning = false;
                    }
                );
            }
        }


        public System.Windows.Input.ICommand AddBlendButtonPressed
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        if (CommandHandlerIsRunning)
                            return;
                        CommandHandlerIsRunning = true;
                        // Passing null makes the add/edit view model create a new blend.
                        await navigationState.navigationCoordinator.DisplayAddEditBlendScreen(null);

                        CommandHandlerIsRunning = false;
                    }

                );
            }
        }

        #endregion
    }
    #endregion
}
