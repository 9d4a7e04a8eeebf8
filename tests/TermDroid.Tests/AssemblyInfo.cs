// The app keeps static state (the session, the UI thread, the activity stack): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
