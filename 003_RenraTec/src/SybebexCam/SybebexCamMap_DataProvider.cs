using System;
using System.Collections.Generic;
using RenraTec.Models;

namespace RenraTec.SybebexCam
{
    /// <summary>
    /// Supplies sprayer camera map layers by field and date range.
    /// </summary>
    public interface SybebexCamMap_DataProvider
    {
        // get all fields that has any sybebex cam maps inside the date range
        List<IField> FieldsForDateRange(ICRDataContext dataContext, DateTime startDateUtc, DateTime endDateUtc);

        // get all swatcam maps on a given field
        List<SybebexCamMapImageDataLayer> SybebexCamPoints(IField field, DateTime startDateUtc, DateTime endDateUtc);
    }
}
