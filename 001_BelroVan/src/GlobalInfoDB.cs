/*
 * Row type keyed by a string id that holds a previous login name and password and a server
 * address.
 */
using System;

namespace BelroVan
{
    public class GlobalInfoDB
    {
        [SQLite.PrimaryKeyAttribute]
        public String globalInfoID { get; set; }

        public String previousUserName { get; set; }
        public String previousPassword { get; set; }
        public String serverAddress { get; set; }

        public GlobalInfoDB()
        {

        }
    }
}
