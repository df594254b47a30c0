/*
 * Wraps the platform Customize command so that its visibility and its enabled state both also
 * require ConfigurationOptions.ShowMenuToolCustomize to be true; execution is forwarded unchanged.
 */
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase.Guids;
using System;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// "Customize" command. Validates whether to show option (rely on application.xml)
    /// </summary>
    [TypeGuid("{3464674e-9e09-4fd5-a6b3-bd3315bf7290}")]
    public class CustomizedCustomizeCommand : BaseOveriddenCommand
    {
        #region Attributes

        private static readonly Guid OriginalCustomizeCommandGuid = new Guid("{98f9e1bd-125f-4590-96a9-24150e53c5bf}");

        #endregion

        #region Properties

        #region OriginalCommandGuid

        public override Guid OriginalCommandGuid
        {
            get { return OriginalCustomizeCommandGuid; }
        }

        #endregion

        #endregion

        #region Methods

        #region IsVisible

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // Turning the option off hides the entry even where the platform would show it; with
            // the option on, the platform's own answer stands.
            return originalCommand.IsVisible(isContextMenu) && ConfigurationOptions.ShowMenuToolCustomize.Value;
        }

        #endregion

        #region GetEnabled

        public override bool GetEnabled(ICommand originalCommand)
        {
            // Uses the same option gate as IsVisible, so a hidden entry is also disabled for
            // shortcuts or toolbars.
            return originalCommand.Enabled && ConfigurationOptions.ShowMenuToolCustomize.Value;
        }

        #endregion

        #region ExecuteBatch

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }

        #endregion

        #endregion
    }
}
