/*
 * Runs an external flashing tool as a child process, building its command line from fixed settings
 * and address and file pairs. HexAddress holds one address and an optional label, and it can
 * render itself as a tool argument. WriteEntry and WriteReport concatenate argument pieces and
 * call RunTool, optionally running an erase first. RunTool forwards the tool's output through
 * caller-set handlers and records the exit code for GetExitCode.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using App;

namespace Core
{
    /// <summary>
    /// Adres ve dosya etiketi bilgisini tutar.
    /// </summary>
    public class HexAddress
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int value;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string label;

        public HexAddress() { }

        public HexAddress(int value, string label)
        {
            SetValue(value);
            SetLabel(label);
        }

        public int GetValue() => value;
        public void SetValue(int newValue) => value = newValue;

        /// <summary>
        /// Değeri hexadecimal (16) cinsinden döndürür.
        /// </summary>
        public string FormatHex()
        {
            // The table prefix goes before the address formatted with the table hex format.
            return StringTable.HexPrefix() + GetValue().ToString(StringTable.HexFormat());
        }

        /// <summary>
        /// Değeri hexadecimal (16) cinsinden metinden atar.
        /// </summary>
        public void SetValueFromHex(string text)
        {
            // NumberStyles.HexNumber does not allow a prefix, so every occurrence of the prefix is
            // replaced first. Text that is still not hex makes int.Parse throw.
            var newValue = text.Replace(StringTable.HexPrefix(), StringTable.CachedText84());

            SetValue(int.Parse(newValue, System.Globalization.NumberStyles.HexNumber));
        }

        public string GetLabel() => label;
        public void SetLabel(string text) => label = text;

        public bool HasLabel() => !string.IsNullOrEmpty(GetLabel());

        /// <summary>
        /// An entry without a label gives the table text instead of an address argument, which lets
        /// WriteReport append all four entries without any checks.
        /// </summary>
        public string ToDisplayText() => HasLabel() ? ToolRunner.FormatEntry(GetValue(), GetLabel()) : StringTable.CachedText84();
    }

    /// <summary>
    /// Harici programı komut satırı argümanları ile çalıştırır.
    /// </summary>
    public class ToolRunner : Component
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int exitCode;
        /// <summary>
        /// Programın bulunduğu klasör.
        /// </summary>
        public readonly string toolDirectory;
        public readonly string logPrefix;
        public readonly string logSuffix;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DataReceivedEventHandler outputHandler = null, errorHandler = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string toolFileName = StringTable.DefaultToolFileName();

        /// <summary>
        /// This default goes into every command through FormatBaudRate.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int baudRate = 1500000;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int blockSize = 40;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string flashMode = StringTable.DefaultFlashMode();

        private void RunTool(string arguments)
        {
            // The exit code is read before the using block disposes the process.
            using (Process process = new Process())
            {
                process.StartInfo = new ProcessStartInfo
                {
                    FileName = Path.Combine(toolDirectory, GetToolFileName()),
                    Arguments = arguments,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                };

                // Handlers are attached before Start, so the first lines of output already reach
                // them.
                if (GetErrorHandler() != null)
                    process.ErrorDataReceived += GetErrorHandler();

                if (GetOutputHandler() != null)
                    process.OutputDataReceived += GetOutputHandler();

                process.Start();
                // Asynchronous reads can begin only after Start. Both streams are drained, so a
                // full pipe buffer cannot stall the tool.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // The parameterless WaitForExit also waits for the redirected output events to
                // finish, so the handlers have seen every line by the time the exit code is
                // stored.
                process.WaitForExit();

                SetExitCode(process.ExitCode);
            }

            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Program OutputDataReceived event alanı.
        /// </summary>
        public DataReceivedEventHandler GetOutputHandler() => outputHandler;
        public void SetOutputHandler(DataReceivedEventHandler handler) => outputHandler = handler;

        /// <summary>
        /// Program ErrorDataReceived event alanı.
        /// </summary>
        public DataReceivedEventHandler GetErrorHandler() => errorHandler;
        public void SetErrorHandler(DataReceivedEventHandler handler) => errorHandler = handler;

        /// <summary>
        /// Programın dosya adı.
        /// </summary>
        public string GetToolFileName() => toolFileName;
        private void SetToolFileName(string value) => toolFileName = value;

        public int GetBaudRate() => baudRate;
        private void SetBaudRate(int value) => baudRate = value;

        public int GetBlockSize() => blockSize;
        private void SetBlockSize(int value) => blockSize = value;

        public string GetFlashMode() => flashMode;
        private void SetFlashMode(string value) => flashMode = value;

        public static string ResolveDefaultRoot() => StringTable.DefaultRootText();

        public static string GetDefaultRoot() => defaultRoot;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string defaultRoot = ResolveDefaultRoot();

        private static void SetDefaultRoot(string value) => defaultRoot = value;

        public string FormatBaudRate() => string.Format(StringTable.BaudRateArgFormat(), GetBaudRate());

        public string FormatBlockSize() => string.Format(StringTable.BlockSizeArgFormat(), GetBlockSize());

        public string BuildFlashModeArg() => StringTable.FlashModeArgPrefix() + GetFlashMode() + StringTable.CachedText175();

        public string BuildLogPrefix() => StringTable.LogPrefixArgPrefix() + logPrefix + StringTable.CachedText175();

        public string BuildRootArg() => StringTable.RootArgPrefix() + GetDefaultRoot();

        /// <summary>
        /// Programın son çıkış kodu.
        /// </summary>
        public int GetExitCode() => exitCode;

        private void SetExitCode(int value) => exitCode = value;

        public ToolRunner(IContainer container, string toolDirectory, string logPrefix, string logSuffix)
        {
            if (container != null) container.Add(this);

            this.toolDirectory = toolDirectory;
            this.logPrefix = logPrefix;
            this.logSuffix = logSuffix;

            // The value -1 is reported until the first tool run completes.
            SetExitCode(-1);
        }

        /// <param name="address">Adres değeridir</param>
        /// <param name="file">Adrese yazılacak dosya</param>
        /// <param name="erase">Önce silme komutunu çalıştırır</param>
        public void WriteEntry(int address, string file, bool erase)
        {
            string arguments;

            // When erase is set, an erase run comes before the write, and its exit code is
            // overwritten by the write run.
            if (erase)
            {
                arguments = BuildRootArg() + BuildLogPrefix() + FormatBaudRate() + StringTable.EraseArgs();

                RunTool(arguments);
            }
            
            arguments = BuildRootArg() + BuildLogPrefix() + FormatBaudRate() + StringTable.WriteArgs() + BuildFlashModeArg() + FormatBlockSize() + StringTable.WriteOptionArgs() + FormatEntry(address, file);

            RunTool(arguments);
        }

        public void WriteReport(CellSet block, bool erase)
        {
            string arguments;

            if (erase)
            {
                // The erase run's exit code is replaced by the write run's code below.
                arguments = BuildRootArg() + BuildLogPrefix() + FormatBaudRate() + StringTable.EraseArgs();

                RunTool(arguments);
            }

            arguments = BuildRootArg() + BuildLogPrefix() + FormatBaudRate() + StringTable.WriteArgs() + BuildFlashModeArg() + FormatBlockSize() + StringTable.WriteOptionArgs();
            // Entries are appended in the order First through Fourth. Unlabelled entries add only
            // the table text.
            arguments += block.First.ToDisplayText();
            arguments += block.Second.ToDisplayText();
            arguments += block.Third.ToDisplayText();
            arguments += block.Fourth.ToDisplayText();

            RunTool(arguments);
        }

        /// <param name="address">Adres değeridir</param>
        /// <param name="file">Adrese yazılacak dosya</param>
        public static string FormatEntry(int address, string file)
        {
            // The address is formatted with the same hex format as HexAddress, but the prefix and
            // separator here come from the entry table texts.
            return StringTable.EntryPrefix() + address.ToString(StringTable.HexFormat()) + StringTable.EntrySeparator() + file + StringTable.CachedText175();
        }
    }
}
