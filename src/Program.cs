/*
 * Starts the Windows Forms application on an STA thread and runs FormMain as the main window until
 * it closes.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace RalnoNix
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles are skipped only on major version 5 (Windows 2000/XP).
            if (Environment.OSVersion.Version.Major != 5)
            {
                Application.EnableVisualStyles();
            }

            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
