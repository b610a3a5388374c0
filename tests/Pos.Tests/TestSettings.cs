// The app keeps process-wide state (the database path, device logs), so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
