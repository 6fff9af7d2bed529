/*
 * Hands out ClientDeviceUser objects bound to one data context and lists the contacts and farms on
 * the device. GetByID and CreateNew both go through the ClientDeviceUser constructor, which
 * queries the global database at once. Contacts reads the context's user database, while Farms
 * reads the user database held in the global navigation state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;

namespace BelroVan
{
    public class ClientDeviceUserRepository : IClientDeviceUserRepository
    {
        private CRDataContext dataContext;

        public ClientDeviceUserRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public IClientDeviceUser GetByID(Guid id)
        {
            return new ClientDeviceUser(dataContext, id);
        }

        /// <summary>
        /// A blank device user that is not in the database yet.
        /// </summary>
        public IClientDeviceUser CreateNew()
        {
            // Still runs the constructor's lookup, passing Guid.Empty as the ID.
            return new ClientDeviceUser(dataContext, Guid.Empty);
        }

        public List<IContact> Contacts(IClientDeviceUser clientDeviceUser)
        {
            var userDatabase = dataContext.UserDatabase.getCon();
            var hyperionContacts = new List<IContact>();

            // No WHERE clause, so every ContactDB row is wrapped in a Contact.
            var sql = "SELECT * FROM ContactDB";
            var contactDBs = userDatabase.Query<ContactDB>(sql);

            foreach (var dbContact in contactDBs)
            {
                hyperionContacts.Add(new Contact(dataContext, dbContact));
            }

            return hyperionContacts;
        }

        public  Task<List<IFarm>> Farms(IClientDeviceUser clientDeviceUser, bool OnlySubscribedOrNewFarms, bool IncludeObsolete)
        {
            // Uses the global navigation state's user database, not dataContext, to fetch the farm
            // rows.
            var dbFarms = FarmDB_Manager.getFarms(Global.navigationState.userDatabase);
            var hprFarms = new List<IFarm>();

            foreach (var farmDB in dbFarms)
            {
                hprFarms.Add(new Farm(dataContext, farmDB));
            }

            // The list is built synchronously and returned as an already completed task.
            return Task.FromResult(hprFarms); 
        }
    }
}
