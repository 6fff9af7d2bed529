using System;


namespace RenraTec.Models
{
    /// <summary>
    /// FieldVRDefault interface
    /// </summary>
    public interface IFieldVRDefault
    {
        #region Properties

        /// <summary>
        /// Property FieldAbbrev
        /// </summary>
        string FieldAbbrev { get; set; }

        /// <summary>
        /// Property FieldID
        /// </summary>
        Guid FieldID { get; set; }

        /// <summary>
        /// Property MapFileReferenceID
        /// </summary>
        Guid MapFileReferenceID { get; set; }

        /// <summary>
        /// Property PrescriptionFormat
        /// </summary>
        string PrescriptionFormat { get; set; }

        /// <summary>
        /// Property PrescriptionJson
        /// </summary>
        string PrescriptionJson { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        bool Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        bool Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(System.Guid FieldIDToLoad);

        /// <summary>
        /// Reload method
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        bool Save();
        #endregion
    }
}
