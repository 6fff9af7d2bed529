/*
 * Fetches an item by Guid or creates a new one.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// The out modifier makes the interface covariant, so an IRepository&lt;string&gt; can stand
    /// where an IRepository&lt;object&gt; is expected.
    /// </summary>
    public interface IRepository<out T>
    {
        T GetByID(Guid id);
        T CreateNew();
    }
}
