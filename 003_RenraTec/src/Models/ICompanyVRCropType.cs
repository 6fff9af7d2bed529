/*
 * Holds a company's zone rates for one VR crop type: a default rate, ten numbered zone rates, and
 * one unit string shared by all of them.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyVRCropType
    /// Generated 5/8/2017 1:36:34 PM by Database Model Generator
    /// </summary>
	public interface ICompanyVRCropType
	{
        Guid CompanyID { get; set; }

        Guid CompanyVRCropTypeID { get; set; }

        double DefaultRate { get; set; }

        string VRCropType { get; set; }

        /// <summary>
        /// The zone properties are declared alphabetically, so Zone10Rate comes before Zone1Rate;
        /// the zones run from 1 to 10.
        /// </summary>
        double Zone10Rate { get; set; }

        double Zone1Rate { get; set; }

        double Zone2Rate { get; set; }

        double Zone3Rate { get; set; }

        double Zone4Rate { get; set; }

        double Zone5Rate { get; set; }

        double Zone6Rate { get; set; }

        double Zone7Rate { get; set; }

        double Zone8Rate { get; set; }

        double Zone9Rate { get; set; }

        string ZoneRateUnit { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
	}
}
