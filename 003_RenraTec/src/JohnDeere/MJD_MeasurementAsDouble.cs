/*
 * Extends MJD_AbstractMeasurement with one settable Double value, ValueAsDouble.
 */
using System;

namespace RenraTec.JohnDeere
{
    public class MJD_MeasurementAsDouble : MJD_AbstractMeasurement
    {
        /* http://wiki.deere.com/wiki/display/jdapimain/SHP+Files - 3.1.2.6. MeasurementAsDouble */

        public Double ValueAsDouble { get; set; }
    }
}
