namespace NextoSystem.Services
{
    using CdsObjectsHelper.Objects;
    using CommunityToolkit.Diagnostics;

    /// <summary>
    /// Reads the redundancy of the finder's controller through the redundancy helper.
    /// </summary>
    internal class RedundancyState : IRedundancyState
    {
        private readonly IFinder finder;

        public RedundancyState(IFinder finder)
        {
            Guard.IsNotNull(finder, nameof(finder));
            this.finder = finder;
        }

        public bool IsRedundant => Evsatro.DiagramEditor.AP.Deps.RedundancyHelper.IsRedundantFrom(finder.PlcDeviceStub);
    }
}
