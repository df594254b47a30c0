/*
 * Describes an online-menu command whose name, description and tooltip come from string resources.
 * It is shown outside context menus only. It is enabled only when a primary project exists and
 * CoDeSysDeviceHelper.HasNextoPlcDevice finds a Nexto PLC device in it. An after-login handler
 * cancels the login by throwing CancelledByUserException whenever the _isExecutingLogin flag is
 * set.
 */
using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ToolsUI;
using Evsatro.Devices;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{8e84b691-c09d-43a1-a437-3bf28c7fb5ed}")]
    public class ApplicationCRCCommand : IStandardCommand
    {
        #region Fields

        /// <summary>
        /// This flag is read by the after-login handler. While it is true, each login that reaches
        /// the handler is cancelled.
        /// </summary>
        private bool _isExecutingLogin;

        #endregion

        #region Public Properties

        public string[] BatchCommand
        {
            get { return null; }
        }

        public Guid Category
        {
            get { return CodesysGuids.OnlineMenuCategory; }
        }

        public string Description
        {
            get { return Resources.Strings.CRCCommand_Description; }
        }

        public string Name
        {
            get { return Resources.Strings.CRCCommand_Name; }
        }

        public string ToolTipText
        {
            get { return Resources.Strings.CRCCommand_ToolTipText; }
        }

        public bool Enabled
        {
            get
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                // A missing primary project short-circuits the check, so HasNextoPlcDevice never
                // receives a handle from a null project.
                if (project == null || !CoDeSysDeviceHelper.HasNextoPlcDevice(project.Handle))
                {
                    return false;
                }

                return true;
            }
        }

        public Icon SmallIcon
        {
            get { return null; }
        }

        public Icon LargeIcon
        {
            get { return null; }
        }
        #endregion

        #region Public Methods
        public void RemovedFromUI() { }

        public void AddedToUI() { }

        public bool IsVisible(bool bContextMenu)
        {
            return !bContextMenu;
        }

        public string[] CreateBatchArguments()
        {
            return new string[] { "arguments" };
        }

        #endregion

        #region Event Handlers

        private void ApplicationCRCCommand_AfterApplicationLogin(object sender, OnlineEventArgs e)
        {
            // Throwing from the after-login event aborts the login flow with a cancellation rather
            // than an ordinary error.
            if (_isExecutingLogin)
            {
                throw new CancelledByUserException();
            }
        }
        #endregion
    }
}
