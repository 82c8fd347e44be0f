// The device stand-in: starts the app as Android does, from its [Application] and its main launcher
// [Activity], with a VIEW intent for FILE (a launcher intent without one), then prints the page on
// the screen after each command of standard input, once the UI queue is idle:
//   n          taps item n      open FILE  sends a new VIEW intent (OnNewIntent)      back  goes back
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace Android
{
    public static class Device
    {
        public static void Main(string[] args)
        {
            var types = typeof(Device).Assembly.GetTypes();
            var application = (Android.App.Application)Activator.CreateInstance(types.Single(t => t.IsDefined(typeof(ApplicationAttribute))), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.OnCreate();

            var activity = (Activity)Activator.CreateInstance(types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            activity.Intent = args.Length > 0 ? ViewIntent(args[0]) : new Intent(Intent.ActionMain);
            activity.PerformCreate(null);

            var taps = new List<Action>();
            Show(taps);
            string command;
            while ((command = Console.In.ReadLine()) != null)
            {
                if (int.TryParse(command, out int n) && n >= 1 && n <= taps.Count)
                    taps[n - 1]();
                else if (command.StartsWith("open "))
                    activity.PerformNewIntent(ViewIntent(command.Substring(5)));
                else if (command == "back")
                    Shell.Current?.GoBack();
                else
                {
                    Console.Out.WriteLine("unknown command: " + command);
                    continue;
                }
                Show(taps);
            }
        }

        private static Intent ViewIntent(string file)
        {
            return new Intent(Intent.ActionView, Android.Net.Uri.Parse(ContentResolver.SchemeContent + "://csi_explorer.files" + new Uri(Path.GetFullPath(file)).AbsolutePath));
        }

        private static void Show(List<Action> taps)
        {
            Dispatcher.UI.RunUntilIdle();
            taps.Clear();
            var page = Microsoft.Maui.Controls.Application.Current.CurrentPage;
            Console.Out.WriteLine("page: " + page.GetType().Name);
            Print(page, taps);
        }

        private static void Print(Element element, List<Action> taps)
        {
            switch (element)
            {
                case Label label when label.GestureRecognizers.Count > 0:
                    taps.Add(() => label.GestureRecognizers.ForEach(g => g.SendTapped(label)));
                    Console.Out.WriteLine($"[{taps.Count}] {label.Text}");
                    break;
                case Label label:
                    Console.Out.WriteLine(label.Text);
                    break;
                case Button button:
                    taps.Add(button.SendClicked);
                    Console.Out.WriteLine($"[{taps.Count}] {button.Text}");
                    break;
                case WebView webView:
                    Console.Out.WriteLine("webview: " + Save((webView.Source as HtmlWebViewSource)?.Html ?? ""));
                    break;
            }
            element.Children.ForEach(child => Print(child, taps));
        }

        /// <summary>Writes the page's HTML to a file named by its content, so that the same page prints the same path.</summary>
        private static string Save(string html)
        {
            string folder = Path.Combine(Path.GetTempPath(), "CSI_Explorer");
            string path = Path.Combine(folder, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(html)))[..16] + ".html");
            Directory.CreateDirectory(folder);
            File.WriteAllText(path, html);
            return path;
        }
    }
}
