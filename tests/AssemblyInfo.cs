// The scripts keep static state (GD, the managers' instances, the engine stand-in's loop): one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
