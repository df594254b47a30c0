namespace Evsatro.DiagramEditor.Plugin.Communication
{
    /// <summary>
    /// Class that contains states of redundant cpus.
    /// </summary>
    public class CpusRedundancyStates
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CpusRedundancyStates"/> class.
        /// </summary>
        /// <param name="askedCpuState">State of the redundant cpu asked.</param>
        /// <param name="remoteCpuState">State of the redundant cpu remote.</param>
        public CpusRedundancyStates(RedundantState askedCpuState, RedundantState remoteCpuState)
        {
            // Asked is the CPU that was queried and remote is its redundant partner.
            this.AskedCpuState = askedCpuState;
            this.RemoteCpuState = remoteCpuState;
        }

        /// <summary>
        /// Gets the state of the redundant cpu asked.
        /// </summary>
        /// <value>
        /// State of the redundant cpu asked.
        /// </value>
        public RedundantState AskedCpuState { get; private set;  }

        /// <summary>
        /// Gets the state of the redundant cpu remote.
        /// </summary>
        /// <value>
        /// State of the redundant cpu remote.
        /// </value>
        public RedundantState RemoteCpuState { get; private set; }
    }
}
