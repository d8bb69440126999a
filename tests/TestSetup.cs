using Xunit;

// Tests change the process's current directory and settings files: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
