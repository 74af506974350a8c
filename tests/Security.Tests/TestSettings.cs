// The program keeps its state in statics (MessageClass, the licence folder): its tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
