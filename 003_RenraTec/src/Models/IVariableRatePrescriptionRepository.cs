/*
 * Declares a repository that fetches a prescription by Guid or creates a new one, both
 * synchronously.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IVariableRatePrescriptionRepository
    {
        IVariableRatePrescription GetByID(Guid id);
        IVariableRatePrescription CreateNew();
    }
}
