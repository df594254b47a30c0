using System;

namespace CodeBase.Guids
{
    /// <summary>
    /// Identifiers of the commands the product runs by GUID.
    /// </summary>
    public static class CommandGuids
    {
        /// <summary>
        /// The host's open command (the product's customized open command takes its place).
        /// </summary>
        public static readonly Guid OpenCommandGuid = new Guid("{9d09e965-6254-46fd-9c21-b27fd2e97b52}");
    }
}
