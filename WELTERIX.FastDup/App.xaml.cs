using System.Windows;

namespace WELTERIX.FastDup
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
    public partial class App : Application
	{
        public void App_Startup(object sender, StartupEventArgs e)
        {
            // App.xaml sets no StartupUri, so Run must create the main window.
            new EFFastDupBootstraper().Run();
        }
	}
}
