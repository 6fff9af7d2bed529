/*
 * Builds and drives a form, laid out as a list of cells, for adding or editing one fuel record of
 * a piece of equipment. The first RefreshData call sets up the working record: either a clone of
 * the passed record or a new record prefilled from the equipment and the current farm contact.
 * Every call then appends headings and the reused input cells, filled from that record. Button and
 * picker handlers first pull cell text back into the record through setUserValues and then change
 * the record. AcceptButtonPressed saves when the record differs from its baseline or is new, then
 * navigates back.
 */
using MiveNex;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
    public class Fuel_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Store used for the equipment lookup and for saving and deleting the fuel record.
        /// </summary>
        UserDatabase _UserDatabase;
        String _UserName;

        /// <summary>
        /// Equipment the fuel record belongs to, looked up by the record's equipmentID; its name
        /// heads the form.
        /// </summary>
        private EquipmentDB equipmentDB;
        /// <summary>
        /// Working record. Every cell is filled from it and every handler writes to it.
        /// </summary>
        EquipmentFuelDB equipmentFuelDB;
        /// <summary>
        /// Baseline for DataIsTheSameAs. In edit mode it is the caller's own object; in add mode it
        /// is a clone of the prefilled new record.
        /// </summary>
        EquipmentFuelDB originalEquipmentFuelDB;
        /// <summary>
        /// True only when no record was passed. It sets ScreenTitle and forces a save in
        /// AcceptButtonPressed.
        /// </summary>
        private bool isAdd;

        /// <summary>
        /// Section headers are replaced with new objects on each RefreshData call, unlike the input
        /// cells.
        /// </summary>
        CRCell_SectionHeader sectionCosts;

        CRCell_SectionHeader sectionNotes;

        /// <summary>
        /// Input cells are created on the first RefreshData and reused afterwards. Each therefore
        /// holds a single handler subscription, and typed text stays in the cell until
        /// setUserValues copies it into the record.
        /// </summary>
        CRCell_TextBox textboxFueledBy;
        CRCell_SingleLabelButton textboxDateTime;
        CRCell_TextArea textareaDescription;
        CRCell_TextBox textboxVendor;
        CRCell_TextBox textboxTransactionNumber;
        CRCell_TextBox textboxFuelType;
        CRCell_TextBox textboxMachineHours;
        CRCell_TextBox textboxQuantity;
        CRCell_TextBox textboxQuantityUnits;
        CRCell_TextBox textboxPrice;
        CRCell_TextBox textboxPriceUnits;
        CRCell_TextBox textboxTax1;
        CRCell_TextBox textboxTax2;
        CRCell_TextBox textboxTotalCost;



        CRCell_TextArea textareaNotes;

        /// <summary>
        /// Link buttons are also created once, each wired to its picker handler at creation.
        /// </summary>
        private CRCell_LinkButton selectFuelDateTime;
        private CRCell_LinkButton selectFuelTypeButton;
        private CRCell_LinkButton selectQuantityUnitButton;
        private CRCell_LinkButton selectPriceUnitButton;

        Fuel_ViewModel_Args args;


        public String ScreenTitle
        {
            get
            {
                // Reflects isAdd, which is set during the first RefreshData call from the
                // constructor.
                if (isAdd) { return "Add Fuel"; }
                else { return "Edit Fuel"; }
            }
        }


        /// <summary>
        /// args must be stored before RefreshData, which reads them during its one-time setup. The
        /// username comes from the device user in the navigation state.
        /// </summary>
        public Fuel_ViewModel(NavigationState navigationState, Fuel_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
            _UserDatabase = navigationState.userDatabase;
            _UserName = navigationState.ClientDeviceUserDB.username;
            RefreshData();
        }

        /// <summary>
        /// The setup block runs only once, guarded by AlreadySetup; later calls go straight to
        /// building the layout. Each call appends new heading cells plus the existing input cells
        /// to _cells, then overwrites each input cell's text from the record. Typing not yet copied
        /// by setUserValues is therefore replaced.
        /// </summary>
        public override void RefreshData()
        {
            if (AlreadySetup == false)
            {
                if (args != null)
                {
                    // A passed record means edit: the working copy is a clone, so edits do not
                    // reach the caller's object.
                    if (args.equipmentFuelDB != null)
                    {
                        equipmentFuelDB = EquipmentFuelDB_Manager.Clone(args.equipmentFuelDB);
                        originalEquipmentFuelDB = args.equipmentFuelDB;//Stars as merely a pointer
                        isAdd = false;
                    }
                    else
                    {
                        equipmentFuelDB = new EquipmentFuelDB();
                        // New record: equipmentID comes from args. The equipment is looked up to
                        // default fuelType to its fuel, and filledBy is set to the full name of
                        // the current farm contact.
                        equipmentFuelDB.equipmentID = args.equipmentID;
                        equipmentDB = EquipmentDB_Manager.getEquipment(equipmentFuelDB.equipmentID, _UserDatabase);
                        equipmentFuelDB.fuelType = equipmentDB.fuel;
                        equipmentFuelDB.filledBy = ContactDB_Manager.FullName(FarmContactDB_Manager.ContactDB(navigationState.theFarmContact));
                        equipmentFuelDB.farmContactID = navigationState.theFarmContact.farmContactID;
                        // The baseline is cloned after prefilling, so the defaults alone do not
                        // count as changes; isAdd still forces a save.
                        originalEquipmentFuelDB = EquipmentFuelDB_Manager.Clone(equipmentFuelDB);//Starts off as a Clone(for safety so it doesn't get edited)
                        isAdd = true;
                    }
                    // Looked up for both paths, so the heading below always has an equipment to
                    // name.
                    equipmentDB = EquipmentDB_Manager.getEquipment(equipmentFuelDB.equipmentID, _UserDatabase);
                }
                AlreadySetup = true;
            }
            // Heading, spacer and label cells are new objects on every call.
            CRCell_Heading1 xxx = new CRCell_Heading1();
            xxx.title = "Equipment: " + equipmentDB.equipmentName;
            xxx.BGColor = CRCell_Color.LightGrey;
            _cells.Add(xxx);

            CRCell_Space space1 = new CRCell_Space();
            space1.SpaceSize = CRSpaceCellSize.Tiny;
            _cells.Add(space1);

            CRCell_Heading1 heading3 = new CRCell_Heading1();
            heading3.title = "Fueled By:";
            _cells.Add(heading3);

            if (textboxFueledBy == null)
            {
                textboxFueledBy = new CRCell_TextBox();
                // Read-only cell; setUserValues never copies it back, so filledBy keeps the value
                // set up in the record.
                textboxFueledBy.ReadOnly = true;
            }
            _cells.Add(textboxFueledBy);
            textboxFueledBy.Text = equipmentFuelDB.filledBy;

            CRCell_Heading1 heading27 = new CRCell_Heading1();
            heading27.title = "Date:";
            _cells.Add(heading27);

            if (textboxDateTime == null)
            {
                textboxDateTime = new CRCell_SingleLabelButton();
                textboxDateTime.ShowAccessory = true;
                textboxDateTime.BGColor = CRCell_Color.LightGrey;
                // Subscribed only when the cell is first created, so repeated refreshes add no
                // extra handlers.
                textboxDateTime.onCellPressed += SelectDateButtonPressed;
            }
            _cells.Add(textboxDateTime);
            // The timestamp is converted to local time and shown as weekday, month abbreviation,
            // two-digit day and four-digit year, using invariant-culture names. Only the date
            // picker changes it.
            textboxDateTime.label = equipmentFuelDB.fuelTimeStamp.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);

            CRCell_Heading1 heading20 = new CRCell_Heading1();
            heading20.title = "Description:";
            _cells.Add(heading20);

            if (textareaDescription == null)
            {
                textareaDescription = new CRCell_TextArea();
                textareaDescription.TextAreaSize = CRCell_TextArea_Size.TwoLine;
                textareaDescription.DisplayBorder = true;
            }
            _cells.Add(textareaDescription);
            textareaDescription.Text = equipmentFuelDB.description;

            CRCell_Heading1 heading5 = new CRCell_Heading1();
            heading5.title = "Vendor:";
            _cells.Add(heading5);

            if (textboxVendor == null)
            {
                textboxVendor = new CRCell_TextBox();
                textboxVendor.DefaultText = "Vendor";
                textboxVendor.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxVendor);
            textboxVendor.Text = equipmentFuelDB.vendor;

            CRCell_Heading1 heading24 = new CRCell_Heading1();
            heading24.title = "Transaction #:";
            _cells.Add(heading24);

            if (textboxTransactionNumber == null)
            {
                textboxTransactionNumber = new CRCell_TextBox();
                textboxTransactionNumber.DefaultText = "Transaction #";
                textboxTransactionNumber.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxTransactionNumber);
            textboxTransactionNumber.Text = equipmentFuelDB.transactionNumber;

            CRCell_Heading1 heading22 = new CRCell_Heading1();
            heading22.title = "Fuel Type:";
            _cells.Add(heading22);

            if (textboxFuelType == null)
            {
                textboxFuelType = new CRCell_TextBox();
                textboxFuelType.DefaultText = "Type";
                textboxFuelType.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxFuelType);
            textboxFuelType.Text = equipmentFuelDB.fuelType;

            // Picking from this list writes the record's fuelType; the text box above can also be
            // typed into directly.
            if (selectFuelTypeButton == null)
            {
                selectFuelTypeButton = new CRCell_LinkButton();
                selectFuelTypeButton.BGColor = CRCell_Color.White;
                selectFuelTypeButton.Text = "Select Type From List";
                selectFuelTypeButton.onButtonPressed += SelectFuelTypeButtonPressed;
            }
            _cells.Add(selectFuelTypeButton);

            CRCell_Heading1 heading21 = new CRCell_Heading1();
            heading21.title = "Machine Hours";
            _cells.Add(heading21);

            if (textboxMachineHours == null)
            {
                textboxMachineHours = new CRCell_TextBox();
                textboxMachineHours.DefaultText = "Machine Hours";
                textboxMachineHours.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxMachineHours.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxMachineHours);
            // Numbers are written with the invariant culture, e.g. 12.5 shows as "12.5".
            textboxMachineHours.Text = equipmentFuelDB.machineHours.ToString(CultureInfo.InvariantCulture);

            sectionCosts = new CRCell_SectionHeader();
            sectionCosts.title = "Costs";
            _cells.Add(sectionCosts);


            CRCell_Heading1 heading6 = new CRCell_Heading1();
            heading6.title = "Quantity:";
            _cells.Add(heading6);

            if (textboxQuantity == null)
            {
                textboxQuantity = new CRCell_TextBox();
                textboxQuantity.DefaultText = "0";
                textboxQuantity.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxQuantity.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxQuantity);
            textboxQuantity.Text = equipmentFuelDB.quantity.ToString(CultureInfo.InvariantCulture);

            CRCell_Heading1 heading7 = new CRCell_Heading1();
            heading7.title = "Quantity Unit:";
            _cells.Add(heading7);

            if (textboxQuantityUnits == null)
            {
                textboxQuantityUnits = new CRCell_TextBox();
                textboxQuantityUnits.DefaultText = "Quantity Unit";
                textboxQuantityUnits.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxQuantityUnits);
            textboxQuantityUnits.Text = equipmentFuelDB.quantityUnit;

            if (selectQuantityUnitButton == null)
            {
                selectQuantityUnitButton = new CRCell_LinkButton();
                selectQuantityUnitButton.BGColor = CRCell_Color.White;
                selectQuantityUnitButton.Text = "Select Quantity Unit From List";
                selectQuantityUnitButton.onButtonPressed += SelectQuantityUnitButtonPressed;
            }
            _cells.Add(selectQuantityUnitButton);

            CRCell_Heading1 heading15 = new CRCell_Heading1();
            heading15.title = "Price:";
            _cells.Add(heading15);

            if (textboxPrice == null)
            {
                textboxPrice = new CRCell_TextBox();
                textboxPrice.DefaultText = "$0.00";
                textboxPrice.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxPrice.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxPrice);
            // Money uses the {0:C} format in the current culture, e.g. 3.5 shows as "$3.50" under
            // a US-dollar culture. setUserValues strips "$" before converting.
            textboxPrice.Text = string.Format("{0:C}", equipmentFuelDB.price);

            CRCell_Heading1 heading23 = new CRCell_Heading1();
            heading23.title = "Price Unit:";
            _cells.Add(heading23);

            if (textboxPriceUnits == null)
            {
                textboxPriceUnits = new CRCell_TextBox();
                textboxPriceUnits.DefaultText = "Price Unit";
                textboxPriceUnits.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxPriceUnits);
            textboxPriceUnits.Text = equipmentFuelDB.priceUnit;

            if (selectPriceUnitButton == null)
            {
                selectPriceUnitButton = new CRCell_LinkButton();
                selectPriceUnitButton.BGColor = CRCell_Color.White;
                selectPriceUnitButton.Text = "Select Price Unit From List";
                selectPriceUnitButton.onButtonPressed += SelectPriceUnitButtonPressed;
            }
            _cells.Add(selectPriceUnitButton);

            CRCell_Heading1 heading18 = new CRCell_Heading1();
            heading18.title = "Tax1:";
            _cells.Add(heading18);

            if (textboxTax1 == null)
            {
                textboxTax1 = new CRCell_TextBox();
                textboxTax1.DefaultText = "$0.00";
                textboxTax1.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxTax1.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxTax1);
            textboxTax1.Text = string.Format("{0:C}", equipmentFuelDB.tax1);

            CRCell_Heading1 heading19 = new CRCell_Heading1();
            heading19.title = "Tax2:";
            _cells.Add(heading19);

            if (textboxTax2 == null)
            {
                textboxTax2 = new CRCell_TextBox();
                textboxTax2.DefaultText = "$0.00";
                textboxTax2.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxTax2.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxTax2);
            textboxTax2.Text = string.Format("{0:C}", equipmentFuelDB.tax2);

            CRCell_Heading1 heading26 = new CRCell_Heading1();
            heading26.title = "Total Cost:";
            _cells.Add(heading26);

            if (textboxTotalCost == null)
            {
                textboxTotalCost = new CRCell_TextBox();
                textboxTotalCost.DefaultText = "$0.00";
                textboxTotalCost.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxTotalCost.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxTotalCost);
            // totalCost is shown and read back exactly as entered; nothing here computes it from
            // quantity, price or taxes.
            textboxTotalCost.Text = string.Format("{0:C}", equipmentFuelDB.totalCost);

            sectionNotes = new CRCell_SectionHeader();
            sectionNotes.title = "Notes";
            _cells.Add(sectionNotes);

            if (textareaNotes == null)
            {
                textareaNotes = new CRCell_TextArea();
                textareaNotes.TextAreaSize = CRCell_TextArea_Size.Medium;
                textareaNotes.DisplayBorder = true;
            }
            _cells.Add(textareaNotes);
            textareaNotes.Text = equipmentFuelDB.notes;

        }

        /// <summary>
        /// Copies every editable cell back into the record so handlers and saves see the typed
        /// values. Fueled By and the date label are not copied; the date lives only in
        /// fuelTimeStamp.
        /// </summary>
        private void setUserValues()
        {
            // When the label is empty, only the label gets today's date; fuelTimeStamp is left as
            // it is.
            if (String.IsNullOrEmpty(textboxDateTime.label))
            {
                textboxDateTime.label = DateTime.Now.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);
            }
            equipmentFuelDB.description = textareaDescription.Text;
            equipmentFuelDB.vendor = textboxVendor.Text;
            equipmentFuelDB.transactionNumber = textboxTransactionNumber.Text;
            equipmentFuelDB.fuelType = textboxFuelType.Text;
            equipmentFuelDB.machineHours = Util.StringToDouble(textboxMachineHours.Text ?? "");
            equipmentFuelDB.quantity = Util.StringToDouble(textboxQuantity.Text ?? "");
            equipmentFuelDB.quantityUnit = textboxQuantityUnits.Text;
            // "$" is removed first, e.g. "$3.50" becomes "3.50". Any other currency symbol or
            // group separator is passed on to Util.StringToDouble unchanged.
            equipmentFuelDB.price = Util.StringToDouble(textboxPrice.Text.Replace("$", "") ?? "");
            equipmentFuelDB.priceUnit = textboxPriceUnits.Text;
            equipmentFuelDB.tax1 = Util.StringToDouble(textboxTax1.Text.Replace("$", "") ?? "");
            equipmentFuelDB.tax2 = Util.StringToDouble(textboxTax2.Text.Replace("$", "") ?? "");
            equipmentFuelDB.totalCost = Util.StringToDouble(textboxTotalCost.Text.Replace("$", "") ?? "");
            equipmentFuelDB.notes = textareaNotes.Text;
        }

        /// <summary>
        /// Collects typed values before the date picker opens, starting the picker at the record's
        /// current timestamp. The callback writes the chosen value to fuelTimeStamp.
        /// </summary>
        void SelectDateButtonPressed(object Tag)
        {
            setUserValues();
            navigationState.navigationCoordinator.DisplayDatePickerScreen(equipmentFuelDB.fuelTimeStamp, (DateTime dateTime) =>
            {
                equipmentFuelDB.fuelTimeStamp = dateTime;
                // On Android the label is updated here directly. On other platforms it keeps its
                // old text until RefreshData next fills the cells.
                if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                {
                    textboxDateTime.label = equipmentFuelDB.fuelTimeStamp.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);
                }
            });
        }

        void SelectFuelTypeButtonPressed(object Tag)
        {
            setUserValues();
            // Only two fuels are offered here, with the same text used as key and value.
            string[] fuels = { "Gas", "Diesel" };
            List<KeyValuePair<string, string>> entryList = new List<KeyValuePair<string, string>>();

            foreach (string fuel in fuels)
            {
                entryList.Add(new KeyValuePair<string, string>(fuel, fuel));
            }
            navigationState.navigationCoordinator.DisplayPickerScreen(entryList, "Select Fuel", false, (string Key, string Value) =>
            {
                // The choice is compared with the text box but written only to the record. The box
                // shows it once RefreshData next fills cells from the record.
                if (!textboxFuelType.Text.Equals(Value))
                {
                    equipmentFuelDB.fuelType = Value;
                }
            });
        }

        void SelectQuantityUnitButtonPressed(object Tag)
        {
            setUserValues();
            // Volume units offered for the quantity; the chosen text is stored as-is in
            // quantityUnit.
            string[] fuels = { "Litres", "Gallons US" };
            List<KeyValuePair<string, string>> entryList = new List<KeyValuePair<string, string>>();

            foreach (string fuel in fuels)
            {
                entryList.Add(new KeyValuePair<string, string>(fuel, fuel));
            }
            navigationState.navigationCoordinator.DisplayPickerScreen(entryList, "Select Fuel", false, (string Key, string Value) =>
            {
                if (!textboxQuantityUnits.Text.Equals(Value))
                {
                    equipmentFuelDB.quantityUnit = Value;
                }
            });
        }

        void SelectPriceUnitButtonPressed(object Tag)
        {
            setUserValues();
            // Price units offered, stored as-is in priceUnit; they pair with the quantity units
            // above.
            string[] fuels = { "$/Litre", "$/Gallon US" };
            List<KeyValuePair<string, string>> entryList = new List<KeyValuePair<string, string>>();

            foreach (string fuel in fuels)
            {
                entryList.Add(new KeyValuePair<string, string>(fuel, fuel));
            }
            navigationState.navigationCoordinator.DisplayPickerScreen(entryList, "Select Fuel", false, (string Key, string Value) =>
            {
                if (!textboxPriceUnits.Text.Equals(Value))
                {
                    equipmentFuelDB.priceUnit = Value;
                }
            });
        }



        void DataChanged()
        {
        }

        /// <summary>
        /// The prompt names the fuel timestamp in its default string form. Deleting the record and
        /// calling DataChanged happen only in the callback passed last.
        /// </summary>
        void DeleteButtonPressed(object Tag)
        {
            navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove Fuel record from: " + equipmentFuelDB.fuelTimeStamp.ToString(), "Don't Remove it", "Remove it", null, () =>
            {
                EquipmentFuelDB_Manager.Delete(equipmentFuelDB, _UserDatabase);
                DataChanged();
            });
        }

        void CancelButtonPressed(object Tag)
        {
        }

        /// <summary>
        /// Saves when the record differs from its baseline, or whenever it is new, so a new record
        /// with no edits is still saved. It navigates back in every case.
        /// </summary>
        void AcceptButtonPressed(object Tag)
        {
            setUserValues();
            if (!EquipmentFuelDB_Manager.DataIsTheSameAs(equipmentFuelDB, originalEquipmentFuelDB) || isAdd == true)
            {
                EquipmentFuelDB_Manager.Save(equipmentFuelDB, _UserDatabase);
            }
            navigationState.navigationCoordinator.Back();
        }


        /// <summary>
        /// Collects cell values, then goes home only when the record still matches its baseline.
        /// With changes, this method does not navigate.
        /// </summary>
        public void HomeButtonPressed()
        {
            setUserValues();
            if (EquipmentFuelDB_Manager.DataIsTheSameAs(equipmentFuelDB, originalEquipmentFuelDB))
            {
                navigationState.navigationCoordinator.Home();
            }
        }

        public void BackButtonPressed()
        {
            setUserValues();
            if (EquipmentFuelDB_Manager.DataIsTheSameAs(equipmentFuelDB, originalEquipmentFuelDB))
            {
            }
        }


        public void ResetData()
        {
        }
    }

    /// <summary>
    /// A non-null equipmentFuelDB means edit. Otherwise equipmentID is used to create and prefill a
    /// new record.
    /// </summary>
    public class Fuel_ViewModel_Args
    {
        public EquipmentFuelDB equipmentFuelDB { set; get; }
        public string equipmentID { set; get; }
        public bool isAdd { set; get; }
    }
}
