/*
 * Runs the app through the device program with scripted input and checks the printed screens:
 * description text, tappable items and the 3D model data read back from each saved web page. Index
 * 0 of Run's result is the start screen, and each later one follows one command.
 */
using System.Text.Json;

// The device stand-in uses the console and the app's static state: one run at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CSI_Explorer.Tests
{
	/// <summary>Runs the app on the device stand-in, as `dotnet run -- FILE` with commands on standard input.</summary>
	public class DeviceTests
	{
		/// <summary>The screens that the device printed, each beginning with its "page:" line.</summary>
		internal static string[] Run(string commands, params byte[][] files)
		{
			// Files become file0, file1 and so on, so FILE1 in the commands names the second file.
			string folder = Directory.CreateTempSubdirectory().FullName;
			for (int i = 0; i < files.Length; i++)
				File.WriteAllBytes(Path.Combine(folder, "file" + i), files[i]);
			var (input, output) = (Console.In, Console.Out);
			var printed = new StringWriter();
			Console.SetIn(new StringReader(commands.Replace("FILE", Path.Combine(folder, "file"))));
			Console.SetOut(printed);
			try
			{
				Android.Device.Main(files.Length > 0 ? new[] { Path.Combine(folder, "file0") } : new string[0]);
			}
			finally
			{
				// Restored in finally, so later tests print to the real console even if Main
				// throws.
				Console.SetIn(input);
				Console.SetOut(output);
			}
			// Skip drops the empty text before the first page marker.
			return printed.ToString().Split("page: ").Skip(1).ToArray();
		}

		/// <summary>The model data of the screen's 3D page.</summary>
		static JsonElement Data(string screen)
		{
			// The webview line holds the saved HTML file's path, not the HTML.
			string page = File.ReadAllText(screen.Split('\n').Single(l => l.StartsWith("webview: "))["webview: ".Length..]);
			Assert.Contains("const e=\"147\"", page);
			Assert.Contains("THREE.OrbitControls =", page);
			string data = page.Split('\n').Single(l => l.StartsWith("const data = "));
			return JsonDocument.Parse(data["const data = ".Length..].TrimEnd(';')).RootElement;
		}

		[Fact]
		public void Etabs_file_opens_with_its_description_and_3d_view()
		{
			string screen = Run("", ModelFiles.Etabs()).Single();

			Assert.StartsWith("MainPage\nETABS\n Ver 19.0.0\n No. Story 2\n H 6\n X 8\n Y 4\n", screen);
			var data = Data(screen);
			Assert.Equal(4, data.GetProperty("lines").GetArrayLength());
			Assert.Equal(2, data.GetProperty("polygons").GetArrayLength());
			var beam = data.GetProperty("lines")[3];
			// B1 runs from (0,0) to (8,0) at 6 m; elevation is y and plan Y is z, giving 0,6,0 to
			// 8,6,0.
			Assert.Equal(new[] { 0.0, 6, 0, 8, 6, 0 }, new[] { "x1", "y1", "z1", "x2", "y2", "z2" }.Select(p => beam.GetProperty(p).GetDouble()));
			Assert.Equal(4, data.GetProperty("polygons")[0].GetProperty("points").GetArrayLength());
		}

		[Fact]
		public void Start_without_a_file_shows_the_empty_3d_page()
		{
			string screen = Run("").Single();

			Assert.StartsWith("MainPage\n", screen);
			Assert.Equal("{\"lines\":[],\"polygons\":[]}", Data(screen).GetRawText());
		}

		[Fact]
		public void A_file_sent_while_running_replaces_the_model()
		{
			// FILE2 carries a SAFE signature, version 20, and points moved 1 m in X.
			var screens = Run("open FILE1\nopen FILE2\n", ModelFiles.Etabs(), ModelFiles.Safe(), ModelFiles.Etabs("SAFE", "20.0.0", 1));

			Assert.StartsWith("MainPage\nSAFE\n Ver 16.0.0\n No. Story 2\n H 3\n X 8\n Y 4\n", screens[1]);
			Assert.Equal(3, Data(screens[1]).GetProperty("lines").GetArrayLength());
			// SAFE 20 and later are read as ETABS models
			Assert.StartsWith("MainPage\nETABS\n Ver 20.0.0\n No. Story 2\n H 6\n X 8\n Y 4\n", screens[2]);
			// An x1 of 1 shows the shift, so FILE2 replaced the model.
			Assert.Equal(1, Data(screens[2]).GetProperty("lines")[0].GetProperty("x1").GetDouble());
		}

		[Fact]
		public void Files_that_are_no_model_change_nothing()
		{
			var photo = new byte[6000];
			new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }.CopyTo(photo, 0);
			// FILE1 is only the 5000-byte header; FILE2 has no model signature.
			var screens = Run("open FILE1\nopen FILE2\n", ModelFiles.Etabs(), ModelFiles.Etabs()[..5000], photo);

			Assert.Equal(3, screens.Length);
			Assert.All(screens, screen => Assert.Equal(screens[0], screen));
		}

		[Fact]
		public void About_page_is_reached_from_the_button_and_opens_its_links()
		{
			// Tap the main page's one item, tap item 3, then go back.
			var screens = Run("1\n3\nback\n");

			Assert.EndsWith("[1] درباره نرم افزار\n", screens[0]);
			Assert.StartsWith("AboutPage\n", screens[1]);
			Assert.Contains("\nخوش آمدید\r\n", screens[1]);
			Assert.Contains("\n[7] رفتن به کانال تلگرام فیلم های آموزشی PriteTro_Doc\n", screens[1]);
			// The launcher's open line from tap 3 prints before the next page marker, so it ends
			// this screen.
			Assert.EndsWith("\nopen https://www.pritetro.example\n", screens[1]);
			Assert.StartsWith("MainPage\n", screens[3]);
		}
	}
}
