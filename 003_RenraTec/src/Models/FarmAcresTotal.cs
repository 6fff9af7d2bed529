/*
 * Plain totals for a farm: nominal acres, GPS acres and field count.
 */
namespace RenraTec.Models
{
    public class FarmAcresTotal
    {
        public double AcresNominal;
        public double AcresGPS;
        public long FieldCount;
    }
}
