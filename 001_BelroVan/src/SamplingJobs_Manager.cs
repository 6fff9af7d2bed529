/*
 * Derives a soil-sampling status for each field from its soil-test work orders in a season, and
 * turns that status into a display colour and label. Both status methods apply the same
 * precedence. No work orders gives NotRequired, and any completed one gives Sampled. Failing that,
 * any consultant-approved order gives ReadyToSample, and otherwise the status is NeedsSampled. The
 * multi-field version runs one query and filters in memory, while the single-field version gets
 * its orders from field.SamplingJobs along with a company ID.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Data;
using SQLite;
using Xamarin.Forms;

namespace BelroVan
{
    public static class SamplingJobs_Manager
    {
        /// <summary>
        /// NotRequired shares the default branch, so any status not listed here also shows grey.
        /// </summary>
        public static Color ToColor(this SamplingJobStatus samplingJobStatus)
        {
            switch (samplingJobStatus)
            {
                case SamplingJobStatus.NeedsSampled:
                    return Color.Orange;
                case SamplingJobStatus.ReadyToSample:
                    return Color.Chartreuse;
                case SamplingJobStatus.Sampled:
                    return Color.Red;
                case SamplingJobStatus.NotRequired:
                default:
                    return Color.Gray;
            }
        }
        /// <summary>
        /// As with ToColor, any unlisted status falls to the NotRequired text.
        /// </summary>
        public static string ToText(this SamplingJobStatus samplingJobStatus)
        {
            switch (samplingJobStatus)
            {
                case SamplingJobStatus.NeedsSampled:
                    return "Needs Sampled";
                case SamplingJobStatus.ReadyToSample:
                    return "Ready to Sample";
                case SamplingJobStatus.Sampled:
                    return "Sampled";
                case SamplingJobStatus.NotRequired:
                default:
                    return "No Sampling Required";
            }
        }

        /// <summary>
        /// Loads every soil-test work order for the season once, then filters by fieldID per field
        /// instead of querying per field. The DESC ordering does not change the result, since only
        /// Any is applied. Listing the same FieldDB instance twice in fields makes Dictionary.Add
        /// throw.
        /// </summary>
        public static Dictionary<FieldDB,SamplingJobStatus> GetSamplingJobsStatusForFields(UserDatabase userDatabase,string season,List<FieldDB> fields)
        {
            Dictionary<FieldDB, SamplingJobStatus> ret = new Dictionary<FieldDB, SamplingJobStatus>();

            List<FieldWorkOrderDB> tempFWODBs = userDatabase.getCon().Query<FieldWorkOrderDB>("select * from FieldWorkOrderDB where isSoilTestWorkOrder=1 and season=? ORDER BY workOrderDate DESC;", season);
            foreach (FieldDB field in fields)
            {
                List<FieldWorkOrderDB> fwodbs = tempFWODBs.Where(t => t.fieldID == field.fieldID).ToList();
                SamplingJobStatus samplingJobStatus = SamplingJobStatus.NotRequired;
                if (fwodbs.Count > 0)
                {
                    samplingJobStatus = SamplingJobStatus.NeedsSampled;
                    // Completion wins over approval: a field with one approved order and one
                    // completed order is Sampled.
                    if (fwodbs.Any(t => t.completed || t.completedWithChanges))
                    {
                        samplingJobStatus = SamplingJobStatus.Sampled;
                    }
                    else if (fwodbs.Any(t => t.approvedByConsultant))
                    {
                        samplingJobStatus = SamplingJobStatus.ReadyToSample;
                    }
                }
                ret.Add(field,samplingJobStatus);
            }
            return ret;
        }

        public static SamplingJobStatus GetSamplingJobsStatusForField(UserDatabase userDatabase, string season, FieldDB field,string companyID)
        {
            SamplingJobStatus samplingJobStatus = SamplingJobStatus.NotRequired;
            // The orders come from field.SamplingJobs, which also takes companyID, so the set
            // checked here can differ from the season-only query above.
            List<FieldWorkOrderDB> fwodbs = field.SamplingJobs(userDatabase,season,companyID);
            if (fwodbs.Count > 0)
            {
                samplingJobStatus = SamplingJobStatus.NeedsSampled;
                if (fwodbs.Any(t => t.completed || t.completedWithChanges))
                {
                    samplingJobStatus = SamplingJobStatus.Sampled;
                }
                else if (fwodbs.Any(t => t.approvedByConsultant))
                {
                    samplingJobStatus = SamplingJobStatus.ReadyToSample;
                }
            }
            return samplingJobStatus;
        }

    }
}
