/*
 * Lists a farm's plant stand observations as four-line cells, optionally limited to one field,
 * with a button that switches between two orders. RefreshData rebuilds the inherited _cells from
 * GetPlantStands. That method reads the stands for the farm held in the navigation state and sorts
 * them only when field-name order is chosen. Each cell keeps its observation in Tag, which
 * CellPressed reads back to open a view-only screen. SortButtonPressed flips the order and
 * refreshes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
  public class PlantStandObservationList_ViewModel : ViewModel_Base
  {
    public String ScreenTitle
    {
      get => "Plant Stands";
    }

    public string SortByString
    {
      get => sortByString;
      set
      {
        sortByString = value;
        OnPropertyChanged("SortByString");
      }
    }

    private FarmDB _FarmDB;
    private PlantStandList_SortOrder _SortOrder;
    private string sortByString;
    private PlantStandObservationList_Args _args;

    public PlantStandObservationList_ViewModel(NavigationState navigationState, PlantStandObservationList_Args args) : base(navigationState)
    {
      _args = args;
      _FarmDB = navigationState.theFarm;
      _SortOrder = PlantStandList_SortOrder.Date;
      // The label names the order a press would switch to, so it reads "Field" while the list is
      // in date order.
      SortByString = "Sort By: Field";
    }

    public override void RefreshData()
    {
      try
      {
        // Cleared first so that each refresh, including one from the sort button, replaces the
        // list instead of adding to it.
        _cells.Clear();
        List<PlantStandObservationDB> plantStandList = GetPlantStands(_SortOrder);
        bool onlyIncludeSelectedField = _args != null;
        foreach (PlantStandObservationDB plantStand in plantStandList)
        {
          FieldDB fieldDB = PlantStandObservationDB_Manager.getField(plantStand);
          bool includeThisItem = true;
          // Filtering applies only when both args and its field are set; with no args, every stand
          // is shown.
          if (onlyIncludeSelectedField && _args != null && _args.field != null)
          {
            if (fieldDB.fieldID != _args.field.fieldID) { includeThisItem = false; }
          }
          if (includeThisItem)
          {
            CropPlantingDB planting = PlantStandObservationDB_Manager.getCropPlanting(plantStand);
            CRCell_LabelAndFourValueFourLine item = new CRCell_LabelAndFourValueFourLine();
            item.title = fieldDB.fieldName;
            // The observation date is stored as ticks and turned back into a DateTime for display.
            item.value1 = ObvaTraDateTime.toObvaTraDateString(new DateTime(plantStand.observationDateTicks));
            item.value2 = fieldDB.landLocation;
            item.value3 = planting != null? CropPlantingDB_Manager.CropsAndVarietiesPlantedString(planting): null;
            // Without a planting, the crop lines stay empty: value3 is null and value4 is never
            // set.
            if(planting != null)
            {
              item.value4 = "Crop Year: " + planting.cropYear.ToString(CultureInfo.InvariantCulture);
            }
            // CellPressed casts this Tag back to PlantStandObservationDB and ignores any other
            // value.
            item.Tag = plantStand;
            item.ShowAccessory = true;
            item.ShowSeparator = true;
            _cells.Add(item);
          }
        }
      }
      catch (Exception ex)
      {
        Global.Logger?.LogError("PlantStandObservationList_ViewModel: RefreshData() Failed, Error:" + ex.Message);
      }
    }

    /// <summary>
    /// Each stand is paired with its field so it can be sorted by field name. Field-name order
    /// sorts names ascending and, within one field, puts the newest observation first. Any other
    /// order returns the list as the farm query gave it. If anything throws, the message goes to
    /// the console and whatever plantStandList held so far is returned, which is null if the fetch
    /// itself failed.
    /// </summary>
    private List<PlantStandObservationDB> GetPlantStands(PlantStandList_SortOrder sortOrder)
    {
      List<PlantStandObservationDB> plantStandList = null;
      List<PlantStandObservationDB> plantStandList2 = null;
      try
      {
        plantStandList2 = FarmDB_Manager.getPlantStands(_FarmDB, Global.navigationState.userDatabase);
        List<PlantStandObservationObject> psoList = new List<PlantStandObservationObject>();
        foreach (PlantStandObservationDB pso in plantStandList2)
        {
          PlantStandObservationObject psoObj = new PlantStandObservationObject();
          psoObj.plantStandObservationDB = pso;
          psoObj.fieldDB = FieldDB_Manager.getField(pso.fieldID);
          psoList.Add(psoObj);
        }
        if (sortOrder.Equals(PlantStandList_SortOrder.FieldName))
        {
          plantStandList = new List<PlantStandObservationDB>();
          var query2 = psoList.OrderBy(obs => obs.fieldDB.fieldName).ThenByDescending(
            obs => obs.plantStandObservationDB.observationDateTicks);
          foreach (PlantStandObservationObject item in query2)
          {
            plantStandList.Add(item.plantStandObservationDB);
          }
        }
        else
        {
          plantStandList = plantStandList2;
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine("Exception in PlantStandList_ViewModel.GetPlantStands(): " + ex.Message);
      }
      return plantStandList;
    }

    public System.Windows.Input.ICommand CellPressed
    {
      get
      {
        return new Xamarin.Forms.Command<Object>(async (tag) =>
        {
          PlantStandObservationDB plantStand = tag as PlantStandObservationDB;
          if (plantStand != null)
          {
            await navigationState.navigationCoordinator.DisplayPlantStandObservationViewOnlyScreen(plantStand);
          }
        });
      }
    }

    public System.Windows.Input.ICommand AddButtonPressed
    {
      get
      {
        return new Xamarin.Forms.Command(async () =>
        {
          // The field comes through ?. so a list opened without args passes a null field to the
          // entry screen.
          await navigationState.navigationCoordinator.DisplayPlantStandObservationScreen(Guid.Empty.ToString(), true, _args?.field);
        });
      }
    }

    public System.Windows.Input.ICommand SortButtonPressed
    {
      get
      {
        // Toggles between the two orders, sets the label to the other order, and rebuilds the
        // cells.
        return new Xamarin.Forms.Command(() =>
        {
          if (_SortOrder.Equals(PlantStandList_SortOrder.Date))
          {
            _SortOrder = PlantStandList_SortOrder.FieldName;
            SortByString = "Sort By: Date";
          }
          else
          {
            _SortOrder = PlantStandList_SortOrder.Date;
            SortByString = "Sort By: Field";
          }
          this.RefreshData();
        });
      }
    }
  }

  /// <summary>
  /// A null field, or null args, shows stands from every field.
  /// </summary>
  public class PlantStandObservationList_Args
  {
    public FieldDB field { get; set; }
  }
}
