using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The program keeps static state (the application log, the settings file, the working directory),
// so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    internal static class TestSettings
    {
        // The program's data folder (settings, logs, stores) lies beside the tests, so a run leaves
        // the user's own data alone; started programs inherit it.
        [ModuleInitializer]
        internal static void UseOwnDataFolder() =>
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
