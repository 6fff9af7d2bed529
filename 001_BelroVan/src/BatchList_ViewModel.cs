/*
 * Shows a list of already created batch work orders and marks the ones the user has tapped.
 * RefreshData takes the list from BatchList_Args and picks a section title from the kind of the
 * first order. It then adds a row for each order still found in the user database. Tapping a row
 * runs JobPressed, which records the order ID in workOrderEditList. Rows whose IDs are recorded
 * are coloured green the next time RefreshData builds them.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelroVan
{
    public class BatchList_ViewModel : ViewModel_Base
    {
        private List<FieldWorkOrderObject> batchWorkOrderList;
        BatchList_Args args;
        public string ScreenTitle { get { return "Batch Jobs List"; } }

        enum JobSelectionModeType { OpenJobs, CompletedJobs };

        /// <summary>
        /// IDs of tapped orders. Duplicates can be added, and only Contains is checked.
        /// </summary>
        List<string> workOrderEditList = new List<string>();

        public BatchList_ViewModel(NavigationState navigationState, BatchList_Args _args) : base(navigationState)
        {
            this.args = _args;
            _ = navigationState.theFarmContact;
        }


        /// <summary>
        /// Needs a non-empty batchList, since the title is read from element 0.
        /// </summary>
        public override void RefreshData()
        {
            batchWorkOrderList = args.batchList;

            bool isOdd = false;

            CRCell_SectionHeader crCell_SectionHeader = new CRCell_SectionHeader();

            // Flags are checked in the order seed, fertilizer, harvest, spray, field work, and the
            // first true one names the section. If none is set, no title is assigned here.
            if (batchWorkOrderList[0].fieldWorkOrder.isSeedWorkOrder)
            {
                crCell_SectionHeader.title = "Finalize Seed Jobs";
            }
            else if (batchWorkOrderList[0].fieldWorkOrder.isFertilizerWorkOrder)
            {
                crCell_SectionHeader.title = "Finalize Fertilize Jobs";
            }
            else if (batchWorkOrderList[0].fieldWorkOrder.isHarvestWorkOrder)
            {
                crCell_SectionHeader.title = "Finalize Harvest Jobs";
            }
            else if (batchWorkOrderList[0].fieldWorkOrder.isSprayWorkOrder)
            {
                crCell_SectionHeader.title = "Finalize Spray Jobs";
            }
            else if (batchWorkOrderList[0].fieldWorkOrder.isFieldWorkWorkOrder)
            {
                crCell_SectionHeader.title = "Finalize Field Work Jobs";
            };

            _cells.Add(crCell_SectionHeader);

            foreach (FieldWorkOrderObject item in batchWorkOrderList)
            {
                // Orders no longer found by ID are skipped. isOdd flips only for added rows, so
                // the stripes stay alternating.
                if (FieldWorkOrderDB_Manager.getFieldWorkOrder(item.fieldWorkOrder.fieldWorkOrderID, Global.navigationState.userDatabase) != null)
                {
                    CRCell_LabelAndTwoValueThreeLine lblRow = new CRCell_LabelAndTwoValueThreeLine();
                    lblRow.ShowAccessory = true;
                    // A tapped order turns green, overriding the stripe colour.
                    if (workOrderEditList.Contains(item.fieldWorkOrder.fieldWorkOrderID))
                    {
                        lblRow.BGColor = CRCell_Color.Green;
                    }
                    else
                    {
                        lblRow.BGColor = isOdd ? CRCell_Color.Gray : CRCell_Color.White;
                    }

                    // The row's text is filled later by the lazy loader from the order ID.
                    lblRow.lazyLoader = new CRCell_LazyLoader_BatchFieldWorkListCell(item.fieldWorkOrder.fieldWorkOrderID);

                    lblRow.WrapValue1 = true;
                    lblRow.WrapValue2 = true;
                    lblRow.ShowSeparator = false;

                    // The Tag carries the order ID back to JobPressed.
                    lblRow.Tag = item.fieldWorkOrder.fieldWorkOrderID;
                    lblRow.onCellPressed += new CRCell_PressedEvent(JobPressed);
                    _cells.Add(lblRow);
                    isOdd = !isOdd;
                }
            }
        }

        /// <summary>
        /// Looks the order up by the tagged ID and records its ID. The cells are not rebuilt here,
        /// so the green colour appears after the next RefreshData.
        /// </summary>
        public void JobPressed(object Tag)
        {
            FieldWorkOrderDB fwo = FieldWorkOrderDB_Manager.getFieldWorkOrder(Tag as string, Global.navigationState.userDatabase);

            workOrderEditList.Add(fwo.fieldWorkOrderID);
        }


        public void DoneButtonPressed(object Tag)
        {
            if (batchWorkOrderList[0].fieldWorkOrder.isSeedWorkOrder)
            {

            }
            else if (batchWorkOrderList[0].fieldWorkOrder.isFertilizerWorkOrder)
            {

            }
            else if (batchWorkOrderList[0].fieldWorkOrder.isHarvestWorkOrder)
            {

            }
            else if (batchWorkOrderList[0].fieldWorkOrder.isSprayWorkOrder)
            {

            }
            else if (batchWorkOrderList[0].fieldWorkOrder.isFieldWorkWorkOrder)
            {

            };
            return;
        }
    }
}
