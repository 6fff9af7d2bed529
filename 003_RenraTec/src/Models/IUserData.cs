using System;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// User Data extends the basic AAUsers table on the server with additional
    /// fields used by the application.
    /// </summary>
    public interface IUserData
    {

        /// <summary>
        /// The admin permissions are stored as strings. Their format is not defined here.
        /// </summary>
        string AdminCropPermissions { get; set; }

        string AdminHerbicidePermissions { get; set; }

        /// <summary>
        /// This single flag sits alongside the per-area permission strings.
        /// </summary>
        bool Administrator { get; set; }

        string AdminWeedPermissions { get; set; }

        /// <summary>
        /// This stores the setting as a string. The read-only flag below is derived from it.
        /// </summary>
        string WelsaRexGeneration { get; set; }
        /// <summary>
        /// This is read-only and follows WelsaRexGeneration, so set that string instead.
        /// </summary>
        bool WelsaRexGenerationEnabled { get; }

        /// <summary>
        /// The SLUID of the user.
        /// </summary>
        Guid UserID { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        void Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load a record from the sqliteDB using UserIDToLoad.
        /// </summary>
        /// <param name="UserIDToLoad"></param>
        /// <returns></returns>
        bool Load(Guid UserIDToLoad);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        void Save();
    }
}
