/*
 * Starts the tester: when the application starts up, a new MainPage becomes its root visual.
 */
using System.Windows;

namespace BidiControls_Tester
{
    public class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }
    }
}
