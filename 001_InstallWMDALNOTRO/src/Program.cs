using System;
using System.Windows.Forms;
using InstallDALNOTRO_CE;

namespace Install_WM_DALNOTRO
{
    /// <summary>
    /// Entry class; the process runs until Form1 closes, or ends at once when the licence is refused.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            if (new Form2().ShowDialog() == DialogResult.OK)
                Application.Run(new Form1());   
        }
    }
}
