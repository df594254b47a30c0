/*
 * Wraps the platform Add Object command, hiding and disabling it in menus while still forwarding
 * batch execution. During that forwarding a static flag is raised, so other code can ask
 * IsAddObjectCommand whether an Add Object run is in progress.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using System;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// "Add Object" customized command. Executes 'Add Object' command
    /// </summary>
    [TypeGuid("{8e71a4fd-c08b-4af3-9bae-76cbe8f7cd0d}")]
    public class CustomizedAddObjectCommand : BaseOveriddenCommand
    {
        #region Attributes

        private static readonly Guid OriginalAddObjectCommandGuid = new Guid("{c03a1a6f-d66e-4bca-8866-e281f901cce6}");
        /// <summary>
        /// Shared by all instances; it is true only between the two assignments in ExecuteBatch.
        /// </summary>
        private static bool _isAddCommand;

        #endregion

        #region Properties

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
            get { return OriginalAddObjectCommandGuid; }
        }

        internal static bool IsAddObjectCommand
        {
            get { return _isAddCommand; }
        }

        #endregion

        #endregion

        #region Methods

        #region GetEnabled

        /// <summary>
        /// Always false, so the entry cannot be triggered from a menu, yet ExecuteBatch still
        /// forwards when called directly.
        /// </summary>
        public override bool GetEnabled(ICommand originalCommand)
        {
            return false;
        }

        #endregion

        #region IsVisible

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        #endregion

        #region ExecuteBatch

        /// <summary>
        /// Executes Add Object command
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            _isAddCommand = true;

            originalCommand.ExecuteBatch(arguments);

            _isAddCommand = false;
        }

        #endregion

        #endregion
    }
}
