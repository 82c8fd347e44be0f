/*
 * Checks what the readers make of generated model files: descriptions, drawn lines and shells in
 * centimetres with colours, the SAFE 20 check, column comparison and odd input. Lines and Shells
 * flatten drawn entities into coordinate strings.
 */
using System.Drawing;
using CSI_Explorer.ETABS;
using devDept.Eyeshot.Entities;

namespace CSI_Explorer.Tests
{
	public class ModelReaderTests
	{
		static string[] Lines(CsiDatabase db) => db.drawLines.Select(l => $"{l.P1.X},{l.P1.Y},{l.P1.Z} {l.P2.X},{l.P2.Y},{l.P2.Z}").ToArray();

		static string[] Shells(CsiDatabase db) => db.drawShells.Select(m => string.Join(" ", m.points.Select(p => $"{p.X},{p.Y},{p.Z}"))).ToArray();

		[Fact]
		public void Etabs_model_is_described_and_drawn_in_place()
		{
			var db = new EtabsDatabase(ModelFiles.Etabs());

			Assert.Equal("ETABS\n Ver 19.0.0\n No. Story 2\n H 6\n X 8\n Y 4\n ", db.Description());
			Assert.Equal(6, db.Draw3D().Count);
			// Metres become centimetres: C1 on the 6 m story drops one story, so it spans 300 to
			// 600; the beam comes last.
			Assert.Equal(new[] { "0,0,300 0,0,600", "0,0,0 0,0,300", "800,400,0 800,400,300", "0,0,600 800,0,600" }, Lines(db));
			Assert.Equal(new[] { Color.Blue, Color.Blue, Color.Blue, Color.Empty }, db.drawLines.Select(l => l.Color));
			// Shells repeat their first point; W1 on the 3 m story uses points 1,2,2,1 with the
			// last two one story lower.
			Assert.Equal(new[] { "0,0,600 800,0,600 800,400,600 0,400,600 0,0,600", "0,0,300 800,0,300 800,0,0 0,0,0 0,0,300" }, Shells(db));
			Assert.Equal(new[] { Color.FromArgb(180, 100, 100, 100), Color.FromArgb(180, 255, 0, 0) }, db.drawShells.Select(m => m.Color));

			// the last frame and area have no nonzero value after a 1.0 marker: the reading ends there
			var reading = Task.Run(() => new EtabsDatabase(ModelFiles.Etabs(lastAssign: 0)));
			Assert.True(reading.Wait(TimeSpan.FromSeconds(5)), "the reader does not end");
			Assert.Equal(3, reading.Result.LineObjects.Count);
			Assert.Single(reading.Result.AreaObjects);
		}

		[Fact]
		public void Safe_model_is_described_and_drawn_in_place_and_safe_20_is_told_apart()
		{
			var db = new SafeDatabase(ModelFiles.Safe());

			Assert.False(db.isVersion20);
			Assert.Equal("SAFE\n Ver 16.0.0\n No. Story 2\n H 3\n X 8\n Y 4\n ", db.Description());
			// C1 joins nodes 1 and 2, (0,0,-3) to (0,0,0), hence -300 to 0.
			Assert.Equal(new[] { "0,0,-300 0,0,0", "800,400,-300 800,400,0", "0,0,0 800,0,0" }, Lines(db));
			Assert.Equal(new[] { Color.Blue, Color.Blue, Color.Empty }, db.drawLines.Select(l => l.Color));
			Assert.Equal(new[] { "0,0,0 800,0,0 800,400,0 0,400,0 0,0,0", "0,0,-300 0,0,0 800,0,0 800,0,-300 0,0,-300" }, Shells(db));
			Assert.Equal(new[] { Color.FromArgb(180, 100, 100, 100), Color.FromArgb(180, 255, 0, 0) }, db.drawShells.Select(m => m.Color));

			Assert.True(new SafeDatabase(ModelFiles.Etabs("SAFE", "20.0.0")).isVersion20);
		}

		[Theory]
		[InlineData("ETABS")]
		[InlineData("SAFE")]
		public void SimilarColumns_compares_the_column_positions(string kind)
		{
			CsiDatabase Open(double shift) => kind == "ETABS" ? new EtabsDatabase(ModelFiles.Etabs(shift: shift)) : new SafeDatabase(ModelFiles.Safe(shift: shift));
			var reference = Open(0);
			// Static reference every database compares its columns against.
			CsiDatabase.similarColumnSource = reference;

			Assert.Equal(100, reference.SimilarColumns);
			// Moving every point 0.3 m in X drops the score from 100 to 80.
			Assert.Equal(80, Open(0.3).SimilarColumns);
		}

		[Fact]
		public void Reader_skips_a_stray_gzip_mark_and_leaves_models_before_version_10_empty()
		{
			var file = ModelFiles.Etabs();
			// Puts the gzip magic bytes inside the zero-filled header; the reader must pass over
			// them and still find the stories.
			file[100] = 0x1f;
			file[101] = 0x8b;
			Assert.Equal(2, new EtabsDatabase(file).NumStory);

			var old = new EtabsDatabase(ModelFiles.Etabs(version: "9.7.4"));
			Assert.Equal(0, old.NumStory);
			Assert.Empty(old.Draw3D());
		}
	}
}
