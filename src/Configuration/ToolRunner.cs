/*
 * Runs an external tool from the 32-bit Program Files folder. It either lists the tool's output as
 * parsed entries, or runs one command against a target and reports the exit code. Both paths check
 * that the tool exists and then wait for the process to exit.
 */
namespace Configuration {
	public static class ToolRunner {
		public static string GetProgramFilesDir => System.Environment.GetFolderPath(folder: System.Environment.SpecialFolder.ProgramFilesX86);
		public static string GetToolPath => System.IO.Path.Combine(path1: GetProgramFilesDir, path2: App.StringTable.onp());
		public static EntryList ReadOutput() {
			EnsureToolExists();
			EntryList result = new EntryList();
			using (System.Diagnostics.Process process = new System.Diagnostics.Process()) {
				process.StartInfo = new System.Diagnostics.ProcessStartInfo {
					FileName = System.IO.Path.Combine(path1: GetProgramFilesDir, path2: GetToolPath),
					Arguments = App.StringTable.onq(),
					UseShellExecute = false,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					CreateNoWindow = true
				};
				// Each stdout line goes to AddParsed, and the null that marks the end of the
				// stream fails TryParse and is skipped. Standard error is read asynchronously, but
				// nothing handles it.
				process.OutputDataReceived += (sender, e) => result.AddParsed(e.Data);
				process.Start();
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
				// The parameterless WaitForExit also waits for the asynchronous output handlers,
				// so result is complete when it is returned.
				process.WaitForExit();
			}
			System.GC.WaitForPendingFinalizers();
			return result;
		}
		public static bool RunCommand(string code, string target, bool appendCode) {
			EnsureToolExists();
			bool success = true;
			// When appendCode is true, the code appears twice: once in the main arguments and once
			// in this option.
			string option = appendCode ? App.StringTable.onr() + code : App.StringTable.CachedText84();
			using (System.Diagnostics.Process process = new System.Diagnostics.Process()) {
				process.StartInfo = new System.Diagnostics.ProcessStartInfo {
					FileName = System.IO.Path.Combine(path1: GetProgramFilesDir, path2: GetToolPath),
					Arguments = App.StringTable.ons() + code + App.StringTable.ohl() + target + App.StringTable.ont() + option,
					UseShellExecute = false,
					CreateNoWindow = true
				};
				process.Start();
				process.WaitForExit();
				// Success means exit code 0. Any other code returns false instead of throwing.
				success = process.ExitCode == 0;
			}
			System.GC.WaitForPendingFinalizers();
			return success;
		}
		public static bool RunCommand(DeviceEntry entry, string target, bool appendCode) {
			return RunCommand(entry.Code, target, appendCode);
		}
		private static void EnsureToolExists() {
			if (System.IO.File.Exists(path: GetToolPath)) return;
			throw new System.Exception(message: App.StringTable.onu());
		}
	}
}
