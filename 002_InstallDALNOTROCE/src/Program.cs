using System;
using System.Windows.Forms;

namespace InstallDALNOTRO_CE
{
    /// <summary>
    /// Entry point; all install and uninstall work runs on the UI thread of Form1.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Form1's constructor scans for packages, memory cards and an existing installation
            // before the window is shown.
            Application.Run(new Form1());
        }
    }
}
