namespace Evsatro.Forms.Wizard.NetworkChoices
{
    /// <summary>
    /// Class responsible to separete the network select by the User
    /// </summary>
    public enum NetworkNames
    {
        /// <summary>
        /// When the User select the Ethernet Network.
        /// </summary>
        ethNetwork,

        /// <summary>
        /// When the User select the Profibus Network.
        /// </summary>
        profibusNetwork,

        /// <summary>
        /// When the User select the CPUEth Network.
        /// </summary>
        CPUEthNetwork
    }
}
