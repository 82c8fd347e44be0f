/*
 * The page fills its text box with a fixed Persian welcome and credits text and wires tap gestures
 * to handlers. Each handler opens one fixed web address through the platform launcher and leaves
 * the page unchanged.
 */
namespace CSI_Explorer
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // This must run first because it builds the XAML controls; before it, tbx is still
            // null.
            InitializeComponent();
            // The text is joined from string literals, and its \r\n pairs become the line breaks
            // shown in the box.
            tbx.Text =
"خوش آمدید\r\nاین نرم‌افزار به صورت کاملاً رایگان و با هدف خدمت به جامعه مهندسی کشور طراحی و توسعه یافته است. \r\n" +
"اگر نرم‌افزار برای شما مفید بوده، خوشحال می‌شویم آن را به دیگر همکاران، دانشجویان و علاقه‌مندان معرفی کنید. حمایت شما در شناساندن این ابزار رایگان، انگیزه‌ای بزرگ برای ادامه مسیر است.\r\n" +
"در صورت امکان، می‌توانید با یک کمک کوچک به یک خیریه مورد علاقه، به خدمت به جامعه ادامه دهید و بخشی از یک چرخه‌ی نیکوکارانه باشید.\r\n" +
"با وجود رایگان بودن، تمامی حقوق معنوی نرم‌افزار متعلق به توسعه‌دهنده آن بوده و هرگونه کپی‌برداری یا استفاده تجاری بدون اجازه قبلی، مجاز نیست.\r\n" +
"با آرزوی موفقیت.\r\n"+
"\r\nسعید   کاظم رحیمی\r\nعضو هیات علمی دانشگاه\r\nبرنامه نویس ارشد نرم افزار PriteTro ، اولین نرم افزار ایرانی مدل سازی و بارگذاری کامل اسکلت و فونداسیون سازه\r\nطراح و ناظر سازه با بیش از 18 سال سابقه\r\nمدیر عامل شرکت آرمان سازه نو\r\n";
        }


        /// <summary>
        /// Each tap handler is async void to match the event signature. It builds a constant Uri
        /// and awaits Launcher.OpenAsync, which hands the address to whatever app the system
        /// chooses.
        /// </summary>
        private async void On_PriteTro(object sender, TappedEventArgs e)
        {
            Uri uri = new Uri("https://www.pritetro.example");
            await Launcher.OpenAsync(uri);
        }

        /// <summary>
        /// This handler and the next one point to download files, one package per platform.
        /// </summary>
        private async void On_Download(object sender, TappedEventArgs e)
        {
            Uri uri = new Uri("https://pritetro.example/downloads/Android_CSI_Explorer.apk");
            await Launcher.OpenAsync(uri);
        }
        private async void On_DownloadWin(object sender, TappedEventArgs e)
        {
            Uri uri = new Uri("https://pritetro.example/downloads/Win10_CSI_Explorer.zip");
            await Launcher.OpenAsync(uri);
        }
        private async void On_TelegramChannel(object sender, TappedEventArgs e)
        {
            Uri uri = new Uri("https://t.me/PriteTro");
            await Launcher.OpenAsync(uri);
        }
        private async void On_Instagram(object sender, TappedEventArgs e)
        {
            Uri uri = new Uri("http://www.instagram.com/pritetro");
            await Launcher.OpenAsync(uri);
        }
        private async void On_TelegramGroup(object sender, TappedEventArgs e)
        {
            Uri uri = new Uri("https://t.me/PriteTro_Group");
            await Launcher.OpenAsync(uri);
        }
        private async void On_TelegramFilm(object sender, TappedEventArgs e)
        {
            Uri uri = new Uri("https://t.me/PriteTro_Doc");
            await Launcher.OpenAsync(uri);
        }
    }
}
