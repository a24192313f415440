// The kernel keeps solver state in statics (Solver.m_stat, the global solver trees), as a single-threaded
// host uses it: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
