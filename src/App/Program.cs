using System;
using System.Windows.Forms;
using App.Balance;
using App.Diagnostics;

namespace App
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Logger.Initialize();
            Application.Run(new MainForm());
            Logger.Shutdown();
        }
    }
}
