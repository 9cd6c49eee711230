// The engine stand-in's frame loop and the game's singletons are shared by every test: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
