namespace RenraTec.Models.Inventory
{
    //  values need to match up with definition in CropRecords cloud
    public enum GrainStorageLocationType
    {
        /// <summary>
        /// The stored numbers must match the cloud definition, so never renumber these values. Add
        /// new ones at the end.
        /// </summary>
        Unknown     = 0,
        Bin         = 1,
        Tank        = 2,
        Pile        = 3,
        Shed        = 4,
        MiniBulk    = 5
    }
}
