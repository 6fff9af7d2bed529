/*
 * Lists contacts, each an ID with contact and company names, behind a success flag; the list
 * starts empty and neither class sets JSON attributes.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class ServerSync_GetUserContacts_Result_V1
    {
        public bool Success { get; set; }

        public List<ServerSync_GetUserContacts_Contact_V1> Contacts { get; set; }
            = new List<ServerSync_GetUserContacts_Contact_V1>();
    }

    public class ServerSync_GetUserContacts_Contact_V1
    {
        public Guid ContactID { get; set; } = Guid.Empty;
        public string ContactName { get; set; } = "";
        public string CompanyName { get; set; } = "";
    }

}
