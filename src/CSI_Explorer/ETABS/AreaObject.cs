namespace CSI_Explorer.ETABS
{
	/// <summary>An area bay placed on a story.</summary>
	public class AreaObject
	{
		internal int definitionIndex;
		/// <summary>
		/// A 1-based story number. Drawing subtracts one before it indexes the stories.
		/// </summary>
		internal int storyIndex;

		public AreaObject(string label, int definitionIndex, int storyIndex, int valueA, int valueB)
		{
			this.definitionIndex = definitionIndex;
			this.storyIndex = storyIndex;
		}
	}
}
