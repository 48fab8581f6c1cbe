/*
 * Starts the WinForms UI on an STA thread with Form1 as the main window; newGeneralForm keeps the
 * static language id, English by default.
 */
using System;
using System.Windows.Forms;

namespace UserInterface
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }

    /// <summary>The language setting the forms read: 11 English, 12 Traditional Chinese.</summary>
    public class newGeneralForm
    {
        public static int LanguageInd = (int)Form1.LanguageId.English;
    }
}
