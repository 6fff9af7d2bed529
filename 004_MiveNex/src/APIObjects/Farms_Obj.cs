/*
 * Data shapes for a list of farms, where each farm starts with an empty Guid and an empty name
 * until set.
 */
using System; using System.Collections.Generic; using Newtonsoft.Json; using System.Diagnostics;
namespace MiveNex.APIObjects {
	internal class Farms_Obj {
		public List<Farm_Obj> farms { get; set; }
	}
	internal class Farm_Obj {
		public Guid farmID { get; set; } = Guid.Empty;
		public string farmName { get; set; } = "";
	}
}
