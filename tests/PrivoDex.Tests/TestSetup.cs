using Xunit;

// The app keeps its services in one static container (Mvx.IoCProvider), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
