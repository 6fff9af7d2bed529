/*
 * Loads or creates client device users and looks up their contacts and farms; only the farm lookup
 * is asynchronous and takes two filtering flags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.Models
{
    public interface IClientDeviceUserRepository
    {
        IClientDeviceUser GetByID(Guid id);

        IClientDeviceUser CreateNew();

        List<IContact> Contacts(IClientDeviceUser clientDeviceUser);

        Task<List<IFarm>> Farms(IClientDeviceUser clientDeviceUser, bool OnlySubscribedOrNewFarms, bool IncludeObsolete);
    }
}
