namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;

    using CodeBase;

    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Overrides the close command so that all views are closed before the project closes. IsClose
    /// stays true during that time.
    /// </summary>
    [TypeGuid("{B9BBD94D-EBD7-4D0C-AAB4-192788839394}")]
    public class CustomizedCloseCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original close command guid
        /// </summary>
        private static readonly Guid OriginalOpenCommandGuid = new Guid("{7B7D5056-5CD3-4132-9E49-D64781BF4A7C}");

        /// <summary>
        /// The is close
        /// </summary>
        private static bool _isClose = false;

        /// <summary>
        /// Static so other code can tell when views are closing because the project is closing.
        /// </summary>
        public static bool IsClose
        {
            get
            {
                return _isClose;
            }

            set
            {
                _isClose = value;
            }
        }
        
        /// <summary>
        /// Gets the guid of the original command to be overridden.
        /// </summary>
        public override Guid OriginalCommandGuid
        {
            get
            {
                return OriginalOpenCommandGuid;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="arguments">Command parameters.</param>
        /// <param name="originalCommand">The original command being overridden.</param>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            IsClose = true;
            CommonCode.CloseAllViews();
            // If the original close throws, IsClose is left true, because no try/finally resets
            // it.
            originalCommand.ExecuteBatch(arguments);
            IsClose = false;
        }
    }
}
