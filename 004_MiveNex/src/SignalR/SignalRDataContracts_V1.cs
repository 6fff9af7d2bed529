/*
 * Defines the data shapes passed as requests, results and messages, grouped by area: companies,
 * users, call reviews, support call groups, conference calls, machines and fields, leaderboards
 * and conversations. Most members get a starting value of Guid.Empty, an empty string, zero, false
 * or an empty list, either by initializer or in a constructor, so a new instance has no null
 * strings or collections. AddEditConversationUser_Result_V1.ConversationUser and
 * GenericFunctionCall_Result_V1.Result are the exceptions and can start null. The only logic is
 * StartConferenceCall_Result_V1.GetConnectionDetails, which turns a result's provider name and
 * JSON string into a provider-specific connection details object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;

namespace MiveNex.SignalR
{

#region "WelreZa Data Share"

    /// <summary>
    /// Pairs a company id and display name with a share flag; a new instance starts with sharing
    /// off.
    /// </summary>
    public class WelreZaDataShare_V1
    {
        public Guid withcompanyid {get;set;} = Guid.Empty;
        public bool share {get;set;}=false;
        public string WithCompanyName {get;set;} = "";
    }

#endregion "WelreZa Data Share"

#region "Companies API"

    /// <summary>
    /// Property names here are all lower case, like several other records below, while the request
    /// and result classes use Pascal case; renaming them changes the member names every caller and
    /// serializer sees.
    /// </summary>
    public class Company_V1
    {
        public Guid companyid {get;set;}=Guid.Empty;
        public string companyname {get;set;}="";
        public string description {get;set;} = "";
    }
    
    /// <summary>
    /// accessLevel and invitationText are free strings; this class does not check them against any
    /// set of values.
    /// </summary>
    public class InviteSomeoneToJoinCompany_Request_V1
    {
        public string email {get;set;} = "";
        public string accessLevel {get;set;} = "";
        public string invitationText {get;set;} = "";
    }

    /// <summary>
    /// success starts false, so a result that is never filled in reads as a failure; status carries
    /// accompanying text.
    /// </summary>
    public class InviteSomeoneToJoinCompany_Result_V1
    {
        public bool success {get;set;} = false;
        public string status {get;set;} = "";
    }

    /// <summary>
    /// Carries its own id, the company's id and name, and the inviter as a display string rather
    /// than as a user id.
    /// </summary>
    public class CompanyInvitation_V1
    {
        public Guid companyinvitationid {get;set;} = Guid.Empty;
        public Guid companyid {get;set;} = Guid.Empty;
        public string companyname {get;set;} = "";
        public string invitedby {get;set;} = "";
    }
#endregion "Companies API"    

#region "Users API"
    /// <summary>
    /// Full contact record for a user. The picture is described twice, as a full image and as a
    /// thumbnail, each by a key, an Int64 size and an extension string. OtherUser_V1 and
    /// ConversationUser_V1 repeat the same six picture fields under lower-case names, so a change
    /// to this layout has to be made in all three.
    /// </summary>
    public class CRContactDetails_V1
    {
        public Guid UserID {get;set;} = Guid.Empty;
        public string FirstName {get;set;} = "";
        public string LastName {get;set;} = "";
        public string AddressLine1 {get;set;} = "";
        public string AddressLine2 {get;set;} = "";
        public string City {get;set;} = "";
        public string Province {get;set;} = "";
        public string PostalCode {get;set;} = "";
        public string Email1 {get;set;} = "";
        public string Email2 {get;set;} = "";
        public string HomePhone {get;set;} = "";
        public string BusinessPhone {get;set;} = "";
        public string Cellular {get;set;} = "";
        public string Fax {get;set;} = "";
        public string ProfilePicture_Key {get;set;} = "";
        public Int64 ProfilePicture_Size {get;set;} = 0;
        public string ProfilePicture_Extension {get;set;} = "";
        public string ProfilePictureThumbnail_Key {get;set;} = "";
        public Int64 ProfilePictureThumbnail_Size {get;set;} = 0;
        public string ProfilePictureThumbnail_Extension {get;set;} = "";
        public Guid CompanyID {get;set;} = Guid.Empty;
    }

    /// <summary>
    /// Reduced view of another user: name, company name and the picture fields, without the
    /// address, phone and email fields of CRContactDetails_V1.
    /// </summary>
    public class OtherUser_V1
    {
        public Guid userid {get;set;} = Guid.Empty;
        public string firstname {get;set;} = "";
        public string lastname {get;set;} = "";
        public string companyname {get;set;} = "";
        public string profilepicture_key {get;set;} = "";
        public Int64 profilepicture_size {get;set;} = 0;
        public string profilepicture_extension {get;set;} = "";
        public string profilepicturethumbnail_key {get;set;} = "";
        public Int64 profilepicturethumbnail_size {get;set;} = 0;
        public string profilepicturethumbnail_extension {get;set;} = "";
    }

    /// <summary>
    /// One email address with its verification flag; unlike its neighbours, the class name has no
    /// _V1 suffix.
    /// </summary>
    public class GetEmailAddresses_EmailAddress
    {
        public string Email {get;set;} = "";
        public bool Verified {get;set;} = false;
    }

    /// <summary>
    /// A new instance's list starts empty rather than null, so it can be iterated without a null
    /// check.
    /// </summary>
    public class GetLinkedAccounts_Result_V1
    {
        public List<LinkedAccount_Result_V1> LinkedAccounts {get;set;} = new List<LinkedAccount_Result_V1>();
    }

    /// <summary>
    /// Account type and user name are both plain strings; the account types are not restricted
    /// here.
    /// </summary>
    public class LinkedAccount_Result_V1
    {
        public string LinkedAccountType {get;set;} = "";
        public string LinkedAccountUserName {get;set;} = "";
    }
#endregion "Users API"

#region "ConferenceCallReview API"

    /// <summary>
    /// Review of one user in one call. Stars is a short with no range check in this class, so any
    /// bounds are left to whoever builds or receives the request.
    /// </summary>
    public class AddConferenceCallReview_Request_V1
    {
        public Guid ConferenceCallID {get;set;} = Guid.Empty;
        public Guid ReviewedUserID {get;set;} = Guid.Empty;
        public short Stars {get;set;} = 0;
        public string Review {get;set;} = "";
    }

    public class AddConferenceCallReview_Result_V1
    {
        public bool Success {get;set;} = false;
    }
    
    public class CheckIfReviewsRequired_Request_V1
    {
        public Guid ConferenceCallID {get;set;} = Guid.Empty;
    }

    /// <summary>
    /// ReviewedUserID has the same name and type as the field on
    /// AddConferenceCallReview_Request_V1, and ContactName gives a display name to go with it.
    /// </summary>
    public class CheckIfReviewsRequired_Result_V1
    {
        public bool ReviewRequired {get;set;} = false;
        public Guid ReviewedUserID {get;set;} = Guid.Empty;
        public string ContactName {get;set;} = "";
    }

#endregion "ConferenceCallReview API"

#region "ConferenceCallSignalR API"

    /// <summary>
    /// The [DefaultValue] attributes repeat each property initializer and must be kept matched with
    /// them. Serializers that read DefaultValue, such as Json.NET when DefaultValueHandling is set
    /// to Ignore or Populate, compare against or fill from the attribute, not the initializer. A
    /// mismatch would make an omitted member and a default member behave differently.
    /// </summary>
    public class ConferenceCallMessage_V1
    {
        [DefaultValue("")]
        public string MessageType {get;set;} = "";
        [DefaultValue("00000000-0000-0000-0000-000000000000")]        
        public Guid ConferenceCallID {get;set;} = Guid.Empty;
        [DefaultValue("00000000-0000-0000-0000-000000000000")]        
        public Guid UserID {get;set;} = Guid.Empty;
        [DefaultValue("00000000-0000-0000-0000-000000000000")]        
        public Guid ClientDeviceID {get;set;} = Guid.Empty;
        [DefaultValue("")]        
        public string CallProcedure {get;set;} = "";
        [DefaultValue("")]
        public string CallProvider {get;set;} = "";
        [DefaultValue("")]
        public string ConnectionDetailsJson {get;set;} = "";
        [DefaultValue(0)]        
        public Int64 TimeStamp {get;set;} = 0;
        [DefaultValue("")]        
        public string FromUser {get;set;} = "";
        [DefaultValue("00000000-0000-0000-0000-000000000000")]        
        public Guid FromUserID {get;set;} = Guid.Empty;
    }
#endregion "ConferenceCallSignalR API"

#region "GetSupportCalls API"
        /// <summary>
        /// The two request classes in this group both carry only an OnlyPublic flag, and the two
        /// results carry the same SupportCallGroup_V1 list; they differ only in their class names.
        /// </summary>
        public class GetSupportCallGroupsForUsersOrganization_Request_V1
        {
            public bool OnlyPublic {get;set;} = false;
        }

        public class GetSupportCallGroupsForUsersOrganization_Result_V1
        {
            public List<SupportCallGroup_V1> SupportCallGroups {get;set;} = new List<SupportCallGroup_V1>();
        }

        public class GetSupportCallGroups_Request_V1
        {
            public bool OnlyPublic {get;set;} = false;
        }

        public class GetSupportCallGroups_Result_V1
        {
            public List<SupportCallGroup_V1> SupportCallGroups {get;set;} = new List<SupportCallGroup_V1>();
        }

        /// <summary>
        /// A support call group with its members nested in GroupUsers; each member also repeats
        /// SupportCallGroupID, so a member copied out of the list still carries its group id.
        /// </summary>
        public class SupportCallGroup_V1
        {
            public Guid SupportCallGroupID {get;set;} = Guid.Empty;
            public string CompanyName {get;set;} = "";
            public string Description {get;set;} = "";
            public string Location {get;set;} = "";
            public bool PublicGroup {get;set;} = false;
            public string Category {get;set;} = "";
            public List<SupportCallGroupUser_V1> GroupUsers {get;set;} = new List<SupportCallGroupUser_V1>();
        }

        public class SupportCallGroupUser_V1
        {
            public Guid SupportCallGroupID {get;set;} = Guid.Empty;
            public Guid UserID {get;set;} = Guid.Empty;
            public string ContactName {get;set;} = "";
            /// <summary>
            /// Stars is a double here, unlike the short Stars of
            /// AddConferenceCallReview_Request_V1, so it can hold a fractional value;
            /// NumberOfReviews is kept beside it.
            /// </summary>
            public double Stars {get;set;} = 0;
            public Int64 NumberOfReviews {get;set;} = 0;
        }
#endregion "GetSupportCalls API"        

#region "JoinOrLeaveSupportCallGroups API"
        /// <summary>
        /// One request type serves both joining and leaving; Operation is a free string naming
        /// which one, and its value is not checked in this class.
        /// </summary>
        public class JoinOrLeaveSupportCallGroup_Request_V1
        {
            public Guid SupportCallGroupID {get;set;} = Guid.Empty;
            public string Operation {get;set;} = "";
        }

        public class JoinOrLeaveSupportCallGroup_Result_V1
        {
            public bool Success {get;set;} = false;
        }

#endregion "JoinOrLeaveSupportCallGroups API"

#region "StartConferenceCall API"
    /// <summary>
    /// Users lists individual users, each with its own SupportCallGroupID, while
    /// SupportCallGroupIDs lists whole groups by id. Video starts false and Provider is a free
    /// string.
    /// </summary>
    public class StartConferenceCall_Request_V1
    {
        public List<StartConferenceCall_Request_User_V1> Users {get;set;} = new List<StartConferenceCall_Request_User_V1>();
        public List<Guid> SupportCallGroupIDs {get;set;} = new List<Guid>();
        public bool Video {get;set;} = false;
        public string Provider {get;set;} = "";
    }

    public class StartConferenceCall_Request_User_V1
    {
        public Guid UserID {get;set;} = Guid.Empty;
        public Guid SupportCallGroupID {get;set;} = Guid.Empty;
    }
    
    /// <summary>
    /// Keeps CallProvider and ConnectionDetailsJson as raw strings; GetConnectionDetails turns them
    /// into a typed object on demand and parses the JSON again on every call, returning a new
    /// object each time.
    /// </summary>
    public class StartConferenceCall_Result_V1
    {
        /// <summary>
        /// Picks the concrete details type from CallProvider and deserializes ConnectionDetailsJson
        /// into it with Json.NET. The declared return type is the base class, so callers cast or
        /// pattern-match to the provider subclass to reach its key, token or session fields. For
        /// example, CallProvider "Agora" with JSON holding AppID and Token yields a
        /// StartConferenceCall_ConnectionDetails_Agora with those two fields, plus any base fields
        /// present in the same JSON.
        /// </summary>
        public StartConferenceCall_ConnectionDetails GetConnectionDetails()
        {
            // The comparison is exact and case-sensitive, and only TokBox and Agora are handled; a
            // value such as tokbox or an empty string falls through to the last branch and returns
            // null.
            if(CallProvider == "TokBox")
            {
                // Any exception from parsing is caught and becomes a null return, including the
                // ArgumentNullException thrown for a null ConnectionDetailsJson. The caller
                // therefore cannot tell bad JSON from an unknown provider by the return value
                // alone.
                try
                {
                    return JsonConvert.DeserializeObject<StartConferenceCall_ConnectionDetails_TokBox>(this.ConnectionDetailsJson);   
                }
                catch
                {
                    // Debug.WriteLine is compiled only into builds with DEBUG defined, so in other
                    // builds a parse failure leaves no trace.
                    Debug.WriteLine("StartConferenceCall_Result_V1-->GetConnectionDetails TokBox Error Deserilaizing Object=" + this.ConnectionDetailsJson);
                    return null;
                }
            }
            else if(CallProvider == "Agora")
            {
                try
                {
                    return JsonConvert.DeserializeObject<StartConferenceCall_ConnectionDetails_Agora>(this.ConnectionDetailsJson);   
                }
                catch
                {
                    Debug.WriteLine("StartConferenceCall_Result_V1-->GetConnectionDetails Agora Error Deserilaizing Object=" + this.ConnectionDetailsJson);
                    return null;
                }
            }
            else
            {
                // Gives the same null result as a parse failure; only the provider string is
                // logged, not the JSON.
                Debug.WriteLine("StartConferenceCall_Result_V1-->GetConnectionDetails UnrecognizedCallProvider=" + this.CallProvider);
                return null;
            }
        }
        public string CallStatus {get;set;} = "";
        public Guid ConferenceCallID {get;set;} = Guid.Empty;
        public string CallProvider {get;set;} = "";
        public string ConnectionDetailsJson {get;set;} = "";
    }
    
    /// <summary>
    /// Fields common to both providers; the subclasses below add credentials, and JSON for either
    /// provider fills these base fields as well.
    /// </summary>
    public class StartConferenceCall_ConnectionDetails
    {
        public Guid ConferenceCallID {get;set;} = Guid.Empty;
        public string CallFrom {get;set;} = "";
        public string CallType {get;set;} = "";
    }
    public class StartConferenceCall_ConnectionDetails_Agora : StartConferenceCall_ConnectionDetails
    {
        public string AppID {get;set;} = "";
        public string Token {get;set;} = "";
    }
    /// <summary>
    /// TokBox needs three values, ApiKey, SessionID and Token, where Agora needs two; each subclass
    /// declares its own Token rather than sharing one in the base class.
    /// </summary>
    public class StartConferenceCall_ConnectionDetails_TokBox : StartConferenceCall_ConnectionDetails
    {
        public string ApiKey {get;set;} = "";
        public string SessionID {get;set;} = "";
        public string Token {get;set;} = "";
    }
#endregion "StartConferenceCall API"

#region "CRAgvanceMachines API"
    /// <summary>
    /// MachineID, VIN and ModelYear are strings, while MachineGuid is a separate Guid, so a machine
    /// carries two identifiers of different types.
    /// </summary>
    public class CRJDMachines_Result_V1
    {
        public List<CRJDMachine> Machines {get;set;} = new List<CRJDMachine>();
    }
    public class CRJDMachine
    {
        public string JDOrgName { get; set; } = "";
        public string MachineID { get; set; } = "";
        public string VIN { get; set; } = "";
        public string MachineName { get; set; } = "";
        public string ModelYear { get; set; } = "";
        public Guid MachineGuid { get; set; } = Guid.Empty;
        public string VisualizationCategory { get; set; } = "";
        public string EngineSerialNumber { get; set; } = "";
        public string ProductKey { get; set; } = "";
        public string TelematicsState { get; set; } = "";
        public string Category { get; set; } = "";
        public string Make { get; set; } = "";
        public string Model { get; set; } = "";
    }
#endregion 

#region "CRAgvanceFields API"
    /// <summary>
    /// CRField and CRFarm each pair a Guid with a name; the result wraps a list of fields that
    /// starts empty.
    /// </summary>
    public class CRFields_Result_V1
    {
        public List<CRField> Fields {get;set;} = new List<CRField>();
    }

    public class CRField
    {
        public Guid FieldID { get; set; } = Guid.Empty;
        public string FieldName { get; set; } = "";
    }

    public class CRFarm
    {
        public Guid FarmID { get; set; } = Guid.Empty;
        public string FarmName { get; set; } = "";
    }
#endregion

#region "Generic API"

    /// <summary>
    /// Typed wrapper that pairs a Succeeded flag and a list of error messages with a result of any
    /// type T.
    /// </summary>
    public class GenericFunctionCall_Result_V1<T>
    {
        public bool Succeeded {get;set;} = false;
        /// <summary>
        /// Hides the backing field from the debugger's variable views, so the value is shown once
        /// through Result. The field starts as default(T), which is null for reference types and
        /// zero or false for value types, so Result alone cannot show whether a call succeeded and
        /// Succeeded should be read first.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T _result = default(T);
        public T Result{get{return this._result;} set{this._result = value;}}
        /// <summary>
        /// Starts as an empty list, so a failed result may still carry no messages.
        /// </summary>
        public List<string> ErrorMessages {get;set;} = new List<string>();
    }

#endregion

#region "JDLeaderboards API"

    /// <summary>
    /// Organisation summary: name and type as strings, plus a membership flag.
    /// </summary>
    public class CRJDOrg_Result_V1
    {
        public string JDOrgName {get;set;} = "";
        public string JDOrgType {get;set;} = "";
        public bool JDMember {get;set;} = false;
    }

    /// <summary>
    /// Organisation totals for one period. Machine counts by type are ints and the remaining totals
    /// are doubles, all starting at zero; StatsDate is an Int32 and StatsDuration a string, with
    /// Complete carried beside them.
    /// </summary>
    public class CRJDOrgStats
    {
        public Int32 StatsDate {get;set;} = 0;
        public string StatsDuration {get;set;} = "";
        public bool Complete {get;set;} = false;
        public int TotalCombines {get;set;} = 0;
        public int TotalSprayers {get;set;} = 0;
        public int TotalTractors {get;set;} = 0;
        public double TotalEngineHours {get;set;} = 0;
        public double TotalWorkHours {get;set;} = 0;
        public double TotalTransportHours {get;set;} = 0;
        public double TotalPeriodFuel {get;set;} = 0;
        public double TotalPeriodDef {get;set;} = 0;
        public double TotalPeriodEngineHours {get;set;} = 0;
        public double TotalPeriodChopperHours {get;set;} = 0;
        public double TotalPeriodSeparatorHours {get;set;} = 0;
        public double TotalAcres {get;set;} = 0;
    }

    /// <summary>
    /// Adds leaderboard placement to the organisation totals: Ranking, the company name and the
    /// StatsAreForThisUser flag.
    /// </summary>
    public class CRJDOrgLeaderboardStats : CRJDOrgStats
    {
        public bool StatsAreForThisUser {get;set;} = false;
        public Int64 Ranking {get;set;} = 0;
        public string CompanyName {get;set;} = "";
    }
    /// <summary>
    /// Machine leaderboard row. It repeats the ranking fields of CRJDOrgLeaderboardStats and most
    /// of the total fields of CRJDOrgStats instead of inheriting them, so a change to those shared
    /// fields has to be copied here by hand. It drops the machine counts and adds machine name,
    /// make, model, year and category.
    /// </summary>
    public class CRJDMachineLeaderboardStats
    {
        public bool StatsAreForThisUser {get;set;} = false;
        public Int64 Ranking {get;set;} = 0;
        public string CompanyName {get;set;} = "";
        public string MachineName {get;set;} = "";
        public string Make {get;set;} = "";
        public string Model {get;set;} = ""; 
        public string ModelYear {get;set;} = ""; 
        public string Category {get;set;} = "";
        public Int32 StatsDate {get;set;} = 0;
        public string StatsDuration {get;set;} = "";
        public bool Complete {get;set;} = false;
        public double TotalEngineHours {get;set;} = 0;
        public double TotalWorkHours { get; set; } = 0;
        public double TotalTransportHours { get; set; } = 0;
        public double TotalPeriodFuel {get;set;} = 0;
        public double TotalPeriodDef {get;set;} = 0;
        public double TotalPeriodEngineHours {get;set;} = 0;
        public double TotalPeriodChopperHours {get;set;} = 0;
        public double TotalPeriodSeparatorHours {get;set;} = 0;
        public double TotalAcres {get;set;} = 0;
        /// <summary>
        /// A stored value, not computed here from TotalAcres and TotalEngineHours, so it holds
        /// whatever the sender put in it.
        /// </summary>
        public double AcresPerEngineHour {get;set;} = 0;
    }

    /// <summary>
    /// Daily stats request for one machine. MachineID is a string, like CRJDMachine.MachineID, and
    /// StatDates is a list of Int32 dates, so one request can name several days.
    /// </summary>
    public class CRJDMachineDailyStats_Request_V1
    {
        public Guid FarmID {get;set;} = Guid.Empty;
        public string MachineID {get;set;} = ""; 
        public List<Int32> StatDates {get;set;} = new List<Int32>();
    }

    public class CRJDMachineDailyStats_Result_V1
    {
        public List<CRJDMachineDailyStats> MachineDailyStats {get;set;} = new List<CRJDMachineDailyStats>();
    }

    /// <summary>
    /// Per-day figures named like the Total fields of CRJDMachineLeaderboardStats but without the
    /// prefix; each row carries its own MachineID and StatsDate.
    /// </summary>
    public class CRJDMachineDailyStats
    {
        public string MachineID {get;set;} = "";
        public Int32 StatsDate {get;set;} = 0;
        public bool Complete {get;set;} = false;
        public double EngineHours {get;set;} = 0;
        public double WorkHours { get; set; } = 0;
        public double TransportHours { get; set; } = 0;
        public double PeriodFuel {get;set;} = 0;
        public double PeriodDef {get;set;} = 0;
        public double PeriodEngineHours {get;set;} = 0;
        public double PeriodChopperHours {get;set;} = 0;
        public double PeriodSeparatorHours {get;set;} = 0;
        public double Acres {get;set;} = 0;
    }

    /// <summary>
    /// The monthly, weekly and yearly requests have identical fields, StatsDate, SortBy and
    /// Category, none of them checked here. Their results differ only in the list name:
    /// MonthlyStats, WeeklyStats or YearlyStats. A result class must therefore match the request it
    /// answers, or its list will not be filled from the JSON.
    /// </summary>
    public class CRJDMachineMonthlyLeaderboard_Request_V1
    {
        public Int32 StatsDate {get;set;} = 0;
        public string SortBy {get;set;} = "";
        public string Category { get; set; } = "";
    }

    public class CRJDMachineMonthlyLeaderboard_Result_V1
    {
        public List<CRJDMachineLeaderboardStats> MonthlyStats {get;set;} = new List<CRJDMachineLeaderboardStats>();
    }

    public class CRJDMachineWeeklyLeaderboard_Request_V1
    {
        public Int32 StatsDate {get;set;} = 0;
        public string SortBy {get;set;} = "";
        public string Category { get; set; } = "";
    }

    public class CRJDMachineWeeklyLeaderboard_Result_V1
    {
        public List<CRJDMachineLeaderboardStats> WeeklyStats {get;set;} = new List<CRJDMachineLeaderboardStats>();
    }

    public class CRJDMachineYearlyLeaderboard_Request_V1
    {
        public Int32 StatsDate {get;set;} = 0;
        public string SortBy {get;set;} = "";
        public string Category { get; set; } = "";
    }

    public class CRJDMachineYearlyLeaderboard_Result_V1
    {
        public List<CRJDMachineLeaderboardStats> YearlyStats {get;set;} = new List<CRJDMachineLeaderboardStats>();
    }


#endregion "JDLeaderboards API"

#region "Conversation API"
    #region "AcceptConversationInvite"
    public class AcceptConversationInvite_Result_V1
    {
        public bool Success {get;set;} = false;
    }
    #endregion "AcceptConversationInvite"

    #region "AddEditConversationPost_V1"
    /// <summary>
    /// Used both to add and to edit a post. FileReferenceID, Sha1Checksum, FileSize and FileName
    /// describe an attached file together, Deleted and Modified are flags, and
    /// ParentConversationPostID holds another post's id.
    /// </summary>
    public class AddEditConversationPost_Request_V1
    {
        public Guid ConversationPostID {get;set;} = Guid.Empty;
        public Guid ConversationID {get;set;} = Guid.Empty;
        public Guid ContactID {get;set;} = Guid.Empty;
        public string PostText {get;set;} = "";
        public Guid FileReferenceID {get;set;} = Guid.Empty;
        public bool Deleted {get;set;} = false;
        public string Sha1Checksum {get;set;} = "";
        public long FileSize {get;set;} = 0;
        public string FileName {get;set;} = "";
        public bool Modified {get;set;} = false;
        public Guid ParentConversationPostID {get;set;} = Guid.Empty;
    }
    #endregion

    #region "AddEditConversationUser_V1"
    /// <summary>
    /// Sets its starting values in a constructor instead of property initializers; the values match
    /// the initializer style used elsewhere.
    /// </summary>
    public class AddEditConversationUser_Request_V1
    {
        public Guid ConversationID {get;set;}
        public Guid UserID {get;set;}
        public bool Deleted {get;set;}
        public AddEditConversationUser_Request_V1()
        {
            this.ConversationID = Guid.Empty;
            this.UserID = Guid.Empty;
            this.Deleted = false;
        }
    }
    public class AddEditConversationUser_Result_V1
    {
        /// <summary>
        /// ConversationUser starts null, unlike the nested lists elsewhere here, so readers have to
        /// check it before use.
        /// </summary>
        public ConversationUser_V1 ConversationUser {get;set;}
        public AddEditConversationUser_Result_V1()
        {
            this.ConversationUser = null;
        }
    }
    #endregion

    #region "AddEditConversation_V1"
    /// <summary>
    /// Channel is not assigned in the constructor and so starts false by the bool default; the
    /// other four members are set explicitly.
    /// </summary>
    public class AddEditConversation_Request_V1
    {
        public Guid ConversationID {get;set;}
        public string Description {get;set;}
        public bool Archived {get;set;}
        public bool Locked {get;set;}
        public bool Channel {get;set;}
        public AddEditConversation_Request_V1()
        {
            this.ConversationID = Guid.Empty;
            this.Description = "";
            this.Archived = false;
            this.Locked = false;
        }
    }

    #endregion

    #region "Channel_V1"
     /// <summary>
     /// Has the same three fields as OtherConversation_V1: an id, a description and a creation time
     /// as an Int64.
     /// </summary>
     public class Channel_V1
    {
        public Guid conversationid {get;set;} = Guid.Empty;
        public string description {get;set;} = "";
        public Int64 datecreatedticks {get;set;}=0;
    }
    #endregion

    #region "ConversationChangedMessage"
    /// <summary>
    /// Change message carrying a list of whole conversations, so one message can report several at
    /// once.
    /// </summary>
    public class ConversationChangedMessage
    {
        public List<Conversation_V1> Conversations {get;set;} = new List<Conversation_V1>();
    }
    #endregion

    #region "ConversationInvite_V1"
     /// <summary>
     /// Carries its own id, the conversation's id and description, and the inviter as a display
     /// string.
     /// </summary>
     public class ConversationInvite_V1
    {
        public Guid conversationinviteid {get;set;} = Guid.Empty;
        public Guid conversationid {get;set;} = Guid.Empty;
        public Int64 datecreatedticks {get;set;}=0;
        public string invitedby {get;set;} = "";
        public string conversationdescription {get;set;} = "";
    }
    #endregion

    #region "ConversationPostChangedMessage"
    /// <summary>
    /// Change message for posts, carrying a list in the same way as ConversationChangedMessage.
    /// </summary>
    public class ConversationPostChangedMessage
    {
        public List<ConversationPost_V1> ConversationPosts {get;set;} = new List<ConversationPost_V1>();
    }
    #endregion

    #region "ConversationPost_V1"

    /// <summary>
    /// OptIn means Json.NET reads and writes only members marked [JsonProperty]. A new property
    /// added without that attribute is silently left out of the JSON in both directions.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class ConversationPost_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid conversationpostid{get;set;} = Guid.Empty;
        [Newtonsoft.Json.JsonProperty]
        public Guid conversationid{get;set;} = Guid.Empty;
        [Newtonsoft.Json.JsonProperty]
        public Int64 datechangedticks{get;set;} = 0;
        [Newtonsoft.Json.JsonProperty]
        public Int64 posttimestampticks{get;set;} = 0;
        [Newtonsoft.Json.JsonProperty]
        public string posttext{get;set;} = "";
        [Newtonsoft.Json.JsonProperty]
        public Guid filereferenceid{get;set;} = Guid.Empty;
        [Newtonsoft.Json.JsonProperty]
        public bool deleted{get;set;} = false;
        [Newtonsoft.Json.JsonProperty]
        public string createdby{get;set;} = "";
        [Newtonsoft.Json.JsonProperty]
        public Guid createdbyuserid{get;set;} = Guid.Empty;
        [Newtonsoft.Json.JsonProperty]
        public Guid contactid{get;set;} = Guid.Empty;
        [Newtonsoft.Json.JsonProperty]
        public bool read{get;set;} = false;
        [Newtonsoft.Json.JsonProperty]
        public string sha1checksum{get;set;} = "";
        [Newtonsoft.Json.JsonProperty]
        public long filesize{get;set;} = 0;
        [Newtonsoft.Json.JsonProperty]
        public string filename{get;set;} = "";
        [Newtonsoft.Json.JsonProperty]
        public bool modified{get;set;} = false;
        [Newtonsoft.Json.JsonProperty]
        public Guid parentconversationpostid{get;set;} = Guid.Empty;
    }
    #endregion

    #region "ConversationShare_V1"

    /// <summary>
    /// A share of a conversation with one company, with its own change time and deleted flag; like
    /// ConversationTag_V1, it uses a constructor for its starting values.
    /// </summary>
    public class ConversationShare_V1
    {
        public Guid conversationid{get;set;}
        public Guid companyid{get;set;}
        public Int64 datechangedticks{get;set;}
        public bool deleted{get;set;}
        public string companyname{get;set;}
        public ConversationShare_V1()
        {
            this.conversationid = Guid.Empty;
            this.companyid = Guid.Empty;
            this.datechangedticks = 0; 
            this.deleted = false;
            this.companyname = "";
        }
    }
    #endregion

    #region "ConversationTag_V1"
    /// <summary>
    /// rowid, rowtype and description are carried as given, with no check of rowtype in this class.
    /// </summary>
    public class ConversationTag_V1
    {
        public Guid conversationid{get;set;}
        public Guid rowid{get;set;}
        public Int64 datechangedticks{get;set;}
        public bool deleted{get;set;}
        public string rowtype{get;set;}
        public string description{get;set;}
        public ConversationTag_V1()
        {
            this.conversationid = Guid.Empty;
            this.rowid = Guid.Empty;
            this.datechangedticks = 0;
            this.deleted = false;
            this.rowtype = "";
            this.description = "";
        }
    }
    #endregion

    #region "ConversationUser_V1"
    /// <summary>
    /// Member of a conversation with admin and read-only flags, plus the same six picture fields as
    /// CRContactDetails_V1 under lower-case names.
    /// </summary>
    public class ConversationUser_V1
    {
        public Guid conversationid {get;set;} = Guid.Empty;
        public Guid userid {get;set;} = Guid.Empty;
        public Int64 datechangedticks {get;set;} = 0;
        public bool deleted {get;set;} = false;
        public string firstname {get;set;} = "";
        public string lastname {get;set;} = "";
        public bool isadmin {get;set;} = false;
        public bool isreadonly {get;set;} = false;
        public string profilepicture_key {get;set;} = "";
        public Int64 profilepicture_size {get;set;} = 0;
        public string profilepicture_extension {get;set;} = "";
        public string profilepicturethumbnail_key {get;set;} = "";
        public Int64 profilepicturethumbnail_size {get;set;} = 0;
        public string profilepicturethumbnail_extension {get;set;} = "";
    }
    #endregion

    #region "Conversation_V1"
     /// <summary>
     /// Nests users, tags and shares as lists that start empty. Each nested item repeats
     /// conversationid and has its own datechangedticks and deleted flag.
     /// </summary>
     public class Conversation_V1
    {
        public Guid conversationid {get;set;} = Guid.Empty;
        public Int64 datechangedticks {get;set;}=0;
        public bool deleted {get;set;} = false;
        public string description {get;set;} = "";
        public Int64 datecreatedticks {get;set;} = 0;
        public bool archived {get;set;} = false;
        public bool locked {get;set;} = false;
        public string conversationtype {get;set;} = "";
        public bool channel {get;set;} = false;
        public List<ConversationUser_V1> users{get;set;} = new List<ConversationUser_V1>();
        public List<ConversationTag_V1> tags{get;set;} = new List<ConversationTag_V1>();
        public List<ConversationShare_V1> shares{get;set;} = new List<ConversationShare_V1>();
    }
    #endregion

    #region "DeleteConversation_V1"
     /// <summary>
     /// Request and result pair: a conversation id goes in and a success flag comes out.
     /// </summary>
     public class DeleteConversation_Request_V1
    {
        public Guid ConversationID {get;set;} = Guid.Empty;
    }

     public class DeleteConversation_Result_V1
    {
        public bool Success {get;set;} = false;
    }
    #endregion

    #region "MakeConversationPublic_V1"
     /// <summary>
     /// IsPublic starts false, so a request built without setting it sends false.
     /// </summary>
     public class MakeConversationPublic_Request_V1
    {
        public Guid ConversationID {get;set;} = Guid.Empty;
        public bool IsPublic {get;set;} = false;
    }
     public class MakeConversationPublic_Result_V1
    {
        public bool Success {get;set;} = false;
    }
    #endregion

    #region "OtherConversation_V1"
        public class OtherConversation_V1
    {
        public Guid conversationid {get;set;} = Guid.Empty;
        public string description {get;set;} = "";
        public Int64 datecreatedticks {get;set;}=0;
    }
    #endregion

#endregion
}
