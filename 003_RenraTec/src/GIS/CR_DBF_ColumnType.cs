/*
 * Column types for DBF tables. With no explicit values they are numbered 0 to 16 in listed order,
 * and UnKnown is last at 16.
 */
namespace RenraTec.GIS
{
    public enum CR_DBF_ColumnType
    {
        Character,
        Number,
        Logical,
        Date,
        Memo,
        FloatingPoint,
        Binary,
        General,
        Picture,
        Currency,
        DateTime,
        Integer,
        VariField,
        Variant,
        TimeStamp,
        Double,
        UnKnown
    }
}
