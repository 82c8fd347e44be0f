using System.Collections.Generic;

namespace CSI_Explorer.ETABS
{
	/// <summary>The names of the records in an ETABS model, by their ids.</summary>
	public static class StringLookup
	{
		private static readonly Dictionary<int, string> names = new Dictionary<int, string>
		{
			{ 547228712, "ProjectStartup" },
			{ 547228735, "Guide" },
			{ 547228747, "Story" },
			{ 547228768, "PointName" },
			{ 547228784, "LineBay" },
			{ 547229582, "AreaBay" },
			{ 547229596, "Joint" },
			{ 547229606, "Frame" },
			{ 547229618, "Area" },
			{ 547229646, "Link" }
		};

		public static string Get(int id)
		{
			// An id not in the table throws KeyNotFoundException; there is no fallback name.
			return names[id];
		}
	}
}
