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

        /// <summary>
        /// The host's copy command.
        /// </summary>
        public static readonly Guid EditCopyCommandGuid = new Guid("{b1c6a2d4-3e5f-4a7b-8c9d-0e1f2a3b4c5d}");

        /// <summary>
        /// The host's paste command.
        /// </summary>
        public static readonly Guid PasteCommandGuid = new Guid("{c2d7b3e5-4f6a-4b8c-9d0e-1f2a3b4c5d6e}");

        public static readonly Guid CloseCommandGuid = new Guid("{4e8a2c61-9d3b-4f7e-b215-6a0c3e9d7b48}");

        /// <summary>
        /// The older project update, run by the update pipeline with the new id, version, profile
        /// and "noui".
        /// </summary>
        public static readonly Guid LegacyProjectUpdateCommandGuid = new Guid("{a61f3d8b-2c7e-4b95-8e04-3f9d1c6b7a25}");
    }
}
