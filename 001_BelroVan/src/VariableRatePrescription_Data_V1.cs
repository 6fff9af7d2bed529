/*
 * Holds the V1 variable-rate prescription payload: crop and goal text, ten per-zone acreages and
 * yield goals, and five products, plus acre-weighted averages derived from them. Serialisation is
 * opt-in, so only the [JsonProperty] members reach ToJson. ReportDataVersion and the computed
 * properties are not written.
 */
using RenraTec.Models;
using Newtonsoft.Json;
using System;

namespace BelroVan
{
  [JsonObject(MemberSerialization.OptIn)]
  public class VariableRatePrescription_Data_V1 : IVariableRatePrescription_Data
  {
    public string ReportDataVersion { get; set; }

    [JsonProperty]
    public string Crop { get; set; }

    [JsonProperty]
    public string LastCrop { get; set; }

    [JsonProperty]
    public string YieldGoal { get; set; }

    [JsonProperty]
    public string ProteinGoal { get; set; }

    [JsonProperty]
    public string Notes { get; set; }

    [JsonProperty]
    public string MachineController { get; set; }

    [JsonProperty]
    public string PrescriptionFile { get; set; }

    [JsonProperty]
    public double[] ZoneAcres { get; set; }

    [JsonProperty]
    public Int32[] YieldGoals { get; set; }

    [JsonProperty]
    public VRMRProduct[] Products { get; set; }

    /// <summary>
    /// Sum of ZoneAcres, or 0 when the array is null.
    /// </summary>
    public double TotalAcres
    {
      get
      {
        double totalAcres = 0;
        if (ZoneAcres != null)
        {
          foreach (double acres in ZoneAcres)
            totalAcres += acres;
        }
        return totalAcres;
      }
    }

    /// <summary>
    /// Sizes the arrays to 10 zones and 5 products, which the averages below index directly.
    /// </summary>
    public VariableRatePrescription_Data_V1()
    {
      ReportDataVersion = "1.0.0.0";
      Crop = "";
      LastCrop = "";
      YieldGoal = "";
      ProteinGoal = "";
      Notes = "";
      MachineController = "";
      PrescriptionFile = "";
      ZoneAcres = new double[10];
      YieldGoals = new Int32[10];
      for (Int32 zone = 0; zone > 10; zone++)
      {
        ZoneAcres[zone] = 0;
        YieldGoals[zone] = 0;
      }
      Products = new VRMRProduct[5];
      for (Int32 prod = 0; prod < 5; prod++)
      {
        Products[prod] = new VRMRProduct();
      }
    }

    public string ToJson()
    {
      return JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Acre-weighted mean yield goal over zones 0 to 9. Zones of 10 and 30 acres with goals 40 and
    /// 60 give (400 + 1800) / 40 = 55. Returns 0 when there are no acres, and needs both arrays to
    /// hold at least 10 entries.
    /// </summary>
    public double YieldGoalAverage
    {
      get
      {
        double finalValue = 0;
        for (Int32 z = 0; z < 10; z++)
        {
          finalValue += Convert.ToDouble(YieldGoals[z]) * ZoneAcres[z];
        }
        if (TotalAcres > 0)
        {
          finalValue /= TotalAcres;
        }
        else
        {
          finalValue = 0;
        }
        return finalValue;

      }
    }

    /// <summary>
    /// For each product, the acre-weighted mean of its ZoneRates, or 0 when total acres are 0. Two
    /// 20-acre zones at rates 100 and 1 give (2000 + 0) / 40 = 50. Needs 5 products, each with at
    /// least 10 zone rates.
    /// </summary>
    public double[] ProductAverages
    {
      get
      {
        double totAcres = this.TotalAcres;
        double[] finalValue = new double[5];
        double[] summation = new double[5];

        for (Int32 prod = 0; prod < 5; prod++)
        {
          finalValue[prod] = 0;
        }

        for (Int32 z = 0; z < 10; z++)
        {
          double acs = this.ZoneAcres[z];
          for (Int32 prod = 0; prod < 5; prod++)
          {
            double value = this.Products[prod].ZoneRates[z];
            if (value == 1)
              value = 0; // Old null value converted to 0.
            summation[prod] += value * acs;
          }
        }
        for (Int32 prod = 0; prod < 5; prod++)
        {
          if (totAcres > 0)
          {
            finalValue[prod] = summation[prod] / totAcres;
          }
          else
          {
            finalValue[prod] = 0;
          }
        }
        return finalValue;
      }
    }
  }


}
