using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// An interface that helps our extended messages, know where to go looking
    /// for the parameters whose values might cause a verification message.
    /// </summary>
    [Obsolete("This interface will be removed. It is no more used by any DD.")]
    public interface IParameterVerifier
    {
        /// <summary>
        /// Verifies a parameter against the given connectors
        /// </summary>
        /// <param name="connectors">the connectors of the device</param>
        /// <param name="validationParameter">the parameter to verify</param>
        /// <returns>Evsatro.Utilities.Verification.ParameterVerificationResult</returns>
        ParameterVerificationResult Verify(IConnectorCollection connectors, IParameter validationParameter);

    }
}
