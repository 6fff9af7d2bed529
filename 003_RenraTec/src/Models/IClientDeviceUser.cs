using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using RenraTec;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for ClientDeviceUser
    /// Generated 6/27/2017 1:58:06 PM by Database Model Generator
    /// </summary>
    public interface IClientDeviceUser
	{
		Guid ClientDeviceUserID { get; set; }

		Guid UserID { get; set; }

		string UserName { get; set; }

		/// <summary>
		/// Password can only be set; it is read back through PasswordBytes or the hash.
		/// </summary>
		string Password { set; }

		byte[] PasswordBytes { get; set; }

		/// <summary>
		/// Read-only and derived from the stored password.
		/// </summary>
		string PasswordSHA256 { get; }

		string UserDescription { get; set; }

		string ServerName { get; set; }

		bool SyncAllFarms { get; set; }

        string UserTimeZone { get; set; }

        bool IsAdministrator { get; set; }

        Guid ClientDeviceID { get; set; }

        bool Initialized { get; set; }
        
		/// <summary>
		/// Save the data to the database
		/// </summary>
		void Save();

		/// <summary>
		/// Delete the data from the database
		/// </summary>
		void Delete();

		IContact IContact();

        /// <summary>
        /// The first flag limits the list to subscribed or new farms; the second keeps obsolete
        /// ones.
        /// </summary>
        List<IFarm> IFarms(bool onlySubscribedOrNewFarms, bool includeObsolete);

		/// <summary>
		/// Returns whether the queue sequence was stored.
		/// </summary>
		bool SetQueueSeq(string QueueSeq);

        ICRDataContext DataContext();

        /// <summary>
        /// Returns false when the row can no longer be read.
        /// </summary>
        bool Reload();

	    Guid ContactID { get; set; }

        /// <summary>
        /// Returns the ISybebexBoxes that the ClientDeviceUser has permission to view
        /// </summary>
        /// <returns></returns>
	    Task<List<ISybebexBox>> ISybebexBoxes();
    }
}
