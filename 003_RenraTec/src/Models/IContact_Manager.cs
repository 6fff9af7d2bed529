namespace RenraTec.Models
{
    public static class IContact_Manager
    {
        /// <summary>
        /// The first name and the last name's initial, for example "Anna K.".
        /// </summary>
        public static string FirstNameAndInitial(IContact contact)
        {
            string lastName = contact.LastName ?? "";
            return (contact.FirstName + (lastName.Length > 0 ? " " + lastName.Substring(0, 1) + "." : "")).Trim();
        }
    }
}
