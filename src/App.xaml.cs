/*
 * Runs the error-report app only when exactly one command-line argument is given, and keeps that
 * argument as the report window's access token.
 */
using System.Windows;

namespace CymeVia.ErrorReport
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        { 
            if (e.Args == null || e.Args.Length != 1)
            {
                this.Shutdown();
                return;
            }

            ErrorReportWindow.AccessToken = e.Args[0];
        }     
    }
}
