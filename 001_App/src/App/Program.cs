/*
 * Starts the desktop application and runs the serial number form until that form closes.
 */
using System;
using System.Windows.Forms;

namespace App
{
    #region Application base
    internal static class Program
    #endregion
    {
        #region Main entry
        /// <summary>
        /// The form's clipboard calls need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        #endregion
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SerialNumberReader.SerialNumberReader());
        }
    }
}
