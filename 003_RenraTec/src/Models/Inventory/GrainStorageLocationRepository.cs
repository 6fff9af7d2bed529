/*
 * Groups the repository operations for grain storage locations around the data context its
 * constructor stores. These cover lookup by ID, creation for a farm, per-farm listing, and moving
 * all or part of the grain from a source to a destination on behalf of a contact.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models.Inventory
{
    public class GrainStorageLocationRepository
    {
        ICRDataContext dataContext;

        private GrainStorageLocation GetByID(Guid id)
        {

            return null;
        }
        public GrainStorageLocation CreateNew(GrainStorageLocationType locationType, string StorageLocationName, IFarm farm)
        {
            return new GrainStorageLocation();
        }

        public GrainStorageLocationRepository(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public List<GrainStorageLocation> GrainStorageLocations(IFarm farm)
        {
            return new List<GrainStorageLocation>();
        }

        public GrainMoveResult MoveAllGrain(IContact contact, GrainStorageLocation source, GrainStorageLocation destination)
        {
            return new GrainMoveResult();
        }

        public GrainMoveResult MoveGrain(IContact contact, GrainStorageLocation source, GrainStorageLocation destination, List<GrainQuantity> quantity, bool sourceEmptied)
        {
            return new GrainMoveResult();
        }
    }
}
