/*
 * Declares two parallel fast-insert row contracts. Each is comparable only to its own kind, so
 * lists of it can be sorted.
 */
using System;

namespace RenraTec.Models
{
    public interface IBaseRow_FastUpdate : IComparable<IBaseRow_FastUpdate>
    {
        void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand);

        string TableName { get; }
        Guid UniqueRowID { get; }
    }

    /// <summary>
    /// ICRDataContext.FileSyncDBUpdateFast accepts only this second form.
    /// </summary>
    public interface IBaseRow_FastUpdate3 : IComparable<IBaseRow_FastUpdate3>
    {
        void FastInsert3(ICommandWrapper commandWrapper, bool CreateParameters);

        string TableName { get; }
        Guid UniqueRowID { get; }
    }
}
