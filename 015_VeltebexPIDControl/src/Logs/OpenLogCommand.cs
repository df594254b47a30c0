/*
 * Provides a menu command that opens the PID log view, and holds the factory GUID that view is
 * opened by. The command is enabled only while a primary project is loaded and is hidden in
 * context menus. From a batch run it takes exactly one argument, checks only the count, and opens
 * the view with an empty argument string.
 */
using System;
using _3S.ElreVia.Core.Commands;
using System.Drawing;
using Veltebex.PIDControl;
using Veltebex.PIDControl.Properties;
using Veltebex.PIDControl.Logs;
using _3S.ElreVia.Core.Components;

namespace Veltebex.PIDControl.Logs
{
    // Resources here is Properties.Resources, not the namespace Veltebex.PIDControl.Resources.
    using Resources = Veltebex.PIDControl.Properties.Resources;

    #region OpenLogCommand
    [TypeGuid("{11096100-3085-4b5e-8f67-7dbfa4d28c2c}")]
    public class OpenLogCommand : IStandardCommand
    {
        /// <summary>
        /// Category GUID returned by Category, under which the command is listed.
        /// </summary>
        private static readonly Guid OnlineMenuCategory = new Guid("{8DDBE3C7-2966-4ba9-A27B-7DB46265241D}");
        /// <summary>
        /// Identifiers under which the command is reached from batch mode.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new string[] { "online", "openpidlogview" };

        #region IBatchCommand Members

        /// <summary>
        /// Returns a single placeholder argument, matching the one argument ExecuteBatch demands.
        /// </summary>
        public string[] CreateBatchArguments()
        {
            return new string[] { "arguments" };
        }

        #endregion
        #region IComponent Members

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
        #endregion

        #region ICommand Members

        public string[] BatchCommand
        {
            get
            {
                return DummyBatchCommandIdentifiers;
            }
        }

        public Guid Category
        {
            get
            {
                return OnlineMenuCategory;
            }
        }

        public string Description
        {
            get
            {
                return Resources.OpenLogCommand_Description;
            }
        }

        public bool Enabled
        {
            get
            {
                if (AP.Deps.Engine.Projects.PrimaryProject == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Only the argument count matters; the content is ignored. Null throws
        /// ArgumentNullException, and zero or more than one argument throw the batch argument
        /// exceptions.
        /// </summary>
        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
            {
                throw (new ArgumentNullException("arguments"));
            }
            if (arguments.Length < 1)
            {
                throw (new BatchTooFewArgumentsException(this.BatchCommand, arguments.Length, 1));
            }
            if (arguments.Length > 1)
            {
                throw (new BatchTooManyArgumentsException(this.BatchCommand, arguments.Length, 1));
            }

            // Opens the view whose factory GUID is held in PIDLogViewCommon, passing an empty
            // string.
            AP.Deps.Engine.Frame.OpenView(PIDLogViewCommon.ViewFactoryGuid, string.Empty);
        }

        /// <summary>
        /// Shown everywhere except in a context menu.
        /// </summary>
        public bool IsVisible(bool bContextMenu)
        {
            return (!bContextMenu);
        }

        public Icon LargeIcon
        {
            get
            {
                return this.SmallIcon;
            }
        }

        public string Name
        {
            get
            {
                return Resources.OpenLogCommand_Name;
            }
        }

        /// <summary>
        /// No icon is supplied, so LargeIcon also yields null.
        /// </summary>
        public Icon SmallIcon
        {
            get
            {
                return null;
            }
        }

        public string ToolTipText
        {
            get
            {
                return Resources.OpenLogCommand_ToolTipText;
            }
        }
        #endregion
    }
    #endregion

    #region PIDLogViewCommon

    /// <summary>
    /// ViewFactoryText and ViewFactoryGuid hold the same GUID, as text and as a parsed Guid; a
    /// change to one must be made to the other.
    /// </summary>
    public static class PIDLogViewCommon
    {
        /// <summary>
        /// GUID text of the view factory for Veltebex PIDLogView.
        /// </summary>
        public const string ViewFactoryText = "{40bde1fc-9304-40bb-9839-3e692efcbe24}";

        public static Guid ViewFactoryGuid = new Guid(@"{40bde1fc-9304-40bb-9839-3e692efcbe24}");
    }
    #endregion
}
