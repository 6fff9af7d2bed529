/*
 * Holds one logged field point: position, two conductivity readings with compensated versions,
 * border-generation values as recorded in the field alongside overridden versions, and GPS quality
 * data. The constructor marks most doubles as unset with double.MinValue and strings with empty.
 * Clone copies the listed properties into a new object, and the NaN-cleaning variant builds on
 * Clone to replace NaN in selected doubles, since JSON has no literal for NaN.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.SybebexBox
{
	public class SwatboxFieldPoint
	{
		public string pointType { get; set; }

		public double lat { get; set; }
		public double lon { get; set; }
		public double ec05 { get; set; }
		public double ec10 { get; set; }
		/// <summary>
		/// Starts at half of double.MinValue, a finite number that differs from the double.MinValue
		/// the constructor gives the other doubles.
		/// </summary>
		public double mySecretConvertedNaNValue { get; set; } = double.MinValue / 2;
		public Guid swatboxpointid { get; set; }
		public double compensated_ec05 { get; set; }
		public double compensated_ec10 { get; set; }
		public DateTime dt { get; set; }
		public bool point05Valid { get; set; }
		public bool point10Valid { get; set; }
		/// <summary>
		/// Each border value has an Overridden twin, so a point can carry both the value recorded
		/// in the field and a replacement for it.
		/// </summary>
		public double borderOffsetAsDefinedByDriverInField__feet { get; set; }
		public bool borderGenerationPaused { get; set; }
		public bool borderGenerationStart { get; set; }
		public bool borderGenerationEnd { get; set; }
		public double borderOffsetOverridden__feet { get; set; }
		public bool borderGenerationPausedOverridden { get; set; }
		public bool borderGenerationStartOverridden { get; set; }
		public bool borderGenerationEndOverridden { get; set; }
		public bool workWithThisPoint { get; set; }
		public string originalBorderOffsetPassed { get; set; }
		public string originalBorderOffsetPassedOverridden { get; set; }
		public double trackingAngle { get; set; }
		public string farmName { get; set; }
		public string fieldName { get; set; }
		public string landLocation { get; set; }
		public string swatboxName { get; set; }
		/// <summary>
		/// The constructor leaves speed, satellites, hdop, vdop, fix and gtk_idx at 0 and rtk at
		/// null, so for these fields a 0 cannot be told apart from unset.
		/// </summary>
		public double speed { get; set; }
		public double satellites { get; set; }
		public double hdop { get; set; }
		public double vdop { get; set; }
		public string rtk { get; set; }
		public double fix { get; set; }
		public int gtk_idx { get; set; }
		public string note { get; set; }
		public double height { get; set; }

		public SwatboxFieldPoint()
		{
			// double.MinValue marks a reading as unset, keeping it distinguishable from a reading
			// of zero.
			lat = double.MinValue;
			lon = double.MinValue;
			ec05 = double.MinValue;
			ec10 = double.MinValue;
			swatboxpointid = default(Guid);
			compensated_ec05 = double.MinValue;
			compensated_ec10 = double.MinValue;
			dt = DateTime.MinValue;
			point05Valid = false;
			point10Valid = false;
			borderOffsetAsDefinedByDriverInField__feet = double.MinValue;
			borderGenerationPaused = false;
			borderGenerationStart = false;
			borderGenerationEnd = false;
			borderOffsetOverridden__feet = double.MinValue;
			borderGenerationPausedOverridden = false;
			borderGenerationStartOverridden = false;
			borderGenerationEndOverridden = false;
			workWithThisPoint = false;
			originalBorderOffsetPassed = string.Empty;
			originalBorderOffsetPassedOverridden = string.Empty;
			trackingAngle = double.MinValue;
			farmName = string.Empty;
			fieldName = string.Empty;
			landLocation = string.Empty;
			swatboxName = string.Empty;
			note = string.Empty;
			height = double.MinValue;
			pointType = string.Empty;
		}

		public SwatboxFieldPoint Clone()
		{
			// Value types are copied. Strings are copied by reference, but .NET strings are
			// immutable, so later reassigning one point's string leaves the other point unchanged.
			return new SwatboxFieldPoint()
			{
				lat = lat,
				lon = lon,
				ec05 = ec05,
				ec10 = ec10,
				swatboxpointid = swatboxpointid,
				compensated_ec05 = compensated_ec05,
				compensated_ec10 = compensated_ec10,
				dt = dt,
				point05Valid = point05Valid,
				point10Valid = point10Valid,
				borderOffsetAsDefinedByDriverInField__feet = borderOffsetAsDefinedByDriverInField__feet,
				borderGenerationPaused = borderGenerationPaused,
				borderGenerationStart = borderGenerationStart,
				borderGenerationEnd = borderGenerationEnd,
				borderOffsetOverridden__feet = borderOffsetOverridden__feet,
				borderGenerationPausedOverridden = borderGenerationPausedOverridden,
				borderGenerationStartOverridden = borderGenerationStartOverridden,
				borderGenerationEndOverridden = borderGenerationEndOverridden,
				workWithThisPoint = workWithThisPoint,
				originalBorderOffsetPassed = originalBorderOffsetPassed,
				originalBorderOffsetPassedOverridden = originalBorderOffsetPassedOverridden,
				trackingAngle = trackingAngle,
				farmName = farmName,
				fieldName = fieldName,
				landLocation = landLocation,
				swatboxName = swatboxName,
				speed = speed,
				satellites = satellites,
				hdop = hdop,
				vdop = vdop,
				rtk = rtk,
				fix = fix,
				note = note,
				height = height,
				pointType = pointType
			};
		}
		/// <summary>
		/// Works on a clone, so the caller's point keeps its NaN values. It checks only lat, lon,
		/// the raw and compensated readings, both border offsets, trackingAngle and height. With
		/// alternativeValue -1, a NaN ec05 becomes -1 while a NaN speed is left as is.
		/// </summary>
		public SwatboxFieldPoint CloneAndRemoveNaNsBecauseImJsoningThisObject(double alternativeValue)
		{
			SwatboxFieldPoint sfp = Clone();

			// double.IsNaN is needed because NaN never equals anything, itself included, so
			// comparing with == would always be false.
			if (double.IsNaN(sfp.lat)) sfp.lat = alternativeValue;
			if (double.IsNaN(sfp.lon)) sfp.lon = alternativeValue;
			if (double.IsNaN(sfp.ec05)) sfp.ec05 = alternativeValue;
			if (double.IsNaN(sfp.ec10)) sfp.ec10 = alternativeValue;
			if (double.IsNaN(sfp.compensated_ec05)) sfp.compensated_ec05 = alternativeValue;
			if (double.IsNaN(sfp.compensated_ec10)) sfp.compensated_ec10 = alternativeValue;
			if (double.IsNaN(sfp.borderOffsetAsDefinedByDriverInField__feet)) sfp.borderOffsetAsDefinedByDriverInField__feet = alternativeValue;
			if (double.IsNaN(sfp.borderOffsetOverridden__feet)) sfp.borderOffsetOverridden__feet = alternativeValue;
			if (double.IsNaN(sfp.trackingAngle)) sfp.trackingAngle = alternativeValue;
			if (double.IsNaN(sfp.height)) sfp.height = alternativeValue;
			return sfp;
		}
	}
}
