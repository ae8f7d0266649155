/*
 * Entry point of the Windows Forms application: sets visual-style and text-rendering defaults,
 * then runs Form1 until it closes.
 */
using System;
using System.Windows.Forms;

namespace IWS920Demo
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
