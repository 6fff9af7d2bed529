/*
 * Awaitable callback signature that receives a farm record, a field record and a crop year.
 */
using System.Threading.Tasks;

namespace BelroVan.Views.Reports
{
    public delegate Task VRReportFieldSelectedEvent(FarmDB farmDB, FieldDB fieldDB, int cropYear);
}
