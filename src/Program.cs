/*
 * Entry point that subscribes handlers for unhandled exceptions on the app domain and on Windows
 * Forms threads, sets Windows Forms rendering defaults, then passes the command-line arguments to
 * the application singleton's Start.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace WAP
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            WAP.ApplicationInstanceNameSpace.Core.App.Instance.Start(args);
        }

        /// <summary>
        /// Empty body, so exceptions raised on Windows Forms threads are dropped without a message.
        /// </summary>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }
    }
}
