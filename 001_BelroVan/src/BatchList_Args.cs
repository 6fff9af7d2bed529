/*
 * Carries the work orders to show in a batch jobs list.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class BatchList_Args
    {
        public List<FieldWorkOrderObject> batchList { get; set; }
    }
}
