using System;
using System.Windows.Forms;

namespace EvlaVioEasyConfig
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must come before Form1 is built, because once the first window exists this call
            // throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Form1 form = new Form1();
            if (!form.IsDisposed) // "Plug only one device in same time" : Form1 s'est fermée
                Application.Run(form);
        }
    }
}
