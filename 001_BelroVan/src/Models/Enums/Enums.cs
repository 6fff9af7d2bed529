/*
 * Enums for work order list sorting, list kinds, job filtering and ring type.
 */
namespace BelroVan.Models.Enums
{
    public enum FieldWorkOrderList_SortOrder
    {
        Priority,
        FieldName,
    }

    /// <summary>
    /// Unspecified is 0, so a list type left unset defaults to Unspecified.
    /// </summary>
    public enum FieldWorkOrdersListType
    {
        Unspecified,
        Harvest,
        Spray,
        FieldWork,
        Seed,
        Fertilize,
        Combined,
        Scouting,
    }

    public enum JobSelectionModeType
    {
        OpenJobs,
        CompletedJobs,
    }

    public enum RingType
    {
        System,
        Custom,
    }
}
