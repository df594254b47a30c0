/*
 * Holds the outcome of checking one device parameter: the parameter itself, a pass flag and an
 * optional message, all fixed at construction and exposed read-only.
 */
using _3S.ElreVia.DeviceObject;
#pragma warning disable 1591
namespace Evsatro.Utilities.Verification
{
    [System.Obsolete("This class will be removed. It is no more used by any DD.")]
    public class ParameterVerificationResult
    {
        private IParameter7 _parameter;
        private bool _valid;
        /// <summary>
        /// Stays null when the boolean-only constructor is used.
        /// </summary>
        private string _errorMessage;

        public ParameterVerificationResult(IParameter7 parameter, bool valid)
        {
            _parameter = parameter;
            _valid = valid;
        }

        /// <summary>
        /// Chains with false, so a result built with a message is always invalid.
        /// </summary>
        public ParameterVerificationResult(IParameter7 parameter, string errorMessage)
            : this(parameter, false)
        {
            _errorMessage = errorMessage;
        }

        public IParameter7 Parameter { get { return _parameter; } }
        public bool Valid { get { return _valid; } }
        public string ErrorMessage { get { return _errorMessage; } }
    }
}
