using System.Collections.Generic;

namespace BelroVan
{
	/// <summary>
	/// Treats two crop stage entries as equal when crop variety name and crop stage match, ignoring
	/// IDs.
	/// </summary>
	public class WeedObservationCropStageDB_Comparer : IEqualityComparer<WeedObservationCropStageDB>
	{
		public bool Equals(WeedObservationCropStageDB od1, WeedObservationCropStageDB od2)
		{
			if (od1.cropVarietyName == od2.cropVarietyName && od1.cropStage == od2.cropStage)
			{
				return true;
			}
			return false;
		}

		public int GetHashCode(WeedObservationCropStageDB od)
		{
			// Equal fields concatenate to equal strings, so equal entries hash alike.
			return (od.cropVarietyName + od.cropStage).GetHashCode();
		}
	}
}
