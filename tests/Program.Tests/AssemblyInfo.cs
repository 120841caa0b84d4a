// The Unity stand-in has one frame loop and one data folder for the process: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
