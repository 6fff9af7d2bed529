/*
 * Generic repository restricted to CRObject types, built from an ICRDataContext and offering
 * lookup by Guid.
 */
using System;
using RenraTec.Models;

namespace RenraTec.Models
{
    public class CRRepository<T>
        where T : CRObject
    {
        public CRRepository(ICRDataContext dataContext)
        {

        }
        public T GetByID(Guid id)
        {
            return null;
        }
    }
}
