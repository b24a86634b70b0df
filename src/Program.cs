/*
 * Starts the application by running MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace CS_Convert_Segments_Into_1_Polybeam
{
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
