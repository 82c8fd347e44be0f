/*
 * Tells whether an array is non-null with at least one element.
 */
namespace CSI_Explorer.ETABS
{
	public static class ArrayHelpers
	{
		public static bool HasItems<T>(T[] items)
		{
			return items != null && items.Length > 0;
		}
	}
}
