/*
 * Creates the shell and forwards each "DaFileReceived" message to the main page's file-opening
 * method.
 */
using CSI_Explorer;

namespace CSI_Explorer
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new AppShell();

            // پیام دریافت فایل
            MessagingCenter.Subscribe<App, string>(this, "DaFileReceived", (sender, arg) =>
            {
                // The string payload is dropped, so only the fact that a file arrived is passed
                // on.
                HandleFileOpening();
            });
        }
        private void HandleFileOpening()
        {
            // If no main page instance is stored yet, the message does nothing.
            if (CSI_Explorer.MainPage.mainPage != null)
            {
                // فراخوانی متد برای باز کردن فایل دریافت‌شده
                CSI_Explorer.MainPage.mainPage.OpenReceivedFile();
            }
        }
    }
}
