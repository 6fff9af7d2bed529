using System;

namespace RenraTec.Models
{
    /// <summary>
    /// FieldOwner interface
    /// </summary>
    public interface IFieldOwner
    {
        #region Properties

        /// <summary>
        /// Property CompanyID
        /// </summary>
        Guid CompanyID { get; set; }

        /// <summary>
        /// Property FieldID
        /// </summary>
        Guid FieldID { get; set; }

        /// <summary>
        /// Property FieldOwnerID
        /// </summary>
        Guid FieldOwnerID { get; set; }

        /// <summary>
        /// Property OwnerName
        /// </summary>
        string OwnerName { get; set; }

        /// <summary>
        /// Property Percentage
        /// </summary>
        double Percentage { get; set; }

        #endregion
    }
}
