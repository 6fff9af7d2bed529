/*
 * Carries the crop plantings chosen for a batch harvest screen.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class BatchHarvest_Args
    {
        public List<CropPlantingDB> chosenCropPlantings { get; set; }
    }
}
