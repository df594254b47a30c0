namespace NextoSystem.CpuConnectors.Services
{
    using System;
    using System.Collections.Generic;
    using _3S.ElreVia.DeviceObject;
    using CdsObjectsHelper.Objects;
    using CommunityToolkit.Diagnostics;
    using Evsatro.Devices.Configurations.Helpers;

    /// <summary>
    /// The COM connectors of the finder's project, as the project constraints verifier reads them.
    /// </summary>
    internal class GetNextoCpuComConnectors : IGetNextoCpuComConnectors
    {
        private readonly IFinder finder;

        public GetNextoCpuComConnectors(IFinder finder)
        {
            Guard.IsNotNull(finder, nameof(finder));
            this.finder = finder;
        }

        [Obsolete("MULTI-TARGET.")]
        public IEnumerable<IExplicitConnector> Execute()
        {
            return ParameterHelper.GetComConnectors(finder.ProjectHandle);
        }
    }
}
