namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using Evsatro.Devices;

    /// <summary>
    /// Class CustomizedFileSaveCommand.
    /// Implements the <see cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    /// </summary>
    /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    [TypeGuid("{b6f101e2-7187-4d1b-8fe5-8469b3fe86a3}")]
    public class CustomizedFileSaveCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original file save command unique identifier
        /// </summary>
        private static readonly Guid OriginalFileSaveCommandGuid = new Guid("{0e1415d3-e28c-46ec-93b1-10a1d470f9df}");

        /// <summary>
        /// Gets the original command unique identifier.
        /// </summary>
        /// <value>The original command unique identifier.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override Guid OriginalCommandGuid => OriginalFileSaveCommandGuid;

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
