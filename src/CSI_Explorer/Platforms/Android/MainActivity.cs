/*
 * Receives files opened with the app on Android. The intent filter accepts VIEW intents for any
 * MIME type with a content URI. Both the first launch (OnCreate) and later intents (OnNewIntent,
 * reached because of SingleInstance launch mode) pass through HandleIntent. HandleIntent copies
 * the whole file into FileOpenerShared.FileUriToOpen, then sends the "DaFileReceived" message from
 * the current App to its subscribers.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace CSI_Explorer
{
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, LaunchMode = LaunchMode.SingleInstance)]
    [IntentFilter(new[] { Intent.ActionView },Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },DataMimeType = "*/*",DataScheme = ContentResolver.SchemeContent)]
    public class MainActivity : MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HandleIntent(Intent);
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            HandleIntent(intent);
        }
        void HandleIntent(Intent intent)
        {
            if (intent == null || intent.Data == null) return;

            try
            {
                FileOpenerShared.FileUriToOpen = ReadAllBytesFromContentUri(intent.Data);

                // اختیاری ولی توصیه‌شده
                Android.App.Application.Context.RevokeUriPermission(intent.Data, Android.Content.ActivityFlags.GrantReadUriPermission);
                // Clearing the intent's extras and data means a repeated HandleIntent call on the
                // same intent returns early at the null check.
                intent.ReplaceExtras(null);
                intent.SetData(null);

                MessagingCenter.Send(Microsoft.Maui.Controls.Application.Current as App, "DaFileReceived", "");
            }
            catch
            {
            }
        }
        // Buffers the entire content stream in memory, so the returned array holds the whole file.
        protected static byte[] ReadAllBytesFromContentUri(Android.Net.Uri uri)
        {
            using (var input = Android.App.Application.Context.ContentResolver.OpenInputStream(uri))
            {
                // OpenInputStream can return null; this throws instead, and HandleIntent's catch
                // absorbs it before FileUriToOpen is assigned.
                if (input == null) throw new FileNotFoundException("Cannot open input stream for URI: " + uri);
                using (var ms = new MemoryStream())
                {
                    input.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }

    }

}
