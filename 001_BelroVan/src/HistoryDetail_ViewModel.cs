/*
 * Builds the history detail for one crop planting. RefreshData fetches HistoryDetailListObject
 * records by crop planting ID, fills the header properties from the first record, and turns each
 * record into a HistoryDetailData entry in AllDetails. Each entry gets an operation label, a
 * formatted date and a background shade that alternates between records. Depending on the work
 * order type, the extra lines go either into that entry's TextList or into separate
 * CRCell_MultiLineTextView cells appended to _cells, which use the same alternating shade.
 * textViewString renders a weed observation record as one multi-line string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace BelroVan
{
    public class HistoryDetail_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Crop planting ID taken from the constructor's string argument; null makes RefreshData do
        /// nothing.
        /// </summary>
        string _CropPlantingID;

        public string ScreenTitle
        {
            get
            {
                return "History ";
            }
        }

        /// <summary>
        /// Result of the last fetch; element 0 supplies the header values.
        /// </summary>
        public List<HistoryDetailListObject> historyDetailList;
        string fieldName;
        public string FieldName
        {
            get
            {
                return fieldName;
            }
            set
            {
                fieldName = value;
                OnPropertyChanged("FieldName");
            }
        }
        string cropYear;
        public string CropYear
        {
            get
            {
                return this.cropYear;
            }
            set
            {
                this.cropYear = value;
                OnPropertyChanged("CropYear");
            }
        }
        string cropPlantingVarietyString;
        public string CropPlantingVarietyString
        {
            get
            {
                return this.cropPlantingVarietyString;
            }
            set
            {
                this.cropPlantingVarietyString = value;
                OnPropertyChanged("CropPlantingVarietyString");
            }
        }
        ObservableCollection<HistoryDetailData> allDetails;
        /// <summary>
        /// The setter signals a change only when the whole collection is replaced; individual Adds
        /// are reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<HistoryDetailData> AllDetails
        {
            get
            {
                return this.allDetails;
            }
            set
            {
                this.allDetails = value;
                OnPropertyChanged("AllDetails");
            }
        }
        /// <summary>
        /// The string argument is used as the crop planting ID, and the data is loaded right away.
        /// </summary>
        public HistoryDetail_ViewModel(NavigationState navigationState, string _args) : base(navigationState)
        {
            _CropPlantingID = _args;
            // Created before RefreshData so the record loop can Add to it.
            AllDetails = new ObservableCollection<HistoryDetailData>();
            RefreshData();
        }
        
        
        /// <summary>
        /// Does nothing when the ID is null or the fetch returns no records. Otherwise every record
        /// becomes one AllDetails entry, in fetch order.
        /// </summary>
        public override void RefreshData()
        {
            bool useAlternateCellColor = false;
            if (_CropPlantingID != null)
            {
                // The returned list must not be null, since its Count is read straight away.
                historyDetailList = HistoryDetailLogic.fetchingData(_CropPlantingID);
                if (historyDetailList.Count > 0)
                {
                    // Header values come only from the first record; later records do not change
                    // them.
                    FieldName = historyDetailList[0].field.fieldName;
                    // Crop year uses invariant culture, while the acres values below use the
                    // current culture.
                    CropYear = historyDetailList[0].cropPlanting.cropYear.ToString(CultureInfo.InvariantCulture);
                    if (historyDetailList[0].cropPlantingVarietyList != null)
                    {
                        for (int i = 0; i < historyDetailList[0].cropPlantingVarietyList.Count; i++)
                        {
                            CropPlantingVarietyDB varietyDB = historyDetailList[0].cropPlantingVarietyList[i];
                            // Names are joined with no separator onto the current property value,
                            // which starts as null. Varieties Wheat and Oats give "WheatOats", and
                            // each append raises a change notification.
                            CropPlantingVarietyString += varietyDB.cropVarietyName;
                        }
                    }
                    
                    // Flipped once before the loop, so the first record uses the alternate shade
                    // (LightGray and the bottom-reversed gradient), the second the plain one
                    // (White and the top gradient), and so on.
                    useAlternateCellColor = !useAlternateCellColor;
                    foreach (HistoryDetailListObject historyDetailListObject in historyDetailList)
                    {
                        FieldWorkOrderDB workOrder = historyDetailListObject.fieldWorkOrder;
                        string operationType = "";
                        // The operation label is derived from the work order plus the first
                        // field-work item, or from the work order and null when the record has
                        // none.
                        if (historyDetailListObject.fieldOperationFieldWorkList.Count > 0)
                        {
                            operationType = HistoryDetailLogic.getWorkOrderType(workOrder, historyDetailListObject.fieldOperationFieldWorkList[0]);
                        }
                        else
                        {
                            operationType = HistoryDetailLogic.getWorkOrderType(workOrder, null);
                        }
                        HistoryDetailData historyDetailData = new HistoryDetailData();
                        historyDetailData.Operation = operationType;
                        // Formats the start time in invariant culture as abbreviated weekday,
                        // abbreviated month and two-digit day, then a comma and the four-digit
                        // year with no space after the comma.
                        historyDetailData.OperationDate = historyDetailListObject.fieldOperation.startTimeStamp.ToString("ddd MMM dd,yyyy", CultureInfo.InvariantCulture);
                        // Flags are tested in this order and only the first true one is used: weed
                        // observation, seed, fertilizer, spray, harvest, then field work. A record
                        // matching none still gets an entry with just operation and date.
                        if (workOrder.isWeedObservationWorkOrder)
                        {
                            // Weed observation detail goes into the entry's TextList as one
                            // multi-line string from textViewString; nothing is added to _cells.
                            historyDetailData.TextList.Add(textViewString(historyDetailListObject));
                        }
                        else if (workOrder.isSeedWorkOrder)
                        {
                            // Seed details are added to _cells, not to this entry's TextList, and
                            // every cell takes the record's current shade.
                            CRCell_MultiLineTextView seedOp = new CRCell_MultiLineTextView();

                            // Acres use the current culture's number format: 80 operation acres on
                            // a 160-acre planting read "80 of 160 acres".
                            seedOp.Text = (historyDetailListObject.fieldOperation.acres).ToString() + " of " + (historyDetailListObject.cropPlanting.acres).ToString() + " acres";
                            seedOp.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                            _cells.Add(seedOp);
                            
                            // Rates are paired with varieties by position, so
                            // cropPlantingVarietyList must have at least as many items as
                            // fieldOperationSeedRateList or the indexing throws.
                            for (int i = 0; i < historyDetailListObject.fieldOperationSeedRateList.Count; i++)
                            {
                                CRCell_MultiLineTextView seedOpRate = new CRCell_MultiLineTextView();
                                // Each line reads variety name, a colon, then the rate and its
                                // unit.
                                seedOpRate.Text = historyDetailListObject.cropPlantingVarietyList[i].cropVarietyName + ": " + (historyDetailListObject.fieldOperationSeedRateList[i]).rate.ToString() + " " + (historyDetailListObject.fieldOperationSeedRateList[i]).rateUnit;
                                seedOpRate.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                _cells.Add(seedOpRate);
                            }
                            
                            for (int i = 0; i < historyDetailListObject.fieldOperationFertilizerList.Count; i++)
                            {
                                CRCell_MultiLineTextView fertOpProduct = new CRCell_MultiLineTextView();
                                // Fertilizer names are looked up by fertilizerID through
                                // FertilizerDB_Manager; each line reads name, rate and rate unit.
                                fertOpProduct.Text = FertilizerDB_Manager.getFertilizerName(historyDetailListObject.fieldOperationFertilizerList[i].fertilizerID) + ": " + (historyDetailListObject.fieldOperationFertilizerList[i]).rate.ToString() + " " + (historyDetailListObject.fieldOperationFertilizerList[i]).rateUnit;
                                fertOpProduct.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                _cells.Add(fertOpProduct);
                            }
                            for (int i = 0; i < historyDetailListObject.fieldOperationBlendList.Count; i++)
                            {
                                CRCell_MultiLineTextView blendOpProduct = new CRCell_MultiLineTextView();
                                // Blend names come from BlendDB_Manager by blendID and are
                                // formatted the same way as the fertilizer lines.
                                blendOpProduct.Text = BlendDB_Manager.getBlendName(historyDetailListObject.fieldOperationBlendList[i].blendID) + ": " + (historyDetailListObject.fieldOperationBlendList[i]).rate.ToString() + " " + (historyDetailListObject.fieldOperationBlendList[i]).rateUnit;
                                blendOpProduct.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                _cells.Add(blendOpProduct);
                            }
                            // A note gets a cell only when it is non-null and non-empty; the same
                            // check guards notes in every branch below.
                            if (historyDetailListObject.fieldOperation.notes != null && historyDetailListObject.fieldOperation.notes.Length > 0)
                            {
                                CRCell_MultiLineTextView fertNote = new CRCell_MultiLineTextView();
                                fertNote.Text = historyDetailListObject.fieldOperation.notes;
                                fertNote.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                _cells.Add(fertNote);
                            }
                        }
                        else if (workOrder.isFertilizerWorkOrder)
                        {
                            // For fertilizer work orders, the acres line and fertilizer lines go
                            // into TextList, while blend lines and notes become cells in _cells.
                            string fertOp = (historyDetailListObject.fieldOperation.acres).ToString() + " of " + (historyDetailListObject.cropPlanting.acres).ToString() + " acres";
                            historyDetailData.TextList.Add(fertOp);
                            for (int i = 0; i < historyDetailListObject.fieldOperationFertilizerList.Count; i++)
                            {
                                string fertOpProduct = FertilizerDB_Manager.getFertilizerName(historyDetailListObject.fieldOperationFertilizerList[i].fertilizerID) + ": " + (historyDetailListObject.fieldOperationFertilizerList[i]).rate.ToString() + " " + (historyDetailListObject.fieldOperationFertilizerList[i]).rateUnit;
                                historyDetailData.TextList.Add(fertOpProduct);
                            }
                            for (int i = 0; i < historyDetailListObject.fieldOperationBlendList.Count; i++)
                            {
                                  CRCell_MultiLineTextView blendOpProduct = new CRCell_MultiLineTextView();
                                  blendOpProduct.Text = BlendDB_Manager.getBlendName(historyDetailListObject.fieldOperationBlendList[i].blendID) + ": " + (historyDetailListObject.fieldOperationBlendList[i]).rate.ToString() + " " + (historyDetailListObject.fieldOperationBlendList[i]).rateUnit;
                                  blendOpProduct.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                  _cells.Add(blendOpProduct);
                            }
                            
                            if (historyDetailListObject.fieldOperation.notes != null && historyDetailListObject.fieldOperation.notes.Length > 0)
                            {
                                 CRCell_MultiLineTextView fertNote = new CRCell_MultiLineTextView();
                                 fertNote.Text = historyDetailListObject.fieldOperation.notes;
                                 fertNote.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                 _cells.Add(fertNote);
                            }
                        }
                        else if (workOrder.isSprayWorkOrder)
                        {
                            // Spray lines show herbicide, rate and rateType in TextList; only the
                            // note becomes a cell.
                            string sprayOp = (historyDetailListObject.fieldOperation.acres).ToString() + " of " + (historyDetailListObject.cropPlanting.acres).ToString() + " acres";
                            historyDetailData.TextList.Add(sprayOp);
                            for (int i = 0; i < historyDetailListObject.fieldOperationProductList.Count; i++)
                            {
                                string sprayOpProduct = (historyDetailListObject.fieldOperationProductList[i]).herbicide + ": " + (historyDetailListObject.fieldOperationProductList[i]).rate.ToString() + " " + (historyDetailListObject.fieldOperationProductList[i]).rateType;
                                historyDetailData.TextList.Add(sprayOpProduct);
                            }
                           
                            if (historyDetailListObject.fieldOperation.notes != null && historyDetailListObject.fieldOperation.notes.Length > 0)
                            {
                                CRCell_MultiLineTextView sprayNote = new CRCell_MultiLineTextView();
                                sprayNote.Text = historyDetailListObject.fieldOperation.notes;
                                sprayNote.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                _cells.Add(sprayNote);
                                
                            }
                        }
                        else if (workOrder.isHarvestWorkOrder)
                        {
                            // Harvest details are all cells: one for acres, one per non-null
                            // yield, then the optional note.
                            CRCell_MultiLineTextView harvestCell = new CRCell_MultiLineTextView();
                            harvestCell.Text = (historyDetailListObject.fieldOperation.acres).ToString() + " of " + (historyDetailListObject.cropPlanting.acres).ToString() + " acres";
                            harvestCell.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                            _cells.Add(harvestCell);
                            
                            // Yields pair with varieties by the same index. A null yield is
                            // skipped without shifting the pairing, so the next non-null yield
                            // still uses the variety at its own position.
                            for (int i = 0; i < historyDetailListObject.cropPlantingYieldList.Count; i++)
                            {
                                if (historyDetailListObject.cropPlantingYieldList[i] != null)
                                {
                                    CRCell_MultiLineTextView harvestYieldText = new CRCell_MultiLineTextView();
                                    // Produces a variety line followed by indented lines for yield
                                    // with unit, bushel weight, protein, dockage, percent green
                                    // and percent fusarium.
                                    harvestYieldText.Text = historyDetailListObject.cropPlantingVarietyList[i].cropVarietyName + ": " + "\n   Yield: " + (historyDetailListObject.cropPlantingYieldList[i]).yield.ToString() + " " + (historyDetailListObject.cropPlantingYieldList[i]).yieldUnit + 
                                        "\n   Bushel Weight: " + (historyDetailListObject.cropPlantingYieldList[i]).bushelWeight + 
                                        "\n   Protein: " + (historyDetailListObject.cropPlantingYieldList[i]).protein + 
                                        "\n   Dockage: " + (historyDetailListObject.cropPlantingYieldList[i]).dockage + 
                                        "\n   % Green: " + (historyDetailListObject.cropPlantingYieldList[i].percentGreen) + 
                                        "\n   % Fusarium: " + (historyDetailListObject.cropPlantingYieldList[i].percentFusarium);
                                    harvestYieldText.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                    _cells.Add(harvestYieldText);
                                }
                            }
                            if (historyDetailListObject.fieldOperation.notes != null && historyDetailListObject.fieldOperation.notes.Length > 0)
                            {
                                CRCell_MultiLineTextView harvestNote = new CRCell_MultiLineTextView();
                                harvestNote.Text = historyDetailListObject.fieldOperation.notes;
                                harvestNote.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                _cells.Add(harvestNote);
                            }
                        }
                        else if (workOrder.isFieldWorkWorkOrder)
                        {
                            // Field work shows only the acres cell and an optional note cell.
                            CRCell_MultiLineTextView fieldwork = new CRCell_MultiLineTextView();

                            fieldwork.Text = (historyDetailListObject.fieldOperation.acres).ToString() + " of " + (historyDetailListObject.cropPlanting.acres).ToString() + " acres";
                            fieldwork.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                            _cells.Add(fieldwork);

                            if (historyDetailListObject.fieldOperation.notes != null && historyDetailListObject.fieldOperation.notes.Length > 0)
                            {
                                CRCell_MultiLineTextView workNote = new CRCell_MultiLineTextView();
                                workNote.Text = historyDetailListObject.fieldOperation.notes;
                                workNote.BGColor = (useAlternateCellColor) ? CRCell_Color.COLOR_ALTERNATE_GRADIENT_BOTTOM_REVERSED : CRCell_Color.COLOR_ALTERNATE_GRADIENT_TOP;
                                _cells.Add(workNote);
                            }
                        }
                        // The entry background follows the same flag as the cells added for this
                        // record, so both stay in step.
                        historyDetailData.bgColor = (useAlternateCellColor) ? Color.LightGray : Color.White;
                        AllDetails.Add(historyDetailData);
                        // Flipped after each record so that consecutive entries alternate.
                        useAlternateCellColor = !useAlternateCellColor;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the weed observation text in this order: crop stage lines, three rating lines,
        /// optional notes, then detail lines for weeds, insects, crop health and disease.
        /// weedObservation and all five lists must be non-null.
        /// </summary>
        public string textViewString(HistoryDetailListObject historyDetailListObject)
        {
            string detailText = "";
            for (int i = 0; i < historyDetailListObject.weedObservationCropStageList.Count; i++)
            {
                // Each crop stage line ends with a newline, and a blank line follows the group
                // only when it has at least one item.
                detailText += historyDetailListObject.weedObservationCropStageList[i].cropVarietyName + ": " + historyDetailListObject.weedObservationCropStageList[i].cropStage + "\n";
            }
            if (historyDetailListObject.weedObservationCropStageList.Count > 0) {
                detailText += "\n";
            }
            detailText += "Report Type: " + historyDetailListObject.weedObservation.observationType + "\n";

            // Each value appears after its label in its default string form; a null value shows as
            // nothing.
            detailText += "Weed Rating: " + historyDetailListObject.weedObservation.severity + "\n";
            detailText += "Volunteer Rating: " + historyDetailListObject.weedObservation.fieldVolunteerRating + "\n";
            if (!string.IsNullOrEmpty(historyDetailListObject.weedObservation.notes))
            {
                // No newline here; the separator below supplies it.
                detailText += "Notes: " + historyDetailListObject.weedObservation.notes;
            }
            // With notes and at least one detail item, a blank line separates the notes from the
            // details. Otherwise a single newline is added: with notes it ends the notes line, and
            // without notes it leaves a blank line after the volunteer rating.
            if (!string.IsNullOrEmpty(historyDetailListObject.weedObservation.notes) && (historyDetailListObject.weedObservationDetailList.Count > 0 || historyDetailListObject.insectObservationDetailList.Count > 0 || historyDetailListObject.cropHealthObservationDetailList.Count > 0 || historyDetailListObject.diseaseObservationDetailList.Count > 0))
            {
                detailText += "\n\n";
            }
            else {
                detailText +="\n";
            }
            for (int i = 0; i < historyDetailListObject.weedObservationDetailList.Count; i++)
            {
                // A weed line reads type/name, a colon, then stage, severity and distribution
                // separated by spaces.
                detailText += historyDetailListObject.weedObservationDetailList[i].weedType + "/" + historyDetailListObject.weedObservationDetailList[i].weedName + ": " + historyDetailListObject.weedObservationDetailList[i].weedStage + " " + historyDetailListObject.weedObservationDetailList[i].severity + " " + historyDetailListObject.weedObservationDetailList[i].distribution;
                // A newline goes after each item except the last in its own list; all four detail
                // loops use the same rule.
                if (i < historyDetailListObject.weedObservationDetailList.Count - 1)
                {
                    detailText += "\n";
                }
            }
            for (int i = 0; i < historyDetailListObject.insectObservationDetailList.Count; i++)
            {
                detailText += historyDetailListObject.insectObservationDetailList[i].insectName + ": " + historyDetailListObject.insectObservationDetailList[i].severity + " " + historyDetailListObject.insectObservationDetailList[i].distribution;
                if (i < historyDetailListObject.insectObservationDetailList.Count - 1)
                {
                    detailText += "\n";
                }
            }
            for (int i = 0; i < historyDetailListObject.cropHealthObservationDetailList.Count; i++)
            {
                detailText += historyDetailListObject.cropHealthObservationDetailList[i].cropHealthName + ": " + historyDetailListObject.cropHealthObservationDetailList[i].severity + " " + historyDetailListObject.cropHealthObservationDetailList[i].distribution;
                if (i < historyDetailListObject.cropHealthObservationDetailList.Count - 1)
                {
                    detailText += "\n";
                }
            }
            for (int i = 0; i < historyDetailListObject.diseaseObservationDetailList.Count; i++)
            {
                detailText += historyDetailListObject.diseaseObservationDetailList[i].diseaseName + ": " + historyDetailListObject.diseaseObservationDetailList[i].severity + " " + historyDetailListObject.diseaseObservationDetailList[i].distribution;
                if (i < historyDetailListObject.diseaseObservationDetailList.Count - 1)
                {
                    detailText += "\n";
                }
            }
            return detailText;
        }
    }

    /// <summary>
    /// Plain row object. The constructor creates TextList so the branches above can Add to it
    /// without a null check.
    /// </summary>
    public class HistoryDetailData
    {
        public string Operation { get; set; }
        public string OperationDate { get; set; }
        public List<string> TextList { get; set; }
        public Color bgColor { get; set; }
        public HistoryDetailData()
        {
            TextList = new List<string>();
        }
    }
}
