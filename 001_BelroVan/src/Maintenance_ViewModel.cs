/*
 * Builds an edit form for one equipment maintenance record as a list of table cells, and copies
 * the user's edits back into that record. RefreshData adds heading and input cells to the shared
 * _cells list in display order. It creates each input cell on the first call only and reuses it
 * afterwards, then loads the record's current values into it. setUserValues does the reverse,
 * copying cell text into equipmentMaintenanceDB. The picker, accept, home and back handlers call
 * it first so typed values are already in the record before anything reloads the cells from it.
 * Accept saves when the record differs from its original snapshot or is new, then navigates back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;


namespace BelroVan
{
    public class Maintenance_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Database handle passed to the manager's Save and Delete calls.
        /// </summary>
        private UserDatabase _UserDatabase;
        private string _UserName;
        /// <summary>
        /// Equipment whose name heads the form; RefreshData dereferences it, so it must be set
        /// before that call.
        /// </summary>
        private EquipmentDB equipmentDB;
        /// <summary>
        /// Record being edited: RefreshData reads from it, while setUserValues and the picker
        /// callbacks write into it.
        /// </summary>
        private EquipmentMaintenanceDB equipmentMaintenanceDB;
        /// <summary>
        /// Snapshot that DataIsTheSameAs compares against the edited record to decide whether
        /// Accept saves and whether Home navigates.
        /// </summary>
        private EquipmentMaintenanceDB originalEquipmentMaintenanceDB;

        /// <summary>
        /// When true the title reads "Add Maintenance" and Accept saves even if no field changed.
        /// </summary>
        private bool isAdd = false;

        /// <summary>
        /// Section headers are recreated on every refresh, unlike the input cells below, which are
        /// kept across refreshes along with their event subscriptions.
        /// </summary>
        private CRCell_SectionHeader sectionCosts;
        private CRCell_SectionHeader sectionNotes;
        private CRCell_TextBox textboxMaintenanceType;
        private CRCell_TextBox textboxPerformedBy;
        private CRCell_TextArea textareaDescription;
        private CRCell_SingleLabelButton textboxStartDateTimeButton;
        private CRCell_SingleLabelButton textboxEndDateTime;
        private CRCell_TextBox textboxVendor;

        /// <summary>
        /// Cost cells show currency-formatted text and are parsed back to doubles in setUserValues
        /// after the "$" is stripped.
        /// </summary>
        private CRCell_TextBox textboxParts;
        private CRCell_TextBox textboxLabour;
        private CRCell_TextBox textboxOther;
        private CRCell_TextBox textboxTax1;
        private CRCell_TextBox textboxTax2;
        private CRCell_TextBox textboxTotalCost;
        private CRCell_TextArea textareaNotes;
        private CRCell_LinkButton selectMaintenanceTypeButton;

        public string ScreenTitle
        {
            get
            {
                if (isAdd)
                {
                    return "Add Maintenance";
                }
                else
                {
                    return "Edit Maintenance";
                }
            }
        }

        /// <summary>
        /// Only the user database and the device username are read from the navigation state here.
        /// </summary>
        public Maintenance_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _UserDatabase = navigationState.userDatabase;
            _UserName = navigationState.ClientDeviceUserDB.username;
        }

        /// <summary>
        /// Appends the whole form in order: equipment header, type with a list button,
        /// performed-by, description, start and end dates, vendor, a Costs section with six
        /// currency fields, and a Notes section.
        /// </summary>
        public override void RefreshData()
        {

            // Start filling in cells
            CRCell_Heading1 heading;
            CRCell_Space space;

            CRCell_Heading1 headerEquipmentNameCell = new CRCell_Heading1();
            headerEquipmentNameCell.title = "Equipment: " + equipmentDB.equipmentName;
            headerEquipmentNameCell.BGColor = CRCell_Color.LightGrey;
            _cells.Add(headerEquipmentNameCell);

            // Blank Space
            space = new CRCell_Space();
            space.SpaceSize = CRSpaceCellSize.Tiny;
            _cells.Add(space);


            // Maintenance Type
            heading = new CRCell_Heading1();
            heading.title = "Maintenance Type:";
            _cells.Add(heading);
            // Creating the cell only when null keeps one instance per view model, so a repeated
            // refresh does not subscribe handlers twice and the same object stays referenced by
            // setUserValues.
            if (textboxMaintenanceType == null)
            {
                textboxMaintenanceType = new CRCell_TextBox();
                textboxMaintenanceType.DefaultText = "Type";
                textboxMaintenanceType.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxMaintenanceType);
            // Text is reloaded from the record on every refresh, so unsaved typing survives only
            // if setUserValues has pushed it into the record beforehand.
            textboxMaintenanceType.Text = equipmentMaintenanceDB.maintenanceType;
            if (selectMaintenanceTypeButton == null)
            {
                selectMaintenanceTypeButton = new CRCell_LinkButton();
                selectMaintenanceTypeButton.BGColor = CRCell_Color.White;
                selectMaintenanceTypeButton.Text = "Select Type From List";
                selectMaintenanceTypeButton.onButtonPressed += SelectMaintenanceTypeButtonPressed;
            }
            _cells.Add(selectMaintenanceTypeButton);


            // Performed By
            heading = new CRCell_Heading1();
            heading.title = "Performed By:";
            _cells.Add(heading);
            if (textboxPerformedBy == null)
            {
                textboxPerformedBy = new CRCell_TextBox();
                // Read-only: performedBy is displayed, and setUserValues does not copy it back.
                textboxPerformedBy.ReadOnly = true;
            }
            _cells.Add(textboxPerformedBy);
            textboxPerformedBy.Text = equipmentMaintenanceDB.performedBy;


            // Description
            heading = new CRCell_Heading1();
            heading.title = "Description:";
            _cells.Add(heading);
            if (textareaDescription == null)
            {
                textareaDescription = new CRCell_TextArea();
                textareaDescription.TextAreaSize = CRCell_TextArea_Size.TwoLine;
                textareaDescription.DisplayBorder = true;
            }
            _cells.Add(textareaDescription);
            textareaDescription.Text = equipmentMaintenanceDB.description;





            // Start Date/Time
            heading = new CRCell_Heading1();
            heading.title = "Start Date:";
            _cells.Add(heading);
            if (textboxStartDateTimeButton == null)
            {
                textboxStartDateTimeButton = new CRCell_SingleLabelButton();
                // The format gives an abbreviated weekday, abbreviated month, two-digit day and
                // four-digit year, using invariant English names regardless of device culture;
                // this initial label is overwritten from the record a few lines below.
                textboxStartDateTimeButton.label = DateTime.Now.ToLocalTime().ToString("ddd MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);
                textboxStartDateTimeButton.onCellPressed += SelectStartDateButtonPressed;
                textboxStartDateTimeButton.ShowAccessory = true;
                textboxStartDateTimeButton.BGColor = CRCell_Color.LightGrey;
            }
            _cells.Add(textboxStartDateTimeButton);
            // ToLocalTime leaves a Local-kind value unchanged but treats an Unspecified-kind value
            // as UTC, so the shown day depends on how dateFrom was stored.
            textboxStartDateTimeButton.label = equipmentMaintenanceDB.dateFrom.ToLocalTime().ToString("ddd MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);

            // End Date/Time
            heading = new CRCell_Heading1();
            heading.title = "End Date:";
            _cells.Add(heading);
            if (textboxEndDateTime == null)
            {
                textboxEndDateTime = new CRCell_SingleLabelButton();
                textboxEndDateTime.label = DateTime.Now.ToLocalTime().ToString("ddd MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);
                textboxEndDateTime.onCellPressed += SelectEndDateButtonPressed;
                textboxEndDateTime.ShowAccessory = true;
                textboxEndDateTime.BGColor = CRCell_Color.LightGrey;
            }
            _cells.Add(textboxEndDateTime);
            // Same conversion and format as the start date, applied to dateTo.
            textboxEndDateTime.label = equipmentMaintenanceDB.dateTo.ToLocalTime().ToString("ddd MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);

            // Vendor
            heading = new CRCell_Heading1();
            heading.title = "Vendor:";
            _cells.Add(heading);
            if (textboxVendor == null)
            {
                textboxVendor = new CRCell_TextBox();
                textboxVendor.DefaultText = "Vendor";
                textboxVendor.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxVendor);
            textboxVendor.Text = equipmentMaintenanceDB.vendor;

            // Costs Section
            sectionCosts = new CRCell_SectionHeader();
            sectionCosts.title = "Costs";
            _cells.Add(sectionCosts);

            // Parts
            heading = new CRCell_Heading1();
            heading.title = "Parts:";
            _cells.Add(heading);
            if (textboxParts == null)
            {
                textboxParts = new CRCell_TextBox();
                textboxParts.DefaultText = "$0.00";
                textboxParts.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxParts.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxParts);
            // {0:C} uses the current culture's currency format, e.g. 1234.5 becomes "$1,234.50"
            // under en-US; on the way back only "$" is removed, leaving "1,234.50" for
            // Util.StringToDouble.
            textboxParts.Text = string.Format("{0:C}", equipmentMaintenanceDB.partsCost);

            // Labour
            heading = new CRCell_Heading1();
            heading.title = "Labour:";
            _cells.Add(heading);
            if (textboxLabour == null)
            {
                textboxLabour = new CRCell_TextBox();
                textboxLabour.DefaultText = "$0.00";
                textboxLabour.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxLabour.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxLabour);
            textboxLabour.Text = string.Format("{0:C}", equipmentMaintenanceDB.labourCost);

            // Other
            heading = new CRCell_Heading1();
            heading.title = "Other:";
            _cells.Add(heading);
            if (textboxOther == null)
            {
                textboxOther = new CRCell_TextBox();
                textboxOther.DefaultText = "$0.00";
                textboxOther.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxOther.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxOther);
            // The "Other" field maps to the record's cost2 value.
            textboxOther.Text = string.Format("{0:C}", equipmentMaintenanceDB.cost2);

            // Tax 1
            heading = new CRCell_Heading1();
            heading.title = "Tax1:";
            _cells.Add(heading);
            if (textboxTax1 == null)
            {
                textboxTax1 = new CRCell_TextBox();
                textboxTax1.DefaultText = "$0.00";
                textboxTax1.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxTax1.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxTax1);
            textboxTax1.Text = string.Format("{0:C}", equipmentMaintenanceDB.tax1);

            // Tax 2
            heading = new CRCell_Heading1();
            heading.title = "Tax2:";
            _cells.Add(heading);
            if (textboxTax2 == null)
            {
                textboxTax2 = new CRCell_TextBox();
                textboxTax2.DefaultText = "$0.00";
                textboxTax2.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxTax2.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxTax2);
            textboxTax2.Text = string.Format("{0:C}", equipmentMaintenanceDB.tax2);


            // Total Cost
            heading = new CRCell_Heading1();
            heading.title = "Total Cost:";
            _cells.Add(heading);
            if (textboxTotalCost == null)
            {
                textboxTotalCost = new CRCell_TextBox();
                textboxTotalCost.DefaultText = "$0.00";
                textboxTotalCost.TextBoxType = CRCell_TextBoxType.Decimal;
                textboxTotalCost.ClearTextBoxTextOnBeginEdit = false;
            }
            _cells.Add(textboxTotalCost);
            // Total is read from the record's cost field and is edited like the other amounts;
            // nothing here sums the parts, labour, other and tax values into it.
            textboxTotalCost.Text = string.Format("{0:C}", equipmentMaintenanceDB.cost);

            // Notes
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
            textareaNotes.Text = equipmentMaintenanceDB.notes;

        }


        /// <summary>
        /// Copies editable cell contents into equipmentMaintenanceDB. Dates are not parsed from the
        /// labels; the picker callbacks write dateFrom and dateTo straight into the record.
        /// Performed-by is left as loaded.
        /// </summary>
        private void setUserValues()
        {
            equipmentMaintenanceDB.maintenanceType = textboxMaintenanceType.Text;
            equipmentMaintenanceDB.description = textareaDescription.Text;


            // An empty label is refilled with today's date for display only; the record's dates
            // are not changed by this check.
            if (String.IsNullOrEmpty(textboxStartDateTimeButton.label))
            {
                textboxStartDateTimeButton.label = DateTime.Now.ToLocalTime().ToString("ddd MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }

            if (String.IsNullOrEmpty(textboxEndDateTime.label))
            {
                textboxEndDateTime.label = DateTime.Now.ToLocalTime().ToString("ddd MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }


            equipmentMaintenanceDB.vendor = textboxVendor.Text;

            // Stripping "$" before parsing turns "$45.00" into "45.00"; each amount is reassigned
            // from its textbox every time this runs.
            equipmentMaintenanceDB.partsCost = Util.StringToDouble(textboxParts.Text.Replace("$", "") ?? "");
            equipmentMaintenanceDB.labourCost = Util.StringToDouble(textboxLabour.Text.Replace("$", "") ?? "");
            equipmentMaintenanceDB.cost2 = Util.StringToDouble(textboxOther.Text.Replace("$", "") ?? "");
            equipmentMaintenanceDB.tax1 = Util.StringToDouble(textboxTax1.Text.Replace("$", "") ?? "");
            equipmentMaintenanceDB.tax2 = Util.StringToDouble(textboxTax2.Text.Replace("$", "") ?? "");
            equipmentMaintenanceDB.cost = Util.StringToDouble(textboxTotalCost.Text.Replace("$", "") ?? "");

            equipmentMaintenanceDB.notes = textareaNotes.Text;
        }



        /// <summary>
        /// Saves typed values first, then opens a date picker seeded with dateFrom. The callback
        /// stores the chosen date in the record. On Android it also reformats the label at once; on
        /// other platforms the label changes when RefreshData next reformats it from the record.
        /// </summary>
        private void SelectStartDateButtonPressed(object Tag)
        {
            setUserValues();

            navigationState.navigationCoordinator.DisplayDatePickerScreen(equipmentMaintenanceDB.dateFrom, (DateTime dateTime) =>
            {
                equipmentMaintenanceDB.dateFrom = dateTime;
                if (Device.RuntimePlatform.Equals(Device.Android))
                {
                    textboxStartDateTimeButton.label = equipmentMaintenanceDB.dateFrom.ToLocalTime().ToString("ddd MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
            });
        }

        /// <summary>
        /// Same flow as the start-date handler, applied to dateTo and the end-date label.
        /// </summary>
        private void SelectEndDateButtonPressed(object Tag)
        {
            setUserValues();

            navigationState.navigationCoordinator.DisplayDatePickerScreen(equipmentMaintenanceDB.dateTo, (DateTime dateTime) =>
            {
                equipmentMaintenanceDB.dateTo = dateTime;
                if (Device.RuntimePlatform.Equals(Device.Android))
                {
                    textboxEndDateTime.label = equipmentMaintenanceDB.dateTo.ToLocalTime().ToString("ddd MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
            });
        }

        /// <summary>
        /// Saves typed values, then offers four fixed types, each used as both key and value. The
        /// choice is written to the record only, and the type textbox shows it once RefreshData
        /// reloads the record.
        /// </summary>
        private void SelectMaintenanceTypeButtonPressed(object Tag)
        {
            setUserValues();
            String[] list = { "Oil Change", "Tune Up", "Flat Tire Repair", "Repair" };

            List<KeyValuePair<string, string>> maintypes = new List<KeyValuePair<string, string>>();
            foreach (string m in list)
            {
                maintypes.Add(new KeyValuePair<string, string>(m, m));
            }
            navigationState.navigationCoordinator.DisplayPickerScreen(maintypes, "Select Maintenance", true, (string Key, string Value) =>
            {
                // When the textbox already shows the picked type, the record already holds that
                // string from setUserValues, so the assignment is skipped.
                if (!textboxMaintenanceType.Text.Equals(Value))
                {
                    equipmentMaintenanceDB.maintenanceType = Value;
                }
            });
        }



        private void DataChanged()
        {
        }

        /// <summary>
        /// Shows a confirmation that includes the record's start date; the callback passed with it
        /// deletes the record through the manager and then calls DataChanged.
        /// </summary>
        private void DeleteButtonPressed(object Tag)
        {
            navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove Maintenance record from: " + equipmentMaintenanceDB.dateFrom.ToString(), "Don't Remove it", "Remove it", null, () =>
            {
                EquipmentMaintenanceDB_Manager.Delete(equipmentMaintenanceDB, _UserDatabase);
                DataChanged(); // Reload cell data in table.
            });
        }

        private void CancelButtonPressed(object Tag)
        {

        }

        /// <summary>
        /// Pushes cell values into the record, saves when it differs from the snapshot or is new,
        /// and navigates back in either case.
        /// </summary>
        private void AcceptButtonPressed(object Tag)
        {
            setUserValues();


            if (!EquipmentMaintenanceDB_Manager.DataIsTheSameAs(equipmentMaintenanceDB, originalEquipmentMaintenanceDB) || isAdd)
            {
                EquipmentMaintenanceDB_Manager.Save(equipmentMaintenanceDB, _UserDatabase);
            }

            navigationState.navigationCoordinator.Back();
        }

        /// <summary>
        /// Navigates home only when the record still matches the original snapshot; with unsaved
        /// changes this call does nothing.
        /// </summary>
        public void HomeButtonPressed()
        {
            setUserValues();
            if (EquipmentMaintenanceDB_Manager.DataIsTheSameAs(equipmentMaintenanceDB, originalEquipmentMaintenanceDB))
            {
                navigationState.navigationCoordinator.Home();
            }
        }

        /// <summary>
        /// Copies cell values into the record before the snapshot comparison.
        /// </summary>
        public void BackButtonPressed()
        {
            setUserValues();
            EquipmentMaintenanceDB_Manager.DataIsTheSameAs(equipmentMaintenanceDB, originalEquipmentMaintenanceDB);

        }

        public void ResetData()
        {

        }

    }

    /// <summary>
    /// Arguments for opening the maintenance screen: the record, the owning equipment id, and
    /// whether it is a new record.
    /// </summary>
    public class Maintenance_ViewModel_Args
    {
    public EquipmentMaintenanceDB equipmentMaintenanceDB { get; set;}
    public string equipmentID { get; set; }
    public bool isAdd { get; set; }
    }
}
