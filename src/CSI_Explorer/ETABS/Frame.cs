namespace CSI_Explorer.ETABS
{
	/// <summary>
	/// EtabsDatabase sets the first four kinds from label letters. SafeDatabase sets unknown and
	/// inside.
	/// </summary>
	public enum FrameKind
	{
		Other,
		Beam,
		Brace,
		Link,
		unknown,
		inside,
		outside
	}

	/// <summary>A frame bay: a line between two points, the second one storyOffset stories lower.</summary>
	public class Frame
	{
		internal string label;
		/// <summary>
		/// 1-based positions in the reader's point list.
		/// </summary>
		internal int pt1;
		internal int pt2;
		internal int storyOffset;
		internal FrameKind type;

		public Frame(string label, int pt1, int pt2, int storyOffset, FrameKind type)
		{
			this.label = label;
			this.pt1 = pt1;
			this.pt2 = pt2;
			this.storyOffset = storyOffset;
			this.type = type;
		}
	}
}
