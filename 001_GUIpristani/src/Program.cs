using System;
using System.Windows.Forms;

namespace GUI_pristani
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Form1's constructor asks for the server address and connects before the window
            // appears.
            Application.Run(new Form1());
        }
    }
}
