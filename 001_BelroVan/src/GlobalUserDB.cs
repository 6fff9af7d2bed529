/*
 * Row type with an id, login name, password and integer license flag. Unlike the other row types
 * here, it carries no primary key attribute.
 */
using System;

namespace BelroVan
{
    [Obsolete("This class got merged into ClientDeviceUserDB, just keeping this class around for the database update code")]
    public  class GlobalUserDB
    {

        public string GlobalUserID { get; set; }



        public string userName { get; set; }
        public string password { get; set; }

        public int acceptLicense { get; set; }

        [Obsolete("NOT USED ANYMORE")]
        public int standalone { get; set; }

        public GlobalUserDB()
        {

        }
    }
}
