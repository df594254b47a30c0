namespace NextoSystem.Services
{
    using _3S.ElreVia.Core.Device;
    using CommunityToolkit.Diagnostics;
    using NextoSet;

    /// <summary>
    /// The CPU module of a Nexto target, as the Nexto set pairs targets and CPUs.
    /// </summary>
    internal class GetNextoCpuIdentification : IGetNextoCpuIdentification
    {
        private readonly INextoSetRepository nextoSetRepository;

        public GetNextoCpuIdentification(INextoSetRepository nextoSetRepository)
        {
            Guard.IsNotNull(nextoSetRepository, nameof(nextoSetRepository));
            this.nextoSetRepository = nextoSetRepository;
        }

        public IDeviceIdentification Execute(IDeviceIdentification targetIdentification, TargetCpuFeatures features)
        {
            return nextoSetRepository.GetNextoSet<INextoTag>().Service.GetFirstCpu(targetIdentification, features);
        }
    }
}
