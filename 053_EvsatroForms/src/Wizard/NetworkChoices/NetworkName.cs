namespace Evsatro.Forms.Wizard.NetworkChoices
{
    /// <summary>
    /// Network name
    /// </summary>
    public enum NetworkName
    {
        /// <summary>
        /// EthNetwork is fixed at 0, which makes it the default value of the enum.
        /// </summary>
        EthNetwork = 0,
        ProfibusNetwork,
        CPUEthNetwork
    };
}
