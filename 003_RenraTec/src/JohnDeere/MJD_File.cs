/*
 * Plain data holder for one shared file's metadata, using public fields instead of properties.
 */
using System;

namespace RenraTec.JohnDeere
{
    public class MJD_File
    {
        /* http://wiki.deere.com/wiki/display/jdapimain/Fileshare+API#FileshareAPI-GettingAllFilesinyourFileShare */

        public String Name;
        public String Type;
        public String CreatedTime;
        public String ModifiedTime;
        /// <summary>
        /// nativeSize is the only numeric member. transferPending and shared are Boolean, while
        /// archived, success and visibleViaShare are kept as strings.
        /// </summary>
        public Int64 nativeSize;
        public String source;
        public Boolean transferPending;
        public String visibleViaShare;
        public Boolean shared;
        public String status;
        public String invalidFileReasonText;
        public String archived;
        public String success;
    }
}
