using System.IO;

namespace App.Hosting
{
    public static class ArchiveWriter
    {
        /// <summary>
        /// Copies the files into the directory, made when missing; a file of the same name there
        /// is replaced.
        /// </summary>
        public static void Write(string directory, string[] files)
        {
            Directory.CreateDirectory(directory);
            foreach (string file in files)
            {
                File.Copy(file, Path.Combine(directory, Path.GetFileName(file)), true);
            }
        }
    }
}
