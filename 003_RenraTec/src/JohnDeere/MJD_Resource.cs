/*
 * Pairs a string ID with a list of MJD_Link entries, both held as public fields.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.JohnDeere
{
    public class MJD_Resource
    {
        public List<MJD_Link> Links;
        public String ID;
    }
}
