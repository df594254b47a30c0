namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using Evsatro.Devices;

    /// <summary>
    /// Class CustomizedSaveSendArchiveCommand.
    /// Implements the <see cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    /// </summary>
    /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    [TypeGuid("{54219bff-51fc-4e68-98ff-3f9fdb4c3a56}")]
    public class CustomizedSaveSendArchiveCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original save send archive command unique identifier
        /// </summary>
        private static readonly Guid OriginalSaveSendArchiveCommandGuid = new Guid("{8184767e-1ae4-4071-a04d-a7e9d5a678f1}");

        /// <summary>
        /// Gets the original command unique identifier.
        /// </summary>
        /// <value>The original command unique identifier.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override Guid OriginalCommandGuid => OriginalSaveSendArchiveCommandGuid;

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
