/*
 * Json.NET request body holding a requested new border offset in feet and the field points it
 * covers. The offset starts at double.MinValue, so an unset offset can be told apart from a zero
 * one.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.SybebexBox
{
	public class CommitOverriddenBorderValueRequest_V1
	{
		public CommitOverriddenBorderValueRequest_V1()
        {
			NewBorderOffsetRequested__feet = double.MinValue;
			Points = new List<SwatboxFieldPoint>();
        }
		
		[JsonProperty]
		public double NewBorderOffsetRequested__feet { get; set; }

		[JsonProperty]
		public List<SwatboxFieldPoint> Points { get; set; }
	}
}
