/*
 * Defines value equality for EquipmentDB records by comparing their stored fields, so the records
 * can be used as keys in hash-based collections or passed to LINQ calls that accept an
 * IEqualityComparer, such as Distinct. Equals and GetHashCode work as a pair. Two records that
 * Equals accepts build identical concatenated strings in GetHashCode, and so get identical hash
 * codes.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class EquipmentDB_Comparer : IEqualityComparer<EquipmentDB>
    {
        /// <summary>
        /// Returns true only when every listed field matches. Because &amp;&amp; short-circuits,
        /// the first differing field ends the check. Both arguments must be non-null, since the
        /// first member access on a null argument throws NullReferenceException. The dateChanged
        /// and previousDateChanged fields are not compared, so two copies that differ only in their
        /// change stamps count as equal.
        /// </summary>
        public bool Equals(EquipmentDB equip1, EquipmentDB equip2)
        {
            return equip1.equipmentID == equip2.equipmentID &&
                    equip1.equipmentName == equip2.equipmentName &&
                    equip1.description == equip2.description &&
                    equip1.equipmentType == equip2.equipmentType &&
                    equip1.mfgYear == equip2.mfgYear &&
                    equip1.manufacturer == equip2.manufacturer &&
                    equip1.model == equip2.model &&
                    equip1.serialNumber == equip2.serialNumber &&
                    equip1.engine == equip2.engine &&
                    equip1.transmission == equip2.transmission &&
                    equip1.tires == equip2.tires &&
                    equip1.engineOil == equip2.engineOil &&
                    equip1.transmissionFluid == equip2.transmissionFluid &&
                    equip1.notes == equip2.notes &&
                    equip1.plateNumber == equip2.plateNumber &&
                    equip1.condition == equip2.condition &&
                    equip1.engineSize == equip2.engineSize &&
                    equip1.ownership == equip2.ownership &&
                    equip1.fuel == equip2.fuel &&
                    equip1.coolant == equip2.coolant &&
                    equip1.active == equip2.active &&
                    equip1.meter1 == equip2.meter1 &&
                    equip1.meter2 == equip2.meter2 &&
                    equip1.VIN == equip2.VIN &&
                    equip1.category == equip2.category &&
                    equip1.oilFilter == equip2.oilFilter &&
                    equip1.airFilter == equip2.airFilter &&
                    equip1.fuelFilter == equip2.fuelFilter &&
                    equip1.weight == equip2.weight &&
                    equip1.length == equip2.length &&
                    equip1.width == equip2.width &&
                    equip1.height == equip2.height &&
                    equip1.wheelBase == equip2.wheelBase &&
                    equip1.axles == equip2.axles;
        }

        /// <summary>
        /// Joins the field values into one string and hashes that string. Joining loses the
        /// boundaries between fields: a name "ab" with description "c" and a name "a" with
        /// description "bc" both produce "abc", and so the same hash. Equals then tells such
        /// records apart. A null argument throws on the first member access.
        /// </summary>
        public int GetHashCode(EquipmentDB equip)
        {
            return (equip.equipmentID +
                    equip.equipmentName +
                    equip.description +
                    equip.equipmentType +
                    equip.mfgYear.ToString() +
                    equip.manufacturer +
                    equip.model +
                    equip.serialNumber +
                    equip.engine +
                    equip.transmission +
                    equip.tires +
                    equip.engineOil +
                    equip.transmissionFluid +
                    equip.notes +
                    equip.plateNumber +
                    equip.condition +
                    equip.engineSize +
                    equip.ownership +
                    equip.fuel +
                    equip.coolant +
                    equip.active.ToString() +
                    equip.meter1 +
                    equip.meter2 +
                    equip.VIN +
                    equip.category +
                    equip.oilFilter +
                    equip.airFilter +
                    equip.fuel +
                    equip.weight +
                    equip.length +
                    equip.width +
                    equip.height +
                    equip.wheelBase +
                    equip.axles).GetHashCode();

        }
    }
}
