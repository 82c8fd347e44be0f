namespace CSI_Explorer.ETABS
{
	/// <summary>A plan point (ETABS) or a node (SAFE).</summary>
	public class Joint2
	{
		internal double x;
		internal double y;
		/// <summary>
		/// EtabsDatabase subtracts z from the story elevation. SafeDatabase draws z as it is.
		/// </summary>
		internal double z;

		public Joint2(string label, double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
}
