using System.IO.Compression;
using System.Text;

namespace CSI_Explorer.Tests
{
	/// <summary>
	/// Writes small model files in the record layout that the readers look for: a header with the
	/// signature and the version, padding, then the gzip stream of records. Lengths are in metres.
	/// </summary>
	internal static class ModelFiles
	{
		/// <summary>Stories at 0, 3 and 6; points of an 8 x 4 plan moved by shift in X; columns C1 and C2, beam B1, floor F1 and wall W1.
		/// lastAssign is the value after the 1.0 marker of the last frame and the last area on the stories.</summary>
		public static byte[] Etabs(string signature = "ETABS", string version = "19.0.0", double shift = 0, int lastAssign = 1)
		{
			// BinaryWriter writes each string with a length prefix and each int as 4 little-endian
			// bytes, so changing any call moves every offset after it.
			return Model(signature, version, w =>
			{
				w.Write("ProjectStartup"); w.Write(new byte[41]); w.Write(6); w.Write(0);
				foreach (var (label, elevation) in new[] { ("Base", 0.0), ("S1", 3.0), ("S2", 6.0) })
				{
					w.Write("Guide"); w.Write(0); w.Write(label); w.Write("Height"); w.Write(0.0); w.Write(elevation); w.Write(new byte[52]); w.Write(1); w.Write(0);
				}
				w.Write("Story");
				foreach (var (x, y) in new[] { (0.0, 0.0), (8.0, 0.0), (8.0, 4.0), (0.0, 4.0) })
				{
					// The short cast keeps this field at 2 bytes. Frames and areas refer to points
					// 1-based in this order, so point 3 is (8, 4).
					w.Write("PointName"); w.Write(0); w.Write(""); w.Write("P"); w.Write((short)0); w.Write(x + shift); w.Write(y); w.Write(0.0);
				}
				foreach (var (label, pt1, pt2, storyOffset) in new[] { ("C1", 1, 1, 1), ("C2", 3, 3, 1), ("B1", 1, 2, 0) })
				{
					w.Write("LineBay"); w.Write(0); w.Write(""); w.Write(label); w.Write((short)0); w.Write(pt1); w.Write(pt2); w.Write(storyOffset);
				}
				// below moves a corner one story down: W1 runs along Y = 0 from 3 m to 0 m, while
				// F1 stays on its own story.
				foreach (var (label, points, below) in new[] { ("F1", new[] { 1, 2, 3, 4 }, new[] { 0, 0, 0, 0 }), ("W1", new[] { 1, 2, 2, 1 }, new[] { 0, 0, 1, 1 }) })
				{
					w.Write("AreaBay"); w.Write(0); w.Write(""); w.Write(label); w.Write(new byte[7]); w.Write(points.Length);
					// With int[] arrays, w.Write binds to Write(int), so each entry takes 4 bytes.
					Array.ForEach(points, w.Write); w.Write(new byte[5]); Array.ForEach(below, w.Write);
				}
				w.Write("Joint");
				// frameNo counts among the frames of its kind; kind 1 column, 2 beam
				foreach (var (frameNo, story, kind, assign) in new[] { (1, 1, 1, 1), (1, 2, 1, 1), (2, 2, 1, 1), (1, 1, 2, lastAssign) })
				{
					// The byte cast keeps this field at 1 byte. Story 1 is the top story: the
					// first column spans 3 m to 6 m and the beam sits at 6 m.
					w.Write("Frame"); w.Write(0); w.Write(""); w.Write("L"); w.Write(frameNo); w.Write(story); w.Write(0); w.Write((byte)0);
					w.Write(1.0); w.Write(assign); w.Write(kind);
				}
				// areaNo counts among the areas of its kind; kind 1 wall, 2 floor
				foreach (var (areaNo, story, kind, assign) in new[] { (1, 1, 2, 1), (1, 2, 1, lastAssign) })
				{
					w.Write("Area"); w.Write(0); w.Write(""); w.Write("A"); w.Write(areaNo); w.Write(story); w.Write(0); w.Write(0);
					w.Write(1.0); w.Write(new byte[3]); w.Write(assign); w.Write(kind);
				}
				w.Write("Link");
			});
		}

		/// <summary>One grid line; columns C1 and C2 3 m high under a slab S1 on an 8 x 4 plan moved by shift in X, beam B1, wall W1.</summary>
		public static byte[] Safe(string version = "16.0.0", double shift = 0)
		{
			return Model("SAFE", version, w =>
			{
				w.Write(new byte[51]); w.Write(6);
				w.Write("GridLine__Ordinate__"); w.Write(new byte[70]); w.Write(0.0); w.Write(3.0);
				w.Write("CartesianY");
				// Joints are referred to 1-based in this order: C1 runs from joint 1 at -3 m to
				// joint 2 at 0 m, and C2 from joint 6 to joint 4.
				foreach (var (x, y, z) in new[] { (0.0, 0.0, -3.0), (0.0, 0.0, 0.0), (8.0, 0.0, 0.0), (8.0, 4.0, 0.0), (0.0, 4.0, 0.0), (8.0, 4.0, -3.0), (8.0, 0.0, -3.0) })
				{
					w.Write("Joint__Coordinate__"); w.Write(0); w.Write("N"); w.Write(new byte[9]); w.Write(x + shift); w.Write(y); w.Write(z);
				}
				w.Write("CoordSys__Global__");
				foreach (var (label, n1, n2) in new[] { ("C1", 1, 2), ("C2", 6, 4), ("B1", 2, 3) })
				{
					w.Write("ConnectivitySingle__NumberPoints__"); w.Write(0); w.Write(label); w.Write(""); w.Write(new byte[13]); w.Write(n1); w.Write(n2);
				}
				w.Write("SingleType");
				foreach (var (label, nodes) in new[] { ("S1", new[] { 2, 3, 4, 5 }), ("W1", new[] { 1, 2, 3, 7 }) })
				{
					w.Write("AreaConnectivity"); w.Write(0); w.Write(label); w.Write(""); w.Write(new byte[13]); w.Write(nodes.Length); Array.ForEach(nodes, w.Write);
				}
				w.Write("Scripted");
			});
		}

		/// <summary>The header: the signature in bytes 0 to 32, the version in 32 to 48, zeros to 5000 bytes.</summary>
		public static byte[] Model(string signature, string version, Action<BinaryWriter> records)
		{
			var file = new MemoryStream();
			var header = new byte[5000];
			// A signature longer than 32 characters pushes the version out of bytes 32 to 48.
			Encoding.ASCII.GetBytes(signature.PadRight(32) + version.PadRight(16)).CopyTo(header, 0);
			file.Write(header);
			// leaveOpen keeps the MemoryStream open for ToArray. The writer and gzip are disposed
			// first so the gzip trailer is written.
			using (var gzip = new GZipStream(file, CompressionLevel.Optimal, true))
			using (var writer = new BinaryWriter(gzip))
				records(writer);
			return file.ToArray();
		}
	}
}
