// Every test project compiles this file (tests/Directory.Build.props): the test classes of a project share the
// product's static state (session, data portal, the application server's stand-in), so they run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
