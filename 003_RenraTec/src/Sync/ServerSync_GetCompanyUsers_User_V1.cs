/*
 * Models one company user as JSON through Json.NET, with opt-in serialization so only members
 * marked JsonProperty are read or written. Every backing field except ContactID starts as the
 * shared sentinel string, meaning "never assigned". Getters turn the sentinel into "" or false,
 * and each ShouldSerialize method returns false while it remains; Json.NET calls that method by
 * name before writing the matching property. So a fresh object serializes only ContactID, and a
 * deserialized one writes back only the properties its JSON contained. Flags are stored as the
 * strings "true" or "false", and instances sort by last name, then first name.
 */
using System;
using Newtonsoft.Json;
using NLog;

namespace RenraTec.Sync {
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyUsers_User_V1:IComparable<ServerSync_GetCompanyUsers_User_V1> {
        /// <summary>
        /// Sentinel meaning "never assigned", tested by value in every getter and ShouldSerialize
        /// method. It is static and writable, so it must keep the value the backing fields were
        /// initialized with, or unset fields would count as set.
        /// </summary>
        static public string stringplaceholder = "ęęęęęęęęęę";
        
        #region class members
        
        /// <summary>
        /// The string setters store whatever they are given, so assigning "" or null counts as set
        /// and is serialized. A null stored here comes back as null from the getter, not as "".
        /// </summary>
        private string userName = stringplaceholder;

        private string firstName = stringplaceholder;

        private string lastName = stringplaceholder;

        /// <summary>
        /// Flag fields hold "true", "false" or the sentinel; the bool setters only ever write the
        /// first two.
        /// </summary>
        private string active = stringplaceholder;
        private string isConsultant = stringplaceholder;
        private string isFarmer = stringplaceholder;
        private string isSprayOperator = stringplaceholder;
        private string isHarvester = stringplaceholder;
        private string isVariableRateOperator = stringplaceholder;
        private string wholeFarmPermission = stringplaceholder;
        private string isCompanyAdministrator = stringplaceholder;
        private string isSeederOperator = stringplaceholder;
        private string isSoilTestOperator = stringplaceholder;
        private string isFieldOperator = stringplaceholder;
        private string isFertilizerOperator = stringplaceholder;
        private string isFieldScoutingOperator = stringplaceholder;

        #endregion

        #region Properties
        [JsonProperty]
        public string UserName {
            // An unset name reads as "", so callers and CompareTo never see the sentinel.
            get { return (userName == stringplaceholder) ? "" : userName; }
            set { userName = value; }
        }
        /// <summary>
        /// Json.NET finds this by the ShouldSerialize-plus-property-name convention. If either name
        /// is changed so they no longer match, Json.NET no longer calls it, and the property is
        /// always written.
        /// </summary>
        public bool ShouldSerializeUserName() {
            return userName != stringplaceholder;
        }

        [JsonProperty]
        public string FirstName {
            get { return (firstName == stringplaceholder) ? "" : firstName; }
            set { firstName = value; }
        }
        public bool ShouldSerializeFirstName() {
            return firstName != stringplaceholder;
        }

        [JsonProperty]
        public string LastName {
            get { return (lastName == stringplaceholder) ? "" : lastName; }
            set { lastName = value; }
        }
        public bool ShouldSerializeLastName() {
            return lastName != stringplaceholder;
        }

        [JsonProperty]
        public bool Active {
            // Unset reads as false, the same as an explicit false; only ShouldSerializeActive
            // tells the two apart.
            get {
                if (active == stringplaceholder)
                    return false;
                else
                    return (active == "true");
            }

            set {
                // Keeping text instead of a bool lets the field hold a third, unset state that a
                // plain bool could not.
                active = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeActive() {
            return active != stringplaceholder;
        }

        /// <summary>
        /// Every role flag below repeats the Active pattern: unset and false both read false, and
        /// the property is written only after a setter has run.
        /// </summary>
        [JsonProperty]
        public bool IsConsultant {
            get {
                if (isConsultant == stringplaceholder)
                    return false;
                else
                    return (isConsultant == "true");
            }
            set {
                isConsultant = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsConsultant() {
            return isConsultant != stringplaceholder;
        }

        [JsonProperty]
        public bool IsFarmer {
            get {
                if (isFarmer == stringplaceholder)
                    return false;
                else
                    return (isFarmer == "true");
            }
            set {
                isFarmer = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsFarmer() {
            return isFarmer != stringplaceholder;
        }

        [JsonProperty]
        public bool IsSprayOperator {
            get {
                if (isSprayOperator == stringplaceholder)
                    return false;
                else
                    return (isSprayOperator == "true");
            }
            set {
                isSprayOperator = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsSprayOperator() {
            return isSprayOperator != stringplaceholder;
        }

        [JsonProperty]
        public bool IsHarvester {
            get {
                if (isHarvester == stringplaceholder)
                    return false;
                else
                    return (isHarvester == "true");
            }
            set {
                isHarvester = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsHarvester() {
            return isHarvester != stringplaceholder;
        }

        [JsonProperty]
        public bool IsVariableRateOperator {
            get {
                if (isVariableRateOperator == stringplaceholder)
                    return false;
                else
                    return (isVariableRateOperator == "true");
            }
            set {
                isVariableRateOperator = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsVariableRateOperator() {
            return isVariableRateOperator != stringplaceholder;
        }

        [JsonProperty]
        public bool WholeFarmPermission {
            get {
                if (wholeFarmPermission == stringplaceholder)
                    return false;
                else
                    return (wholeFarmPermission == "true");
            }
            set {
                wholeFarmPermission = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeWholeFarmPermission() {
            return wholeFarmPermission != stringplaceholder;
        }

        [JsonProperty]
        public bool IsCompanyAdministrator {
            get {
                if (isCompanyAdministrator == stringplaceholder)
                    return false;
                else
                    return (isCompanyAdministrator == "true");
            }
            set {
                isCompanyAdministrator = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsCompanyAdministrator() {
            return isCompanyAdministrator != stringplaceholder;
        }

        [JsonProperty]
        public bool IsSeederOperator {
            get {
                if (isSeederOperator == stringplaceholder)
                    return false;
                else
                    return (isSeederOperator == "true");
            }
            set {
                isSeederOperator = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsSeederOperator() {
            return isSeederOperator != stringplaceholder;
        }

        [JsonProperty]
        public bool IsSoilTestOperator {
            get {
                if (isSoilTestOperator == stringplaceholder)
                    return false;
                else
                    return (isSoilTestOperator == "true");
            }
            set {
                isSoilTestOperator = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsSoilTestOperator() {
            return isSoilTestOperator != stringplaceholder;
        }


        [JsonProperty]
        public bool IsFieldOperator {
            get {
                if (isFieldOperator == stringplaceholder)
                    return false;
                else
                    return (isFieldOperator == "true");
            }
            set {
                isFieldOperator = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsFieldOperator() {
            return isFieldOperator != stringplaceholder;
        }

        [JsonProperty]
        public bool IsFertilizerOperator {
            get {
                if (isFertilizerOperator == stringplaceholder)
                    return false;
                else
                    return (isFertilizerOperator == "true");
            }
            set {
                isFertilizerOperator = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsFertilizerOperator() {
            return isFertilizerOperator != stringplaceholder;
        }

        [JsonProperty]
        public bool IsFieldScoutingOperator {
            get {
                if (isFieldScoutingOperator == stringplaceholder)
                    return false;
                else
                    return (isFieldScoutingOperator == "true");
            }
            set {
                isFieldScoutingOperator = (value) ? "true" : "false";
            }
        }
        public bool ShouldSerializeIsFieldScoutingOperator() {
            return isFieldScoutingOperator != stringplaceholder;
        }

        /// <summary>
        /// ContactID is outside the sentinel scheme: with no ShouldSerialize method it is always
        /// written, as Guid.Empty if never assigned.
        /// </summary>
        [JsonProperty]
        public Guid ContactID { get; set; } = Guid.Empty;

        #endregion
        
        /// <summary>
        /// Field initializers already put the sentinel in every backing field; Json.NET
        /// deserializes through this public parameterless constructor.
        /// </summary>
        public ServerSync_GetCompanyUsers_User_V1()
        {
        }

        /// <summary>
        /// Explicit implementation, so it is reached only through an
        /// IComparable&lt;ServerSync_GetCompanyUsers_User_V1&gt; reference, such as the default
        /// comparer List.Sort uses. It compares LastName, then FirstName, with culture-sensitive
        /// string.CompareTo, and unset names compare as "". Example: Smith/Anna against Smith/Bob
        /// gives 0 on last names and then a negative result on first names, so Anna sorts first.
        /// other must not be null.
        /// </summary>
        int IComparable<ServerSync_GetCompanyUsers_User_V1>.CompareTo(ServerSync_GetCompanyUsers_User_V1 other) {

            int result = LastName.CompareTo(other.LastName);

            if (result != 0) {
                return result;
            }

            // Reached only when last names are equal. If first names also match it returns 0, and
            // List.Sort, being unstable, gives such users no fixed relative order.
            return FirstName.CompareTo(other.FirstName);
        }
    }
}
