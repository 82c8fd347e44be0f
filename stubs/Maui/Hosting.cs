// Stand-in for .NET MAUI's app builder and the Essentials members the app calls (on plain net10.0
// the served Microsoft.Maui.Essentials only throws): package files come from the build output,
// and the launcher prints the URI it is asked to open.
using Microsoft.Maui.Controls;

namespace Microsoft.Maui.Hosting
{
    public interface IFontCollection
    {
        IFontCollection AddFont(string filename, string alias);
    }

    public class MauiAppBuilder
    {
        internal Func<Application> createApplication;
        internal readonly FontCollection fonts = new FontCollection();

        public MauiApp Build() => new MauiApp(createApplication);

        public MauiAppBuilder ConfigureFonts(Action<IFontCollection> configureDelegate)
        {
            configureDelegate(fonts);
            return this;
        }

        internal class FontCollection : Dictionary<string, string>, IFontCollection
        {
            public IFontCollection AddFont(string filename, string alias)
            {
                this[alias] = filename;
                return this;
            }
        }
    }

    public class MauiApp
    {
        internal readonly Func<Application> createApplication;

        internal MauiApp(Func<Application> createApplication)
        {
            this.createApplication = createApplication;
        }

        public static MauiAppBuilder CreateBuilder() => new MauiAppBuilder();
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : Application, new()
        {
            builder.createApplication = () => new TApp();
            return builder;
        }
    }
}

namespace Microsoft.Maui.Storage
{
    public static class FileSystem
    {
        /// <summary>The app's package files (MauiAsset), copied beside the program by the build.</summary>
        public static Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            return Task.FromResult<Stream>(new MemoryStream(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, filename))));
        }
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class Launcher
    {
        public static Task<bool> OpenAsync(Uri uri)
        {
            Console.Out.WriteLine("open " + uri.OriginalString);
            return Task.FromResult(true);
        }
    }
}
