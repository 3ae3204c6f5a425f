/*
 * Opens the program's main window: the single App instance, reached through Instance, shows an
 * empty form titled from the assembly title and returns once it closes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace WAP.ApplicationInstanceNameSpace.Core
{
    public class App
    {
        private static readonly App _instance = new App();

        #region properties

        public static App Instance
        {
            get { return _instance; }
        }

        #endregion properties

        #region ctor
        private App()
        {
        }
        #endregion ctor

        public void Start(String[] args)
        {
            Form mainForm = new Form();
            // Index 0 assumes the assembly declares an AssemblyTitleAttribute; without one this
            // throws.
            mainForm.Text = ((AssemblyTitleAttribute)Assembly.GetExecutingAssembly()
                                .GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0]).Title;
            Application.Run(mainForm);
        }
    }
}
