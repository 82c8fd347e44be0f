namespace CSI_Explorer.ETABS
{
	/// <summary>A story level: its label, its height over the story below and its elevation.</summary>
	public class LabeledPoint
	{
		/// <summary>
		/// Only the elevation is stored. The label and height passed in are dropped.
		/// </summary>
		internal double elevation;

		public LabeledPoint(string label, double height, double elevation)
		{
			this.elevation = elevation;
		}
	}
}
