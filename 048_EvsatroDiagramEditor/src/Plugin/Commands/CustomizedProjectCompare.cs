namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using Evsatro.DiagramEditor.Plugin.ViewReflections;

    /// <summary>
    /// Class CustomizedProjectCompare.
    /// Implements the <see cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    /// </summary>
    /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
    [TypeGuid("{2386468e-7cf3-4c52-bd23-290412005c71}")]
    public class CustomizedProjectCompare : BaseOveriddenCommand
    {
        /// <summary>
        /// Generates the code original command unique identifier
        /// </summary>
        private static readonly Guid OriginalGenerateCodeCommandGuid = new Guid("{2aca1cfd-c5b0-420f-904e-96ee3754d8f4}");

        /// <summary>
        /// Gets the original command unique identifier.
        /// </summary>
        /// <value>The original command unique identifier.</value>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override Guid OriginalCommandGuid => OriginalGenerateCodeCommandGuid;

        /// <summary>
        /// Executes the batch.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="originalCommand">The original command.</param>
        /// <seealso cref="Evsatro.DiagramEditor.Plugin.Commands.BaseOveriddenCommand" />
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // The original command runs first so its view is active before the toolbar inside it
            // is looked up and hidden.
            originalCommand.ExecuteBatch(arguments);

            // With no active view there is nothing to search, so the original command's result is
            // left as is.
            if (SystemInstances.Engine.Frame.ActiveView != null)
            {
                // The lookup goes by control name, so renaming the toolbar control in the view
                // would silently stop it from being hidden.
                var toolBar = Util.FindControlByName(SystemInstances.Engine.Frame.ActiveView.Control, "_toolBar");
                if (toolBar != null)
                {
                    // Only visibility changes; the toolbar control stays in the view.
                    toolBar.Visible = false;
                }
            }
        }
    }
}
