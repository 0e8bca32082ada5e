using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace EcoSilverlightDemo
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.DispatcherUnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.MainWindow = new Window() { Title = "EcoSilverlightDemo", Content = new Page() };
            this.MainWindow.Show();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception in a
            // message box.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // Reporting is deferred through the dispatcher so it runs after this handler
                // returns, with the exception already marked handled.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate { ShowUnhandledError(e); }));
            }
        }

        private void ShowUnhandledError(DispatcherUnhandledExceptionEventArgs e)
        {
            // Any failure while showing the message box is swallowed so the error handler
            // cannot raise a second unhandled exception.
            try
            {
                String errorMsg = e.Exception.Message + e.Exception.StackTrace;

                // The error is shown in a message box, as it is.
                MessageBox.Show(errorMsg, "Unhandled Error in Silverlight 2 Application");
            }
            catch (Exception) { }
        }
    }
}
