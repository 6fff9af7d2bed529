/*
 * Carries the crop plantings chosen for a batch field work screen.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class BatchFieldWork_Args
    {
        public List<CropPlantingDB> chosenCropPlantings { get; set; }
    }
}
