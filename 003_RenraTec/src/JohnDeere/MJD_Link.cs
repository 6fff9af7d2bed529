/*
 * Holds one link's Rel, Uri and Followable values, all as strings.
 */
using System;

namespace RenraTec.JohnDeere
{
    public class MJD_Link
    {
        public String Rel, Uri, Followable;
    }
}
