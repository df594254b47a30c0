using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// This interface provides an infrastructure to verify manually parameters.
    /// </summary>
    public interface IParameterVerifier
    {
        /// <summary>
        /// <para>This interface will be called when we ask the device to verify an A-Master parameter.</para>
        /// <para>The point of these tests are just show a message.</para>
        /// </summary>
        /// <param name="connectors">An instance of <see cref="IConnectorCollection"/>.</param>
        /// <param name="validationParameter">An instance of <see cref="IParameter" /> which will
        /// be verified.</param>
        /// <returns>An instance of <see cref="ParameterVerificationResult"/> containing the result and
        /// the text message of the result</returns>
        ParameterVerificationResult Verify(IConnectorCollection connectors, IParameter validationParameter);
    }
}
