namespace Evsatro.DiagramEditor.Wizard
{
    using global::_3S.ElreVia.Core.Device;
    using global::CodeBase.Enuns;

    /// <summary>
    /// Provide PRG implementation base on redundancy type.
    /// </summary>
    public interface IMainPrgImplementationProvider
    {
        /// <summary>
        /// Can provide an PRG implementation?
        /// </summary>
        /// <param name="targetIdentification">The characters of the device.</param>
        /// <returns>True for provider is available for <paramref name="targetIdentification"/>. False otherwise.</returns>
        bool Match(IDeviceIdentification targetIdentification);

        /// <summary>
        /// Gets the implementation to the containing the redundancy declared.
        /// </summary>
        /// <param name="redundancyInfo">The REDUNDANCY_INFO do go in the declaration.</param>
        /// <returns>string containing the PRG implementation for redundancy. NULL if Match is false.</returns>
        string GetImplementation(RedundancyInfoEnum redundancyInfo);
    }
}
