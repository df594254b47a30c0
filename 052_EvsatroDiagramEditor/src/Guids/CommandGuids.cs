/*
 * Holds a single command Guid, assigned once in the static constructor and readonly afterwards.
 */
namespace Evsatro.DiagramEditor.Guids
{
    using System;

    public static class CommandGuids
    {
        public static readonly Guid LicenseCommandGuid;

        static CommandGuids()
        {
            LicenseCommandGuid = new Guid("{c3401edb-5a7a-4917-a557-d6c9db2fee51}");
        }
    }
}
