using System;

namespace MiveNex.SignalR
{ 
    /// <summary>
    /// Only Email, names, Password, TimeZone, ShowInDirectory, FarmName and Country have matching
    /// wrapper parameters; the address and phone fields keep their empty defaults unless set
    /// elsewhere.
    /// </summary>
    internal class CreateCropRecordsAccount_Request
    {
        public String Email { get; set; } = "";
        public String FirstName { get; set; } = "";
        public String LastName { get; set; } = "";
        public String AddressLine1 { get; set; } = "";
        public String AddressLine2 { get; set; } = "";
        public String BusinessPhone { get; set; } = "";
        public String Cellular { get; set; } = "";
        public String City { get; set; } = "";
        public String Fax { get; set; } = "";
        public String HomePhone { get; set; } = "";
        public String PostalCode { get; set; } = "";
        public String Province { get; set; } = "";
        public String Password { get; set; } = "";
        public String TimeZone { get; set; } = "";
        public bool ShowInDirectory { get; set; } = false;
        public String FarmName { get; set; } = "";
        public String Country { get; set; } = "";
    }

    /// <summary>
    /// Mirrors the public CreateCropRecordsAccountResult field for field, so the wrapper can copy it
    /// one property at a time.
    /// </summary>
    internal class CreateCropRecordsAccount_Result
    {
        public bool Success { get; set; } = false;
        public Guid UserID { get; set; } = Guid.Empty;
        public String UserName { get; set; } = "";
        public String TempPassword { get; set; } = "";
        public String ErrorMessage { get; set; } = "" ;
        public bool UserAlreadyExists { get; set; } = false;
        public bool InvalidUserName { get; set; } = false;
    }
}
