/*
 * Holds integer error codes for project creation as compile-time constants in a single static
 * class with no other members.
 */
namespace Evsatro.DiagramEditor.CreateProject
{
    public static class ErrorCodes
    {
        /// <summary>
        /// Values run consecutively from 10260001 to 10260009, and each is distinct.
        /// </summary>
        public const int GenericError = 10260001;

        public const int InvalidRack = 10260002;

        public const int InvalidProfile = 10260003;

        public const int InvalidLanguage = 10260004;

        public const int InvalidCpu = 10260005;

        public const int InvalidPowerSupply = 10260006;

        public const int InvalidCpuForLicense = 10260007;

        public const int InvalidHalfClusterForLicense = 10260008;

        public const int InvalidIntegrationFile = 10260009;
    }
}
