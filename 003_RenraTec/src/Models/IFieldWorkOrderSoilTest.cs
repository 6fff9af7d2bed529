/*
 * Declares a soil-test row tied to a field work order, with load, save and delete.
 */
using System;
namespace RenraTec.Models
{
    public interface IFieldWorkOrderSoilTest
    {
        Guid FieldWorkOrderID { get; set; }
        Guid FieldWorkOrderSoilTestID { get; set; }
        string Package { get; set; }
        string SampleType { get; set; }

        /// <summary>
        /// Delete and Save return void here. The Delete overloads can also take an AddRevision
        /// flag, a source-screen Guid, or both.
        /// </summary>
        void Delete();
        void Delete(bool AddRevision);
        void Delete(bool AddRevision, Guid sourceScreen);
        void Delete(Guid SourceScreen);
        bool Load(Guid FieldWorkOrderSoilTestIDToLoad);
        Guid RowID();
        void Save();
        void Save(Guid sourceScreen);
    }
}
