using System;
using System.Diagnostics;
using App.Diagnostics;

namespace App.Shared
{
    public static class PathLauncher
    {
        /// <summary>
        /// Opens the folder in the desktop's file manager; false if it cannot be opened.
        /// </summary>
        public static bool TryOpenDirectory(string path)
        {
            try
            {
                Process.Start(path);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }
    }
}
