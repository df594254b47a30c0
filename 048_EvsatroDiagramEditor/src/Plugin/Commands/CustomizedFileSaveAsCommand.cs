namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using Evsatro.Devices;

    /// <summary>
    /// Class CustomizedFileSaveAsCommand.
    /// Implements the <see cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    /// </summary>
    /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    [TypeGuid("{4a30da54-ba79-45fa-87b3-9fce26158791}")]
    public class CustomizedFileSaveAsCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original file save as command unique identifier
        /// </summary>
        private static readonly Guid OriginalFileSaveAsCommandGuid = new Guid("{6d0d9cc5-67a2-46fd-9d29-fdfa326321e5}");

        /// <summary>
        /// Gets the original command unique identifier.
        /// </summary>
        /// <value>The original command unique identifier.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override Guid OriginalCommandGuid => OriginalFileSaveAsCommandGuid;

        /// <summary>
        /// Gets the enabled.
        /// </summary>
        /// <param name="originalCommand">The original command.</param>
        /// <returns><c>true</c> if the command is enabled, <c>false</c> otherwise.</returns>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override bool GetEnabled(ICommand originalCommand) => originalCommand.Enabled && CoDeSysDeviceHelper.IsCpuCompatibleToLicense();

        /// <summary>
        /// Executes the batch.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="originalCommand">The original command.</param>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand) => originalCommand.ExecuteBatch(arguments);
    }
}
