// Stand-in for .NET for Android and the device (no Android workload here): the members that
// MainActivity, MainApplication and Resource.designer.cs use. Content URIs name files on this machine.
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Net
{
    public class Uri
    {
        private readonly string uriString;

        private Uri(string uriString)
        {
            this.uriString = uriString;
        }

        /// <summary>
        /// Path parses the string with System.Uri on each read, so a relative or malformed string
        /// throws a UriFormatException here. Android's Uri.Parse does no validation and does not
        /// throw.
        /// </summary>
        public string Path => System.Uri.UnescapeDataString(new System.Uri(uriString).AbsolutePath);

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => uriString;
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1
    }

    public class Context
    {
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>The device stand-in grants no URI permissions, so there is none to take back.</summary>
        public void RevokeUriPermission(Android.Net.Uri uri, ActivityFlags modeFlags)
        {
        }
    }

    public class ContentResolver
    {
        public const string SchemeContent = "content";

        /// <summary>The device's content provider: a content URI's path is the file's path.</summary>
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        /// <summary>
        /// The action is dropped, and there is no Action property to read it back, unlike Android's
        /// Intent, which keeps its action.
        /// </summary>
        public Intent(string action, Android.Net.Uri data = null)
        {
            Data = data;
        }

        public Android.Net.Uri Data { get; private set; }

        /// <summary>
        /// This does nothing and returns the same intent, whereas Android's ReplaceExtras replaces
        /// the intent's extras with those of the bundle.
        /// </summary>
        public Intent ReplaceExtras(Bundle extras) => this;

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        Density = 0x1000
    }

    public enum LaunchMode
    {
        Multiple,
        SingleTop,
        SingleTask,
        SingleInstance
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
        }

        public string[] Categories { get; set; }
        public string DataMimeType { get; set; }
        public string DataScheme { get; set; }
    }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
            Context = this;
        }

        public static Context Context { get; private set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }
}

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
        {
        }

        protected abstract Microsoft.Maui.Hosting.MauiApp CreateMauiApp();

        /// <summary>Builds the MAUI app and creates its Application, as MAUI does on Android.</summary>
        public override void OnCreate()
        {
            CreateMauiApp().createApplication();
            base.OnCreate();
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity
    {
        /// <summary>Opens the app's window, which shows its main page.</summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _ = Microsoft.Maui.Controls.Application.Current.CurrentPage;
        }
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
    }
}
