/*
 * Runs an external installer tool from a settings object. InstallerRunner.RunTool checks the tool
 * path, the input file and the output path in a fixed order, copies the input into the temp
 * folder, starts the tool on that copy and waits for it to exit. Exit code 0 means success; any
 * other code becomes an exception that carries the code. ToolRunSettings holds the four values,
 * and its parameterless constructor takes the tool path from AppSettings.
 */
using App;
using App.Shared;
using System;
using System.Diagnostics;
using System.IO;


namespace Core {
    public static class InstallerRunner {

        /// <summary>
        /// The checks run in order and the first failure throws: the tool file exists; the input is
        /// set, exists and has the olj() extension (case-insensitive); the output is set, exists
        /// and has the oln() extension.
        /// </summary>
        public static void RunTool(ToolRunSettings info) {

            if (!File.Exists(info.ExecutablePath()))
                throw new FileNotFoundException(StringTable.olg(), info.ExecutablePath());

            if (string.IsNullOrEmpty(info.InputPath()))
                throw new Exception(StringTable.olh());

            if (!File.Exists(info.InputPath()))
                throw new FileNotFoundException(StringTable.oli(), info.InputPath());

            if (!string.Equals(StringTable.olj(), Path.GetExtension(info.InputPath()), StringComparison.OrdinalIgnoreCase))
                throw new FileNotFoundException(StringTable.olk(), info.InputPath());

            if (string.IsNullOrEmpty(info.OutputPath()))
                throw new Exception(StringTable.oll());

            if (!File.Exists(info.OutputPath()))
                throw new FileNotFoundException(StringTable.olm(), info.OutputPath());

            if (!string.Equals(StringTable.oln(), Path.GetExtension(info.OutputPath()), StringComparison.OrdinalIgnoreCase))
                throw new FileNotFoundException(StringTable.olo(), info.OutputPath());

            string logging = StringTable.olp();
            if (info.LoggingEnabled())
                logging = StringTable.olq();

            // The copy keeps the input's file name and overwrites any earlier copy in the temp
            // folder; attributes are then reset to Normal, so a read-only flag on the source does
            // not stay on the copy.
            string tempMsi = Path.Combine(Path.GetTempPath(), Path.GetFileName(info.InputPath()));

            File.Copy(info.InputPath(), tempMsi, true);

            File.SetAttributes(tempMsi, FileAttributes.Normal);

            string command = StringTable.olr();
            // The olr() template receives the temp copy, the output path and the logging switch as
            // arguments 0, 1 and 2.
            string arguments = string.Format(command, tempMsi, info.OutputPath(), logging);
            using Process msiInstaller = Process.Start(info.ExecutablePath(), arguments);
            // Blocks the calling thread until the tool exits, with no timeout.
            msiInstaller.WaitForExit();

            if (0 == msiInstaller.ExitCode)
                return;

            throw new Exception(StringTable.ols() + msiInstaller.ExitCode);
        }

        /// <summary>
        /// Builds the settings through the constructor that reads AppSettings.InstallerPath(), so
        /// these overloads throw when that path is null.
        /// </summary>
        public static void RunTool(string pathProductMsi, string pathHarvestingPath, bool loggingMsiInstall) {

            ToolRunSettings info = new ToolRunSettings(pathProductMsi, pathHarvestingPath, loggingMsiInstall);
            RunTool(info);
        }

        public static void RunTool(string pathProductMsi, string pathHarvestingPath) {

            ToolRunSettings info = new ToolRunSettings(pathProductMsi, pathHarvestingPath, false);
            RunTool(info);
        }


    }


    /// <summary>
    /// Holds the tool path, input path, output path and logging flag that InstallerRunner.RunTool
    /// reads.
    /// </summary>
    public class ToolRunSettings {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string executablePath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string inputPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string outputPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool loggingEnabled;

        /// <summary>
        /// Only null is rejected; an empty installer path is stored and then fails the File.Exists
        /// check in RunTool.
        /// </summary>
        public ToolRunSettings() {
            string toolBoxPath = AppSettings.InstallerPath();

            if (null == toolBoxPath)
                throw new Exception(StringTable.olv());

            this.ExecutablePath(toolBoxPath);
            this.InputPath(string.Empty);
            this.OutputPath(string.Empty);
            this.LoggingEnabled(false);

        }
        /// <summary>
        /// The argument becomes the executable path; input and output
        /// stay empty until they are set.
        /// </summary>
        public ToolRunSettings(string executablePath) {
            this.ExecutablePath(executablePath);
            this.InputPath(string.Empty);
            this.OutputPath(string.Empty);
            this.LoggingEnabled(false);

        }

        /// <summary>
        /// Returns the 32-bit Program Files folder; DefaultExecutablePath and DefaultOutputPath
        /// append fixed relative parts to it.
        /// </summary>
        private static string ProgramFilesFolder() => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
        public static string DefaultExecutablePath() => Path.Combine(ProgramFilesFolder(), StringTable.olt());
        public static string DefaultOutputPath() => Path.Combine(ProgramFilesFolder(), StringTable.olu());

        /// <summary>
        /// Chains to the parameterless constructor, so the tool path comes from AppSettings and
        /// logging stays off.
        /// </summary>
        public ToolRunSettings(string pathProductMsi, string pathHarvestingPath) : this() {
            this.InputPath(pathProductMsi);
            this.OutputPath(pathHarvestingPath);
        }
        public ToolRunSettings(string pathProductMsi, string pathHarvestingPath, bool logingEnables) : this() {
            this.InputPath(pathProductMsi);
            this.OutputPath(pathHarvestingPath);
            this.LoggingEnabled(logingEnables);
        }
        public String ExecutablePath() { return this.executablePath; }
        public void ExecutablePath(string pathMsiExecToolbox) { this.executablePath = pathMsiExecToolbox; }
        public String InputPath() { return this.inputPath; }
        public void InputPath(string pathProductMsi) { this.inputPath = pathProductMsi; }
        public String OutputPath() { return this.outputPath; }
        public void OutputPath(string installingFolderProductMsi) { this.outputPath = installingFolderProductMsi; }
        public bool LoggingEnabled() { return this.loggingEnabled; }
        public void LoggingEnabled(bool isLoggingEnables) { this.loggingEnabled = isLoggingEnables; }
    }


}
