/*
 * Wraps the standard command named by OriginalOpenCommandGuid so that all views are closed first.
 * A static IsClose flag marks that sequence while it runs.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{B9BBD94D-EBD7-4D0C-AAB4-192788839394}")]
    public class CustomizedCloseCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// Static, so every instance and any other code reading IsClose see the same flag.
        /// </summary>
        private static bool _isClose;

        private static readonly Guid OriginalOpenCommandGuid =
            new Guid("{7B7D5056-5CD3-4132-9E49-D64781BF4A7C}");

        public static bool IsClose
        {
            get { return _isClose; }
            set { _isClose = value; }
        }

        public override Guid OriginalCommandGuid
        {
            get { return OriginalOpenCommandGuid; }
        }

        /// <summary>
        /// IsClose is true while the views close and the original command runs, and it is reset to
        /// false after the original returns.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            IsClose = true;

            CodeBase.CommonCode.CloseAllViews();
            originalCommand.ExecuteBatch(arguments);

            IsClose = false;
        }
    }
}
