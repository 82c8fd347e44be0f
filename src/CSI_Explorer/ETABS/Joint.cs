/*
 * Keeps, of its constructor arguments, only the frame bay's index, the story's index and the frame
 * kind.
 */
namespace CSI_Explorer.ETABS
{
	/// <summary>A frame bay placed on a story.</summary>
	public class Joint
	{
		internal int frameIndex;
		internal int storyIndex;
		internal FrameKind type;

		public Joint(string label, int frameIndex, string frameLabel, int storyIndex, int connValue, FrameKind type, int assignValue)
		{
			this.frameIndex = frameIndex;
			this.storyIndex = storyIndex;
			this.type = type;
		}
	}
}
