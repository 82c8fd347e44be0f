#pragma warning disable CS1591

namespace CSI_Explorer
{
	public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
	{
		public Resource()
		{
		}
	}
}
