namespace CSI_Explorer.ETABS
{
	public enum AreaKind
	{
		Wall,
		Floor,
		Area,
		Plate,
		Shell
	}

	/// <summary>An area bay: its points, each with the number of stories it lies below the area's story.</summary>
	public class AreaDefinition
	{
		/// <summary>
		/// Point numbers are 1-based positions in the reader's point list.
		/// </summary>
		internal (int, int)[] connPoints;
		internal AreaKind type;

		public AreaDefinition(string label, (int, int)[] connPoints, AreaKind type)
		{
			this.connPoints = connPoints;
			this.type = type;
		}
	}
}
