/*
 * Builds the MAUI app with App as its root and registers three font files under the aliases that
 * FontFamily values in XAML refer to.
 */
namespace CSI_Explorer;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.ConfigureFonts(fonts =>
			{
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
				fonts.AddFont("IRANSansWeb.ttf", "IRANSansWeb");
			});

		return builder.Build();
	}
}
