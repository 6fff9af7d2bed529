/*
 * Declares a weed distribution lookup entry with text, a long SortOrder and an Obsolete flag; the
 * file also holds the SampleType enum.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IWeedDistribution
    {
        Guid                WeedDistributionID { get; set; }
        string              Distribution { get; set; }
        long                SortOrder { get; set; }
        Boolean             Obsolete { get; set; }

        Boolean             Delete();
        Boolean             Delete(Boolean AddRevision);
        Boolean             Load(Guid WeedDistributionIDToLoad);
        Guid                RowID();
        Boolean             Save();
    }

    /// <summary>
    /// The values are explicit: 0 for TopSoil, 1 for SubSoil and 2 for Blended, so reordering the
    /// members leaves each number unchanged.
    /// </summary>
    public enum SampleType
    {
        TopSoil = 0,
        SubSoil = 1,
        Blended = 2
    }
}
