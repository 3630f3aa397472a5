/*
 * Sets up the Silverlight application's lifecycle in the constructor and shows the main page at
 * startup. When no debugger is attached, an unhandled exception is turned into a JavaScript error
 * thrown in the hosting page, so the application keeps running instead of stopping.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Browser;

namespace UserGroups
{
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (!Debugger.IsAttached)
            {
                // Marking the exception handled keeps the application alive, and queuing the
                // report on the dispatcher makes it run after this handler returns.
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first, so the backslashes that the newline replacements
                // add are not doubled again. Double quotes become single quotes so they cannot
                // close the JavaScript string literal. CRLF is handled before a lone CR or LF, so
                // "a\r\nb" becomes a single backslash-n escape rather than two.
                errorMsg = errorMsg.Replace("\\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n")
                    .Replace("\r", @"\n").Replace("\n", @"\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
