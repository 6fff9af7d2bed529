/*
 * Forwards PostGIS spatial operations on WKT geometry strings to a CropRecordsServer instance. The
 * stored user name and password hash are passed with every call, and the nested Result is
 * unwrapped to return a plain value.
 */
using RenraTec.Sync;

namespace RenraTec.Helper
{
    public class PostGIS
    {
        public Sync.CropRecordsServer crs;
        public string userName = string.Empty;
        public string passwordHash = string.Empty;

        public PostGIS(RenraTec.Sync.CropRecordsServer CRSInstantiated, string UserName, string PasswordHash)
        {
            this.userName = UserName;
            this.passwordHash = PasswordHash;
            this.crs = CRSInstantiated;
        }

        public bool ST_Contains(string wkt_A, string wkt_B)
        {
           // True when geometry A contains geometry B, as computed by the server.
           return this.crs.PostGIS_ST_Contains(this.userName, this.passwordHash, wkt_A, wkt_B).Result.Result.aContainsB;
        }

        public string ST_Difference(string wkt_A, string wkt_B)
        {
           // Returns the part of A not covered by B, as WKT.
           return this.crs.PostGIS_ST_Difference(this.userName, this.passwordHash, wkt_A, wkt_B).Result.Result.wkt;
        }

        public string ST_Union(string wkt_A, string wkt_B)
        {
           // Returns the merged geometry of A and B, as WKT.
           return this.crs.PostGIS_ST_Union(this.userName, this.passwordHash, wkt_A, wkt_B).Result.Result.wkt;
        }
    }
}
