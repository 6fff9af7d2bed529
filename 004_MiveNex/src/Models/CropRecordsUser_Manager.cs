/*
 * Adds extension methods to CropRecordsUser that each await one call on the user's Hub object and
 * turn the returned transfer records into app-side model objects. Most methods follow the same
 * path: create an empty list, await the hub call, loop over the returned records, build a model
 * seeded with the same CropRecordsUser, copy fields across and return the list. The only state the
 * methods read is on the user passed in: its Hub, plus platform and clientDeviceID in
 * SetFirebaseToken. Every model built here receives that same user instance. The class keeps no
 * state of its own, and no method here must be called before another.
 */
using MiveNex.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace MiveNex.Models
{
    /// <summary>
    /// Static because C# extension methods must live in a non-generic static class, which lets
    /// callers write user.Farms() instead of passing the user in explicitly.
    /// </summary>
    public static class CropRecordsUser_Manager
    {
        #region Lorriria API

        /// <summary>
        /// Passes msg straight through to the hub and returns whatever string the hub answers, with
        /// no wrapping or checking.
        /// </summary>
        public static async Task<string> TestHub(this CropRecordsUser cropRecordsUser, string msg)
        {
            return await cropRecordsUser.Hub.TestHub(msg);
        }

        /// <summary>
        /// Builds one Farm per record from GetFarms_CRAPI, so an empty hub list yields an empty
        /// result. The list is not null-checked, so a null reply from the hub surfaces as an
        /// exception from the foreach.
        /// </summary>
        public static async Task<List<Farm>> Farms(this CropRecordsUser cropRecordsUser)
        {
            List<Farm> retval = new List<Farm>();
            List<CRFarm> crfarms = await cropRecordsUser.Hub.GetFarms_CRAPI();
            foreach (CRFarm farm_Obj in crfarms)
            {
                // Each Farm is given the same user, and only FarmName and FarmID are copied onto
                // it from the hub record.
                Farm farm = new Farm(cropRecordsUser);
                farm.FarmName = farm_Obj.FarmName;
                farm.FarmID = farm_Obj.FarmID;
                retval.Add(farm);
            }
            return retval;
        }

        /// <summary>
        /// Wraps the hub's contact details record in a ContactDetails model without checking it, so
        /// a null reply is handed to the ContactDetails constructor as it is.
        /// </summary>
        public static async Task<ContactDetails> GetContactDetails(this CropRecordsUser cropRecordsUser)
        {
            CRContactDetails_V1 result = await cropRecordsUser.Hub.GetContactDetails();
            return new ContactDetails(cropRecordsUser, result);
        }

        public static async Task<List<Conversation>> GetConversations(this CropRecordsUser cropRecordsUser)
        {
            List<Conversation> retval = new List<Conversation>();
            // The hub is always asked with the fixed arguments 0, 0 and false; callers have no way
            // to change them through this method.
            List<Conversation_V1> conversations = await cropRecordsUser.Hub.GetConversations(0,0,false);
            foreach (Conversation_V1 convo in conversations)
            {
                retval.Add( new Conversation(cropRecordsUser, convo));
            }
            return retval;
        }

        /// <summary>
        /// Creates a conversation on the hub and wraps the reply, passing channel through so the
        /// same call makes either kind.
        /// </summary>
        public static async Task<Conversation> AddNewConversation(this CropRecordsUser cropRecordsUser, bool channel)
        {
            // The id is a fresh Guid and the title is "New Conversation " plus the local time
            // formatted yyyyMMdd HH:mm, so two calls in the same minute get the same title but
            // different ids. The two false flags are sent unchanged on every call.
            Conversation_V1 convo = await cropRecordsUser.Hub.AddEditConversation(Guid.NewGuid(), "New Conversation " + DateTime.Now.ToString("yyyyMMdd HH:mm"), false, false, channel);
            // A null reply from AddEditConversation is returned as null rather than as an empty
            // Conversation, so callers need a null check.
            if (convo != null)
                return new Conversation(cropRecordsUser, convo);
            else
                return null;
        }

        /// <summary>
        /// Unlike AddNewConversation, this always returns a model: the JDOrg is built before the
        /// hub call, so a null reply leaves it with whatever defaults its constructor sets, and
        /// callers cannot use a null return to spot a missing org.
        /// </summary>
        public static async Task<JDOrg> JDOrg(this CropRecordsUser cropRecordsUser)
        {
            JDOrg retval = new JDOrg(cropRecordsUser);
            CRJDOrg_Result_V1 retvalresult = await cropRecordsUser.Hub.GetJDOrg();
            // Only JDOrgName, JDMember and JDOrgType are copied, and only when the hub answered
            // with a record.
            if (retvalresult != null)
            {
                retval.JDOrgName = retvalresult.JDOrgName;
                retval.JDMember = retvalresult.JDMember;
                retval.JDOrgType = retvalresult.JDOrgType;
            }
            return retval;
        }

        /// <summary>
        /// startDate and endDate are ints passed unchanged to GetJDOrgWeeklyStats; their encoding
        /// is set by the hub, not checked or converted here.
        /// </summary>
        public static async Task<List<JDOrgWeeklyStats>> JDOrgWeeklyStats(this CropRecordsUser cropRecordsUser, int startDate, int endDate)
        {
            List<JDOrgWeeklyStats> retval = new List<JDOrgWeeklyStats>();
            // The hub returns the shared CRJDOrgStats record type for weekly, monthly and yearly
            // queries, so a field added to it has to be copied in all three methods to reach the
            // models.
            List<CRJDOrgStats> jd_weeklyStats = await cropRecordsUser.Hub.GetJDOrgWeeklyStats(startDate, endDate);
            foreach (CRJDOrgStats crJDOrgStats in jd_weeklyStats)
            {
                // Each record becomes one JDOrgWeeklyStats, field for field, in the order the hub
                // returned them; nothing is sorted, filtered or totalled here.
                JDOrgWeeklyStats wStat = new JDOrgWeeklyStats(cropRecordsUser);
                wStat.StatsDate = crJDOrgStats.StatsDate;
                wStat.StatsDuration = crJDOrgStats.StatsDuration;
                wStat.Complete = crJDOrgStats.Complete;
                wStat.TotalCombines = crJDOrgStats.TotalCombines;
                wStat.TotalSprayers = crJDOrgStats.TotalSprayers;
                wStat.TotalTractors = crJDOrgStats.TotalTractors;
                wStat.TotalEngineHours = crJDOrgStats.TotalEngineHours;
                wStat.TotalWorkHours = crJDOrgStats.TotalWorkHours;
                wStat.TotalTransportHours = crJDOrgStats.TotalTransportHours;
                wStat.TotalPeriodFuel = crJDOrgStats.TotalPeriodFuel;
                wStat.TotalPeriodDef = crJDOrgStats.TotalPeriodDef;
                wStat.TotalPeriodEngineHours = crJDOrgStats.TotalPeriodEngineHours;
                wStat.TotalPeriodChopperHours = crJDOrgStats.TotalPeriodChopperHours;
                wStat.TotalPeriodSeparatorHours = crJDOrgStats.TotalPeriodSeparatorHours;
                wStat.TotalAcres = crJDOrgStats.TotalAcres;
                retval.Add(wStat);
            }
            return retval;
        }

        /// <summary>
        /// Same mapping as JDOrgWeeklyStats, but calls GetJDOrgMonthlyStats and builds
        /// JDOrgMonthlyStats models from the same CRJDOrgStats fields.
        /// </summary>
        public static async Task<List<JDOrgMonthlyStats>> JDOrgMonthlyStats(this CropRecordsUser cropRecordsUser, int startDate, int endDate)
        {
            List<JDOrgMonthlyStats> retval = new List<JDOrgMonthlyStats>();
            List<CRJDOrgStats> jd_monthlyStats = await cropRecordsUser.Hub.GetJDOrgMonthlyStats(startDate, endDate);
            foreach (CRJDOrgStats crJDOrgStats in jd_monthlyStats)
            {
                // Keep this field list in step with the weekly and yearly copies, since all three
                // read the same record type.
                JDOrgMonthlyStats mStat = new JDOrgMonthlyStats(cropRecordsUser);
                mStat.StatsDate = crJDOrgStats.StatsDate;
                mStat.StatsDuration = crJDOrgStats.StatsDuration;
                mStat.Complete = crJDOrgStats.Complete;
                mStat.TotalCombines = crJDOrgStats.TotalCombines;
                mStat.TotalSprayers = crJDOrgStats.TotalSprayers;
                mStat.TotalTractors = crJDOrgStats.TotalTractors;
                mStat.TotalEngineHours = crJDOrgStats.TotalEngineHours;
                mStat.TotalWorkHours = crJDOrgStats.TotalWorkHours;
                mStat.TotalTransportHours = crJDOrgStats.TotalTransportHours;
                mStat.TotalPeriodFuel = crJDOrgStats.TotalPeriodFuel;
                mStat.TotalPeriodDef = crJDOrgStats.TotalPeriodDef;
                mStat.TotalPeriodEngineHours = crJDOrgStats.TotalPeriodEngineHours;
                mStat.TotalPeriodChopperHours = crJDOrgStats.TotalPeriodChopperHours;
                mStat.TotalPeriodSeparatorHours = crJDOrgStats.TotalPeriodSeparatorHours;
                mStat.TotalAcres = crJDOrgStats.TotalAcres;
                retval.Add(mStat);
            }
            return retval;
        }

        /// <summary>
        /// Same mapping again for the yearly query; an empty hub list gives an empty result, and a
        /// null list makes the foreach throw.
        /// </summary>
        public static async Task<List<JDOrgYearlyStats>> JDOrgYearlyStats(this CropRecordsUser cropRecordsUser, int startDate, int endDate)
        {
            List<JDOrgYearlyStats> retval = new List<JDOrgYearlyStats>();
            List<CRJDOrgStats> jd_yearlyStats = await cropRecordsUser.Hub.GetJDOrgYearlyStats(startDate, endDate);
            foreach (CRJDOrgStats crJDOrgStats in jd_yearlyStats)
            {
                JDOrgYearlyStats yStat = new JDOrgYearlyStats(cropRecordsUser);
                yStat.StatsDate = crJDOrgStats.StatsDate;
                yStat.StatsDuration = crJDOrgStats.StatsDuration;
                yStat.Complete = crJDOrgStats.Complete;
                yStat.TotalCombines = crJDOrgStats.TotalCombines;
                yStat.TotalSprayers = crJDOrgStats.TotalSprayers;
                yStat.TotalTractors = crJDOrgStats.TotalTractors;
                yStat.TotalEngineHours = crJDOrgStats.TotalEngineHours;
                yStat.TotalWorkHours = crJDOrgStats.TotalWorkHours;
                yStat.TotalTransportHours = crJDOrgStats.TotalTransportHours;
                yStat.TotalPeriodFuel = crJDOrgStats.TotalPeriodFuel;
                yStat.TotalPeriodDef = crJDOrgStats.TotalPeriodDef;
                yStat.TotalPeriodEngineHours = crJDOrgStats.TotalPeriodEngineHours;
                yStat.TotalPeriodChopperHours = crJDOrgStats.TotalPeriodChopperHours;
                yStat.TotalPeriodSeparatorHours = crJDOrgStats.TotalPeriodSeparatorHours;
                yStat.TotalAcres = crJDOrgStats.TotalAcres;
                retval.Add(yStat);
            }
            return retval;
        }

        /// <summary>
        /// statsDate is a single int passed unchanged to the hub; the leaderboard records add
        /// StatsAreForThisUser, Ranking and CompanyName on top of the org stats fields.
        /// </summary>
        public static async Task<List<JDOrgWeeklyLeaderboard>> JDOrgWeeklyLeaderboard(this CropRecordsUser cropRecordsUser, int statsDate)
        {
            List<JDOrgWeeklyLeaderboard> retval = new List<JDOrgWeeklyLeaderboard>();
            List<CRJDOrgLeaderboardStats> jd_weeklyStats = await cropRecordsUser.Hub.GetJDOrgWeeklyLeaderboard(statsDate);
            // Ranking is copied from the hub, not worked out here, and the list keeps the hub's
            // order, so callers that need rank order should not rely on anything this method does.
            foreach (CRJDOrgLeaderboardStats crJDOrgStats in jd_weeklyStats)
            {
                JDOrgWeeklyLeaderboard wStat = new JDOrgWeeklyLeaderboard(cropRecordsUser);
                // StatsAreForThisUser comes from the hub for each row, which lets the caller pick
                // out its own row without comparing company names.
                wStat.StatsAreForThisUser = crJDOrgStats.StatsAreForThisUser;
                wStat.Ranking = crJDOrgStats.Ranking;
                wStat.CompanyName = crJDOrgStats.CompanyName;
                wStat.StatsDate = crJDOrgStats.StatsDate;
                wStat.StatsDuration = crJDOrgStats.StatsDuration;
                wStat.Complete = crJDOrgStats.Complete;
                wStat.TotalCombines = crJDOrgStats.TotalCombines;
                wStat.TotalSprayers = crJDOrgStats.TotalSprayers;
                wStat.TotalTractors = crJDOrgStats.TotalTractors;
                wStat.TotalEngineHours = crJDOrgStats.TotalEngineHours;
                wStat.TotalWorkHours = crJDOrgStats.TotalWorkHours;
                wStat.TotalTransportHours = crJDOrgStats.TotalTransportHours;
                wStat.TotalPeriodFuel = crJDOrgStats.TotalPeriodFuel;
                wStat.TotalPeriodDef = crJDOrgStats.TotalPeriodDef;
                wStat.TotalPeriodEngineHours = crJDOrgStats.TotalPeriodEngineHours;
                wStat.TotalPeriodChopperHours = crJDOrgStats.TotalPeriodChopperHours;
                wStat.TotalPeriodSeparatorHours = crJDOrgStats.TotalPeriodSeparatorHours;
                wStat.TotalAcres = crJDOrgStats.TotalAcres;
                retval.Add(wStat);
            }
            return retval;
        }

        /// <summary>
        /// Monthly counterpart of JDOrgWeeklyLeaderboard, with the same CRJDOrgLeaderboardStats
        /// fields copied in the same order.
        /// </summary>
        public static async Task<List<JDOrgMonthlyLeaderboard>> JDOrgMonthlyLeaderboard(this CropRecordsUser cropRecordsUser, int statsDate)
        {
            List<JDOrgMonthlyLeaderboard> retval = new List<JDOrgMonthlyLeaderboard>();
            List<CRJDOrgLeaderboardStats> jd_monthlyStats = await cropRecordsUser.Hub.GetJDOrgMonthlyLeaderboard(statsDate);
            foreach (CRJDOrgLeaderboardStats crJDOrgStats in jd_monthlyStats)
            {
                // Keep this copy list matched with the weekly and yearly leaderboard methods,
                // since all three read CRJDOrgLeaderboardStats.
                JDOrgMonthlyLeaderboard mStat = new JDOrgMonthlyLeaderboard(cropRecordsUser);
                mStat.StatsAreForThisUser = crJDOrgStats.StatsAreForThisUser;
                mStat.Ranking = crJDOrgStats.Ranking;
                mStat.CompanyName = crJDOrgStats.CompanyName;
                mStat.StatsDate = crJDOrgStats.StatsDate;
                mStat.StatsDuration = crJDOrgStats.StatsDuration;
                mStat.Complete = crJDOrgStats.Complete;
                mStat.TotalCombines = crJDOrgStats.TotalCombines;
                mStat.TotalSprayers = crJDOrgStats.TotalSprayers;
                mStat.TotalTractors = crJDOrgStats.TotalTractors;
                mStat.TotalEngineHours = crJDOrgStats.TotalEngineHours;
                mStat.TotalWorkHours = crJDOrgStats.TotalWorkHours;
                mStat.TotalTransportHours = crJDOrgStats.TotalTransportHours;
                mStat.TotalPeriodFuel = crJDOrgStats.TotalPeriodFuel;
                mStat.TotalPeriodDef = crJDOrgStats.TotalPeriodDef;
                mStat.TotalPeriodEngineHours = crJDOrgStats.TotalPeriodEngineHours;
                mStat.TotalPeriodChopperHours = crJDOrgStats.TotalPeriodChopperHours;
                mStat.TotalPeriodSeparatorHours = crJDOrgStats.TotalPeriodSeparatorHours;
                mStat.TotalAcres = crJDOrgStats.TotalAcres;
                retval.Add(mStat);
            }
            return retval;
        }

        /// <summary>
        /// Yearly counterpart of the org leaderboard methods; only the hub method and the model
        /// type differ.
        /// </summary>
        public static async Task<List<JDOrgYearlyLeaderboard>> JDOrgYearlyLeaderboard(this CropRecordsUser cropRecordsUser, int statsDate)
        {
            List<JDOrgYearlyLeaderboard> retval = new List<JDOrgYearlyLeaderboard>();
            List<CRJDOrgLeaderboardStats> jd_yearlyStats = await cropRecordsUser.Hub.GetJDOrgYearlyLeaderboard(statsDate);
            foreach (CRJDOrgLeaderboardStats crJDOrgStats in jd_yearlyStats)
            {
                JDOrgYearlyLeaderboard yStat = new JDOrgYearlyLeaderboard(cropRecordsUser);
                yStat.StatsAreForThisUser = crJDOrgStats.StatsAreForThisUser;
                yStat.Ranking = crJDOrgStats.Ranking;
                yStat.CompanyName = crJDOrgStats.CompanyName;
                yStat.StatsDate = crJDOrgStats.StatsDate;
                yStat.StatsDuration = crJDOrgStats.StatsDuration;
                yStat.Complete = crJDOrgStats.Complete;
                yStat.TotalCombines = crJDOrgStats.TotalCombines;
                yStat.TotalSprayers = crJDOrgStats.TotalSprayers;
                yStat.TotalTractors = crJDOrgStats.TotalTractors;
                yStat.TotalEngineHours = crJDOrgStats.TotalEngineHours;
                yStat.TotalWorkHours = crJDOrgStats.TotalWorkHours;
                yStat.TotalTransportHours = crJDOrgStats.TotalTransportHours;
                yStat.TotalPeriodFuel = crJDOrgStats.TotalPeriodFuel;
                yStat.TotalPeriodDef = crJDOrgStats.TotalPeriodDef;
                yStat.TotalPeriodEngineHours = crJDOrgStats.TotalPeriodEngineHours;
                yStat.TotalPeriodChopperHours = crJDOrgStats.TotalPeriodChopperHours;
                yStat.TotalPeriodSeparatorHours = crJDOrgStats.TotalPeriodSeparatorHours;
                yStat.TotalAcres = crJDOrgStats.TotalAcres;
                retval.Add(yStat);
            }
            return retval;
        }

        /// <summary>
        /// category and sortBy are passed to the hub as given, so any filtering and ordering of the
        /// machine list happens there; this method only copies fields across.
        /// </summary>
        public static async Task<List<JDMachineWeeklyLeaderboard>> JDMachineWeeklyLeaderboard(this CropRecordsUser cropRecordsUser, int statsDate, string category, string sortBy)
        {
            List<JDMachineWeeklyLeaderboard> retval = new List<JDMachineWeeklyLeaderboard>();
            // CRJDMachineLeaderboardStats carries per-machine fields such as MachineName, Make,
            // Model, ModelYear and Category instead of the machine counts in the org stats, so
            // TotalCombines, TotalSprayers and TotalTractors are not set on these models.
            List<CRJDMachineLeaderboardStats> leaderboardStats = await cropRecordsUser.Hub.GetJDOrgWeeklyMachineLeaderboard(statsDate, category, sortBy);
            foreach (CRJDMachineLeaderboardStats leaderStat in leaderboardStats)
            {
                JDMachineWeeklyLeaderboard mwStat = new JDMachineWeeklyLeaderboard(cropRecordsUser);
                mwStat.StatsAreForThisUser = leaderStat.StatsAreForThisUser;
                mwStat.Ranking = leaderStat.Ranking;
                mwStat.CompanyName = leaderStat.CompanyName;
                mwStat.StatsDate = leaderStat.StatsDate;
                mwStat.StatsDuration = leaderStat.StatsDuration;
                mwStat.Complete = leaderStat.Complete;
                mwStat.MachineName = leaderStat.MachineName;
                mwStat.Make = leaderStat.Make;
                mwStat.Model = leaderStat.Model;
                mwStat.ModelYear = leaderStat.ModelYear;
                mwStat.Category = leaderStat.Category;
                mwStat.TotalEngineHours = leaderStat.TotalEngineHours;
                mwStat.TotalWorkHours = leaderStat.TotalWorkHours;
                mwStat.TotalTransportHours = leaderStat.TotalTransportHours;
                mwStat.TotalPeriodFuel = leaderStat.TotalPeriodFuel;
                mwStat.TotalPeriodDef = leaderStat.TotalPeriodDef;
                mwStat.TotalPeriodEngineHours = leaderStat.TotalPeriodEngineHours;
                mwStat.TotalPeriodChopperHours = leaderStat.TotalPeriodChopperHours;
                mwStat.TotalPeriodSeparatorHours = leaderStat.TotalPeriodSeparatorHours;
                mwStat.TotalAcres = leaderStat.TotalAcres;
                // AcresPerEngineHour is copied from the hub rather than derived here from
                // TotalAcres and an hours total, so it stays whatever the hub computed.
                mwStat.AcresPerEngineHour = leaderStat.AcresPerEngineHour;
                retval.Add(mwStat);
            }
            return retval;
        }

        /// <summary>
        /// Monthly version of JDMachineWeeklyLeaderboard; the same category and sortBy strings go
        /// straight to GetJDOrgMonthlyMachineLeaderboard.
        /// </summary>
        public static async Task<List<JDMachineMonthlyLeaderboard>> JDMachineMonthlyLeaderboard(this CropRecordsUser cropRecordsUser, int statsDate, string category, string sortBy)
        {
            List<JDMachineMonthlyLeaderboard> retval = new List<JDMachineMonthlyLeaderboard>();
            List<CRJDMachineLeaderboardStats> leaderboardStats = await cropRecordsUser.Hub.GetJDOrgMonthlyMachineLeaderboard(statsDate, category, sortBy);
            foreach (CRJDMachineLeaderboardStats leaderStat in leaderboardStats)
            {
                // The model type is JDMachineMonthlyLeaderboard, but the field list is identical
                // to the weekly and yearly versions and must change with them.
                JDMachineMonthlyLeaderboard mwStat = new JDMachineMonthlyLeaderboard(cropRecordsUser);
                mwStat.StatsAreForThisUser = leaderStat.StatsAreForThisUser;
                mwStat.Ranking = leaderStat.Ranking;
                mwStat.CompanyName = leaderStat.CompanyName;
                mwStat.StatsDate = leaderStat.StatsDate;
                mwStat.StatsDuration = leaderStat.StatsDuration;
                mwStat.Complete = leaderStat.Complete;
                mwStat.MachineName = leaderStat.MachineName;
                mwStat.Make = leaderStat.Make;
                mwStat.Model = leaderStat.Model;
                mwStat.ModelYear = leaderStat.ModelYear;
                mwStat.Category = leaderStat.Category;
                mwStat.TotalEngineHours = leaderStat.TotalEngineHours;
                mwStat.TotalWorkHours = leaderStat.TotalWorkHours;
                mwStat.TotalTransportHours = leaderStat.TotalTransportHours;
                mwStat.TotalPeriodFuel = leaderStat.TotalPeriodFuel;
                mwStat.TotalPeriodDef = leaderStat.TotalPeriodDef;
                mwStat.TotalPeriodEngineHours = leaderStat.TotalPeriodEngineHours;
                mwStat.TotalPeriodChopperHours = leaderStat.TotalPeriodChopperHours;
                mwStat.TotalPeriodSeparatorHours = leaderStat.TotalPeriodSeparatorHours;
                mwStat.TotalAcres = leaderStat.TotalAcres;
                mwStat.AcresPerEngineHour = leaderStat.AcresPerEngineHour;
                retval.Add(mwStat);
            }
            return retval;
        }

        /// <summary>
        /// Yearly version of the machine leaderboard, calling GetJDOrgYearlyMachineLeaderboard with
        /// the same three arguments.
        /// </summary>
        public static async Task<List<JDMachineYearlyLeaderboard>> JDMachineYearlyLeaderboard(this CropRecordsUser cropRecordsUser, int statsDate, string category, string sortBy)
        {
            List<JDMachineYearlyLeaderboard> retval = new List<JDMachineYearlyLeaderboard>();
            List<CRJDMachineLeaderboardStats> leaderboardStats = await cropRecordsUser.Hub.GetJDOrgYearlyMachineLeaderboard(statsDate, category, sortBy);
            foreach (CRJDMachineLeaderboardStats leaderStat in leaderboardStats)
            {
                JDMachineYearlyLeaderboard mwStat = new JDMachineYearlyLeaderboard(cropRecordsUser);
                mwStat.StatsAreForThisUser = leaderStat.StatsAreForThisUser;
                mwStat.Ranking = leaderStat.Ranking;
                mwStat.CompanyName = leaderStat.CompanyName;
                mwStat.StatsDate = leaderStat.StatsDate;
                mwStat.StatsDuration = leaderStat.StatsDuration;
                mwStat.Complete = leaderStat.Complete;
                mwStat.MachineName = leaderStat.MachineName;
                mwStat.Make = leaderStat.Make;
                mwStat.Model = leaderStat.Model;
                mwStat.ModelYear = leaderStat.ModelYear;
                mwStat.Category = leaderStat.Category;
                mwStat.TotalEngineHours = leaderStat.TotalEngineHours;
                mwStat.TotalWorkHours = leaderStat.TotalWorkHours;
                mwStat.TotalTransportHours = leaderStat.TotalTransportHours;
                mwStat.TotalPeriodFuel = leaderStat.TotalPeriodFuel;
                mwStat.TotalPeriodDef = leaderStat.TotalPeriodDef;
                mwStat.TotalPeriodEngineHours = leaderStat.TotalPeriodEngineHours;
                mwStat.TotalPeriodChopperHours = leaderStat.TotalPeriodChopperHours;
                mwStat.TotalPeriodSeparatorHours = leaderStat.TotalPeriodSeparatorHours;
                mwStat.TotalAcres = leaderStat.TotalAcres;
                mwStat.AcresPerEngineHour = leaderStat.AcresPerEngineHour;
                retval.Add(mwStat);
            }
            return retval;
        }


        /// <summary>
        /// Builds one LinkedAccount per entry, copying only LinkedAccountType and
        /// LinkedAccountUserName.
        /// </summary>
        public static async Task<List<LinkedAccount>> LinkedAccounts(this CropRecordsUser cropRecordsUser)
        {
            List<LinkedAccount> retval = new List<LinkedAccount>();
            GetLinkedAccounts_Result_V1 linkedAccounts = await cropRecordsUser.Hub.GetLinkedAccounts();
            // The loop reads the LinkedAccounts list inside the result object, so both the result
            // and that list must be non-null; an empty list gives an empty result.
            foreach (LinkedAccount_Result_V1 linkedAccount_Result in linkedAccounts.LinkedAccounts)
            {
                LinkedAccount linkedAccountObj = new LinkedAccount(cropRecordsUser);
                linkedAccountObj.LinkedAccountType = linkedAccount_Result.LinkedAccountType;
                linkedAccountObj.LinkedAccountUserName = linkedAccount_Result.LinkedAccountUserName;
                retval.Add(linkedAccountObj);
            }
            return retval;
        }

        public static async Task<string> GetLinkJohnDeereAccountURL(this CropRecordsUser cropRecordsUser)
        {
            string retval = "";
            // The empty-string start value is always overwritten by the hub's reply, so the method
            // returns exactly what the hub returns, null included.
            retval = await cropRecordsUser.Hub.GetLinkJohnDeereAccountURL();
            return retval;
        }

        public static async Task<string> Test4(this CropRecordsUser cropRecordsUser)
        {
            // Passes the hub's string reply straight back to the caller.
            string test4result = await cropRecordsUser.Hub.Test4();
            return test4result;
        }
        /// <summary>
        /// Calls the hub's SendMessage with the user name and message; being void, it gives the
        /// caller no result or completion to wait on.
        /// </summary>
        public static void SendMessage(this CropRecordsUser cropRecordsUser, string userName, string message)
        {
            cropRecordsUser.Hub.SendMessage(userName, message);
        }

        public static async Task<List<OtherUser>> GetOtherUsers(this CropRecordsUser cropRecordsUser)
        {
            List<OtherUser> retval = new List<OtherUser>();
            // Each OtherUser_V1 record is handed whole to the OtherUser constructor along with the
            // user, so any field mapping happens there.
            List<OtherUser_V1> otherUsers = await cropRecordsUser.Hub.GetOtherUsers();
            foreach (OtherUser_V1 otherUser in otherUsers)
            {
                retval.Add(new OtherUser(cropRecordsUser, otherUser));
            }
            return retval;
        }

        /// <summary>
        /// searchString is passed unchanged to GetOtherPublicUsers, and every record returned is
        /// wrapped with no local filtering.
        /// </summary>
        public static async Task<List<OtherUser>> GetOtherPublicUsers(this CropRecordsUser cropRecordsUser, string searchString)
        {
            List<OtherUser> retval = new List<OtherUser>();
            List<OtherUser_V1> otherUsers = await cropRecordsUser.Hub.GetOtherPublicUsers(searchString);
            foreach (OtherUser_V1 otherUser in otherUsers)
            {
                retval.Add(new OtherUser(cropRecordsUser, otherUser));
            }
            return retval;
        }

        public static async Task<List<OtherConversation>> GetOtherConversations(this CropRecordsUser cropRecordsUser, string searchString)
        {
            List<OtherConversation> retval = new List<OtherConversation>();
            // Calls the hub with 0, 0 and an empty string, and each returned record is wrapped in
            // an OtherConversation with the user.
            List<OtherConversation_V1> otherconversations = await cropRecordsUser.Hub.GetOtherConversations(0, 0, "");
            foreach (OtherConversation_V1 otherconversation in otherconversations)
            {
                retval.Add(new OtherConversation(cropRecordsUser, otherconversation));
            }
            return retval;
        }

        public static async Task<List<Channel>> GetChannels(this CropRecordsUser cropRecordsUser)
        {
            List<Channel> retval = new List<Channel>();
            // The hub is always asked with 0 and 0, and each Channel_V1 is wrapped in a Channel
            // model.
            List<Channel_V1> channels = await cropRecordsUser.Hub.GetChannels(0, 0);
            foreach (Channel_V1 channel in channels)
            {
                retval.Add(new Channel(cropRecordsUser, channel));
            }
            return retval;
        }

        public static async Task<List<ConversationInvite>> GetConversationInvites(this CropRecordsUser cropRecordsUser)
        {
            List<ConversationInvite> retval = new List<ConversationInvite>();
            // Each invite record is wrapped in a ConversationInvite; an empty reply gives an empty
            // list.
            List<ConversationInvite_V1> invites = await cropRecordsUser.Hub.GetConversationInvites();
            foreach (ConversationInvite_V1 invite in invites)
            {
                retval.Add(new ConversationInvite(cropRecordsUser, invite));
            }
            return retval;
        }

        /// <summary>
        /// Registers a push token for this device with the hub and returns the hub's success flag.
        /// </summary>
        public static async Task<bool> SetFirebaseToken(this CropRecordsUser cropRecordsUser, string token, Guid deviceID)
        {
            // Every platform value other than iOS and Android, not only Windows, falls back to
            // "Windows", so a new Platform member would be reported as Windows until it gets its
            // own branch.
            string platformString = "Windows";//Windows, iOS, Android
            if (cropRecordsUser.platform == Platform.iOS)
            {
                platformString = "iOS";
            }
            else if (cropRecordsUser.platform == Platform.Android) //android
            {
                platformString = "Android";
            }
            // Both the user's clientDeviceID and the deviceID argument are sent, in that order,
            // alongside the platform string and token; they are separate values and one does not
            // stand in for the other.
            return await cropRecordsUser.Hub.SetFirebaseToken(cropRecordsUser.clientDeviceID, platformString, token, deviceID);
        }

        /// <summary>
        /// Never throws to its caller: any exception is written to debug output and null is
        /// returned, as is null when the hub gives no connection details, so callers must check for
        /// null.
        /// </summary>
        public static async Task<ConferenceCall> StartConferenceCall(this CropRecordsUser cropRecordsUser, string callTo, List<StartConferenceCall_Request_User_V1> users, bool video, List<Guid> supportCallGroupIDs = null, string provider = "")
        {
            ConferenceCall retval = null;
            try
            {
                List<StartConferenceCall_Request_User_V1> otherUserIDs = new List<StartConferenceCall_Request_User_V1>();
                // Removes repeated users by UserID and keeps the first entry for each, so users A,
                // B, A become A, B; the hub never sees one user twice.
                foreach (StartConferenceCall_Request_User_V1 otherUser in users)
                {
                    if (!otherUserIDs.Any(t => t.UserID == otherUser.UserID))
                    {
                        otherUserIDs.Add(otherUser);
                    }
                }
                // A null supportCallGroupIDs, the default, is replaced with an empty list so the
                // hub always gets a list object.
                if (supportCallGroupIDs == null)
                {
                    supportCallGroupIDs = new List<Guid>();
                }
                // provider defaults to an empty string and is passed through unchanged with the
                // deduplicated users, the video flag and the group ids.
                StartConferenceCall_ConnectionDetails connectionDetails = await cropRecordsUser.Hub.StartConferenceCall(otherUserIDs, video, supportCallGroupIDs, provider);
                if (connectionDetails != null)
                {
                    // callTo is not sent to the hub; it is only given to the ConferenceCall model
                    // together with the returned connection details.
                    retval = new ConferenceCall(cropRecordsUser, connectionDetails, callTo);
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("Error at CropRecordsUser_Manager StartConferenceCall connectionDetails == null");
                }
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.WriteLine("Error at CropRecordsUser_Manager StartConferenceCall " + Ex.ToString());
            }
            return retval;
        }

        public static async Task<List<SupportCallGroup>> GetSupportCallGroups(this CropRecordsUser cropRecordsUser)
        {
            List<SupportCallGroup> retval = new List<SupportCallGroup>();
            // The hub is called with 0, and each group record becomes a SupportCallGroup tied to
            // this user.
            List<SupportCallGroup_V1> supportcallgroups = await cropRecordsUser.Hub.GetSupportCallGroups(0);
            foreach (SupportCallGroup_V1 supportcallgroup in supportcallgroups)
            {
                retval.Add(new SupportCallGroup(cropRecordsUser, supportcallgroup));
            }
            return retval;
        }

        public static async Task<List<SupportCallGroup>> GetSupportCallGroupsForUsersOrganization(this CropRecordsUser cropRecordsUser)
        {
            List<SupportCallGroup> retval = new List<SupportCallGroup>();
            // Same mapping as GetSupportCallGroups but against the hub's organization-scoped
            // query, again with 0.
            List<SupportCallGroup_V1> supportcallgroups = await cropRecordsUser.Hub.GetSupportCallGroupsForUsersOrganization(0);
            foreach (SupportCallGroup_V1 supportcallgroup in supportcallgroups)
            {
                retval.Add(new SupportCallGroup(cropRecordsUser, supportcallgroup));
            }
            return retval;
        }

        /// <summary>
        /// Returns null in two cases: when the hub gives no record, and when the record's companyid
        /// is Guid.Empty, so an empty id is treated the same as no company.
        /// </summary>
        public static async Task<Company> Company(this CropRecordsUser cropRecordsUser)
        {
            Company retval = null;
            Company_V1 company_V1 = await cropRecordsUser.Hub.GetUsersCompany();
            if (company_V1 != null)
            {
                if (company_V1.companyid != Guid.Empty)
                {
                    retval = new Company(cropRecordsUser, company_V1);
                }
            }
            return retval;
        }

        public static async Task<bool> InviteSomeoneToJoinCompany(this CropRecordsUser cropRecordsUser, string email, string inviteText)
        {
            bool retval = false;
            // Sends the email, an empty second argument and inviteText; the result is not
            // null-checked, so a null reply throws when success is read.
            InviteSomeoneToJoinCompany_Result_V1 result = await cropRecordsUser.Hub.InviteSomeoneToJoinCompany(email, "", inviteText);
            retval = result.success;
            return retval;
        }

        public static async Task<List<EmailAddress>> GetEmailAddresses(this CropRecordsUser cropRecordsUser)
        {
            List<EmailAddress> retval = new List<EmailAddress>();
            // Each address is copied into an EmailAddress model with its Email and Verified
            // values; nothing is sorted or filtered.
            List<GetEmailAddresses_EmailAddress> emailAddresses = await cropRecordsUser.Hub.GetEmailAddresses();
            foreach (GetEmailAddresses_EmailAddress emailAddress in emailAddresses)
            {
                EmailAddress retvalAdd = new EmailAddress(cropRecordsUser);
                retvalAdd.Email = emailAddress.Email;
                retvalAdd.Verified = emailAddress.Verified;
                retval.Add(retvalAdd);
            }
            return retval;
        }

        public static async Task<List<CompanyInvitation>> GetCompanyInvitations(this CropRecordsUser cropRecordsUser)
        {
            List<CompanyInvitation> retval = new List<CompanyInvitation>();
            // Each invitation record is handed whole to the CompanyInvitation constructor along
            // with the user.
            List<CompanyInvitation_V1> companyInvitations = await cropRecordsUser.Hub.GetCompanyInvitations();
            foreach (CompanyInvitation_V1 companyInvitation in companyInvitations)
            {
                CompanyInvitation retvalAdd = new CompanyInvitation(cropRecordsUser, companyInvitation);
                retval.Add(retvalAdd);
            }
            return retval;
        }

        public static async Task<bool> CreateGrowerAndFarmForThisUser(this CropRecordsUser cropRecordsUser, string farmName, string country)
        {
            // Returns the hub's success flag as is; farmName and country are not checked or
            // trimmed here.
            bool success = await cropRecordsUser.Hub.CreateGrowerAndFarmForThisUser(farmName, country);
            return success;
        }





        /// <summary>
        /// Is this users data shared with Ralralio to be shared with other users? needed for public leaderboards
        /// </summary>
        /// <param name="cropRecordsUser"></param>
        /// <returns></returns>
        public static async Task<bool> IsWelreZaDataSharedOnPublicLeaderboards(this CropRecordsUser cropRecordsUser)
        {
            List<WelreZaDataShare_V1> dataShares = await cropRecordsUser.Hub.GetWelreZaDataShares();
            // True only when at least one record has share set and an empty withcompanyid; records
            // for specific companies do not count, so records (share true, company X) and (share
            // false, empty id) give false, and an empty list gives false.
            return dataShares.Any(t => t.share == true && t.withcompanyid == Guid.Empty);//empty companyid means we share with public
        }

        /// <summary>
        /// Share users data with Ralralio to be shared with other users? needed for public leaderboards
        /// </summary>
        /// <param name="cropRecordsUser"></param>
        /// <returns></returns>
        public static async Task<bool> ShareWelreZaDataOnPublicLeaderboards(this CropRecordsUser cropRecordsUser, bool share)
        {
            // Guid.Empty as the company id targets the same public record that
            // IsWelreZaDataSharedOnPublicLeaderboards looks for, and share is sent as its new
            // value, so passing false turns public sharing off through the same call.
            bool success = await cropRecordsUser.Hub.AddEditWelreZaDataShare(Guid.Empty, share);
            return success;
        }
    }
    #endregion
}
