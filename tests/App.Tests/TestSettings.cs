using Xunit;

// The program keeps static state (the application log, the settings file, the working directory),
// so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
