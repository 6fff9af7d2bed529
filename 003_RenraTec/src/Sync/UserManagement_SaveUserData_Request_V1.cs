/*
 * Request to save user data in which every field except UserID is sent only if a caller assigned
 * it. Each such field keeps a private string that starts at stringplaceholder. Its getter turns
 * that value into "" or false, its setter overwrites it, and a ShouldSerialize method, which
 * Json.NET finds by naming convention, leaves the property out while the placeholder remains. For
 * example, setting only FirstName = "Ann" serializes to UserID and FirstName alone.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	/// <summary>
	/// There is no JsonObject attribute, so Json.NET uses its default opt-out mode; the static
	/// field and the private backing fields are still not written, which leaves the public
	/// properties.
	/// </summary>
	public class UserManagement_SaveUserData_Request_V1
	{
		/// <summary>
		/// Each backing field is compared by value against this string, so a string property
		/// assigned this same value counts as unset again and is omitted.
		/// </summary>
		public static string stringplaceholder = "ęęęęęęęęęę";

		/// <summary>
		/// Holds "true", "false" or the placeholder; only the exact string "true" reads as true.
		/// </summary>
		private string acccountDisabled = "ęęęęęęęęęę";
		[JsonProperty]
		public bool AccountDisabled
		{
			get
			{
				if (acccountDisabled == stringplaceholder)
				{
					return false;
				}
				else
				{
					return acccountDisabled == "true";
				}
			}
			set
			{
				// Any assignment, even false, replaces the placeholder, so AccountDisabled = false
				// is still sent as false.
				acccountDisabled = value ? "true" : "false";
			}
		}
		/// <summary>
		/// Json.NET checks this before writing AccountDisabled; until a value has been assigned it
		/// returns false and the key is left out.
		/// </summary>
		public bool ShouldSerializeAccountDisabled()
		{
			return (acccountDisabled != stringplaceholder);
		}

		/// <summary>
		/// UserID has no placeholder or ShouldSerialize method, so it is always written, as
		/// Guid.Empty when it was not set.
		/// </summary>
		[JsonProperty]
		public Guid UserID { get; set; } = Guid.Empty;

		private string userTimeZone = "ęęęęęęęęęę";

		[JsonProperty]
		public string UserTimeZone
		{
			get
			{
				// Reading an unset time zone gives "", so the getter cannot tell unset from an
				// explicit empty string; only ShouldSerializeUserTimeZone can.
				if (userTimeZone != stringplaceholder)
				{
					return userTimeZone;
				}
				else
				{
					return "";
				}
			}
			set
			{
				// A null is stored as given; it differs from the placeholder, so the property is
				// then serialized as null.
				userTimeZone = value;
			}
		}
		public bool ShouldSerializeUserTimeZone()
		{
			return (userTimeZone != stringplaceholder);
		}

		/// <summary>
		/// On deserialization Json.NET calls a setter only for keys present in the JSON, so absent
		/// fields keep the placeholder and are left out again if the request is serialized once
		/// more.
		/// </summary>
		private string firstName = "ęęęęęęęęęę";
		[JsonProperty]
		public string FirstName
		{
			get
			{
				if (firstName != stringplaceholder)
				{
					return firstName;
				}
				else
				{
					return "";
				}
			}
			set
			{
				firstName = value;
			}
		}
		public bool ShouldSerializeFirstName()
		{
			return (firstName != stringplaceholder);
		}

		private string lastName = "ęęęęęęęęęę";
		[JsonProperty]
		public string LastName
		{
			get
			{
				if (lastName != stringplaceholder)
				{
					return lastName;
				}
				else
				{
					return "";
				}
			}
			set
			{
				lastName = value;
			}
		}
		public bool ShouldSerializeLastName()
		{
			return (lastName != stringplaceholder);
		}

		/// <summary>
		/// HomePhone through Email2 repeat the same string pattern: a getter that maps the
		/// placeholder to "", a plain setter and a ShouldSerialize check.
		/// </summary>
		private string homePhone = "ęęęęęęęęęę";
		[JsonProperty]
		public string HomePhone
		{
			get
			{
				if (homePhone != stringplaceholder)
				{
					return homePhone;
				}
				else
				{
					return "";
				}
			}
			set
			{
				homePhone = value;
			}
		}
		public bool ShouldSerializeHomePhone()
		{
			return (homePhone != stringplaceholder);
		}

		private string businessPhone = "ęęęęęęęęęę";
		[JsonProperty]
		public string BusinessPhone
		{
			get
			{
				if (businessPhone != stringplaceholder)
				{
					return businessPhone;
				}
				else
				{
					return "";
				}
			}
			set
			{
				businessPhone = value;
			}
		}
		public bool ShouldSerializeBusinessPhone()
		{
			return (businessPhone != stringplaceholder);
		}

		private string cellular = "ęęęęęęęęęę";
		[JsonProperty]
		public string Cellular
		{
			get
			{
				if (cellular != stringplaceholder)
				{
					return cellular;
				}
				else
				{
					return "";
				}
			}
			set
			{
				cellular = value;
			}
		}
		public bool ShouldSerializeCellular()
		{
			return (cellular != stringplaceholder);
		}

		private string fax = "ęęęęęęęęęę";
		[JsonProperty]
		public string Fax
		{
			get
			{
				if (fax != stringplaceholder)
				{
					return fax;
				}
				else
				{
					return "";
				}
			}
			set
			{
				fax = value;
			}
		}
		public bool ShouldSerializeFax()
		{
			return (fax != stringplaceholder);
		}

		/// <summary>
		/// Each address line is tracked separately, so sending AddressLine1 alone leaves
		/// AddressLine2 out of the JSON.
		/// </summary>
		private string addressLine1 = "ęęęęęęęęęę";
		[JsonProperty]
		public string AddressLine1
		{
			get
			{
				if (addressLine1 != stringplaceholder)
				{
					return addressLine1;
				}
				else
				{
					return "";
				}
			}
			set
			{
				addressLine1 = value;
			}
		}
		public bool ShouldSerializeAddressLine1()
		{
			return (addressLine1 != stringplaceholder);
		}

		private string addressLine2 = "ęęęęęęęęęę";

		[JsonProperty]
		public string AddressLine2
		{
			get
			{
				if (addressLine2 != stringplaceholder)
				{
					return addressLine2;
				}
				else
				{
					return "";
				}
			}
			set
			{
				addressLine2 = value;
			}
		}
		public bool ShouldSerializeAddressLine2()
		{
			return (addressLine2 != stringplaceholder);
		}

		private string city = "ęęęęęęęęęę";

		[JsonProperty]
		public string City
		{
			get
			{
				if (city != stringplaceholder)
				{
					return city;
				}
				else
				{
					return "";
				}
			}
			set
			{
				city = value;
			}
		}
		public bool ShouldSerializeCity()
		{
			return (city != stringplaceholder);
		}

		private string province = "ęęęęęęęęęę";
		[JsonProperty]
		public string Province
		{
			get
			{
				if (province != stringplaceholder)
				{
					return province;
				}
				else
				{
					return "";
				}
			}
			set
			{
				province = value;
			}
		}
		public bool ShouldSerializeProvince()
		{
			return (province != stringplaceholder);
		}

		private string postalCode = "ęęęęęęęęęę";

		[JsonProperty]
		public string PostalCode
		{
			get
			{
				if (postalCode != stringplaceholder)
				{
					return postalCode;
				}
				else
				{
					return "";
				}
			}
			set
			{
				postalCode = value;
			}
		}
		public bool ShouldSerializePostalCode()
		{
			return (postalCode != stringplaceholder);
		}

		private string email = "ęęęęęęęęęę";
		[JsonProperty]
		public string Email
		{
			get
			{
				if (email != stringplaceholder)
				{
					return email;
				}
				else
				{
					return "";
				}
			}
			set
			{
				email = value;
			}
		}
		public bool ShouldSerializeEmail()
		{
			return (email != stringplaceholder);
		}

		private string email2 = "ęęęęęęęęęę";
		[JsonProperty]
		public string Email2
		{
			get
			{
				if (email2 != stringplaceholder)
				{
					return email2;
				}
				else
				{
					return "";
				}
			}
			set
			{
				email2 = value;
			}
		}
		public bool ShouldSerializeEmail2()
		{
			return (email2 != stringplaceholder);
		}

		/// <summary>
		/// Stored as a string in the same way as AccountDisabled; an unset value reads as false,
		/// just like an explicit false, and only ShouldSerializeIsAdministrator shows the
		/// difference.
		/// </summary>
		private string isAdministrator = "ęęęęęęęęęę";
		[JsonProperty]
		public bool IsAdministrator
		{
			get
			{
				if (isAdministrator == stringplaceholder)
				{
					return false;
				}
				else
				{
					return isAdministrator == "true";
				}
			}
			set
			{
				isAdministrator = value ? "true" : "false";
			}
		}
		public bool ShouldSerializeIsAdministrator()
		{
			return (isAdministrator != stringplaceholder);
		}


		/// <summary>
		/// The three permission strings follow the string pattern: an unset one reads as "" and is
		/// not sent, while setting it to "" sends an empty value.
		/// </summary>
		private string adminCropPermissions = "ęęęęęęęęęę";
		[JsonProperty]
		public string AdminCropPermissions
		{
			get
			{
				if (adminCropPermissions != stringplaceholder)
				{
					return adminCropPermissions;
				}
				else
				{
					return "";
				}
			}
			set
			{
				adminCropPermissions = value;
			}
		}
		public bool ShouldSerializeAdminCropPermissions()
		{
			return (adminCropPermissions != stringplaceholder);
		}

		private string adminWeedPermissions = "ęęęęęęęęęę";

		[JsonProperty]
		public string AdminWeedPermissions
		{
			get
			{
				if (adminWeedPermissions != stringplaceholder)
				{
					return adminWeedPermissions;
				}
				else
				{
					return "";
				}
			}
			set
			{
				adminWeedPermissions = value;
			}
		}
		public bool ShouldSerializeAdminWeedPermissions()
		{
			return (adminWeedPermissions != stringplaceholder);
		}

		private string adminHerbicidePermissions = "ęęęęęęęęęę";

		[JsonProperty]
		public string AdminHerbicidePermissions
		{
			get
			{
				if (adminHerbicidePermissions != stringplaceholder)
				{
					return adminHerbicidePermissions;
				}
				else
				{
					return "";
				}
			}
			set
			{
				adminHerbicidePermissions = value;
			}
		}
		public bool ShouldSerializeAdminHerbicidePermissions()
		{
			return (adminHerbicidePermissions != stringplaceholder);
		}

		/// <summary>
		/// This property name lacks the trailing s of IsWelsaRexGenerationEnabled in the
		/// GetUserData result, so the JSON key differs.
		/// </summary>
		private string isSybebexMapGenerationEnabled = "ęęęęęęęęęę";

		/// <summary>
		/// For example, setting true stores "true", the getter compares that string and returns
		/// true, and ShouldSerializeIsSybebexMapGenerationEnabled then lets the key be written.
		/// </summary>
		[JsonProperty]
		public bool IsSybebexMapGenerationEnabled
		{
			get
			{
				if (isSybebexMapGenerationEnabled == stringplaceholder)
				{
					return false;
				}
				else
				{
					return isSybebexMapGenerationEnabled == "true";
				}
			}
			set
			{
				isSybebexMapGenerationEnabled = value ? "true" : "false";
			}
		}
		public bool ShouldSerializeIsSybebexMapGenerationEnabled()
		{
			return (isSybebexMapGenerationEnabled != stringplaceholder);
		}

		private string isQualeVexEnabled = "ęęęęęęęęęę";

		/// <summary>
		/// A new optional field needs its own backing string, a placeholder-aware getter and a
		/// ShouldSerialize method named after the property; otherwise opt-out mode writes it every
		/// time.
		/// </summary>
		[JsonProperty]
		public bool IsQualeVexEnabled
		{
			get
			{
				if(isQualeVexEnabled == stringplaceholder)
				{
					return false;
				}
				else
				{
					return isQualeVexEnabled == "true";
				}
			}
			set
			{
				isQualeVexEnabled = value ? "true" : "false";
			}
		}
		public bool ShouldSerializeIsQualeVexEnabled()
		{
			return (isQualeVexEnabled != stringplaceholder);
		}
	}
}
