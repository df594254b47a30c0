/*
 * Shows a dialog that compares the code ID reported by the controller with the code ID compiled
 * for the active application. Enabled requires a primary project that has the expected PLC device.
 * ExecuteBatch reads the controller's IDs directly when already logged in. Otherwise it reads the
 * application info and, if that info names a project, runs the platform login command with secure
 * online mode switched off and then logs out again. It then asks the language model manager for
 * the compiled code ID and passes both IDs as strings to CRCForm. The _isExecutingLogin flag and
 * the AfterApplicationLogin handler work as a pair: the handler throws only while the flag is set
 * around the login call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using CodeBase;
using CodeBase.Helper;
using CodeObject;
using Evsatro.Devices;
using Evsatro.DiagramEditor.Communication;
using Evsatro.Forms.CRC;
using Evsatro.Resources;
using Strings = Evsatro.Resources.Strings;
using Evsatro.Utilities;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{8e84b691-c09d-43a1-a437-3bf28c7fb5ed}")]
    public class ApplicationCRCCommand : IStandardCommand
    {
        #region || PROPERTIES ||

        /// <summary>
        /// There are no batch keywords, so the argument-count exceptions in ExecuteBatch are built
        /// with this null value.
        /// </summary>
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
            get { return Strings.CRCCommand_Description; }
        }

        public string Name
        {
            get { return Strings.CRCCommand_Name; }
        }

        public string ToolTipText
        {
            get { return Strings.CRCCommand_ToolTipText; }
        }

        public bool Enabled
        {
            get
            {
                // The command is disabled when no project is open, or when the primary project has
                // no PLC device of the kind the helper checks for.
                var primaryProject = AP.PrimaryProject;
                if ( primaryProject == null || !CoDeSysDeviceHelper.HasNextoPlcDevice(primaryProject.Handle) )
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

        #region || METHODS ||

        public void RemovedFromUI() { }
        public void AddedToUI() { }

        /// <summary>
        /// This is true only during the nested login call in ExecuteBatch;
        /// ApplicationCRCCommand_AfterApplicationLogin reads it to tell that login apart from other
        /// logins.
        /// </summary>
        private bool _isExecutingLogin = false;

        public bool IsVisible( bool bContextMenu )
        {
            // The command is offered in the main menu but never in a context menu.
            return !bContextMenu;
        }

        public string[] CreateBatchArguments()
        {
            // Returns a single placeholder element so that ExecuteBatch's exactly-one-argument
            // check passes; the value itself is never read.
            return new[] { "arguments" };
        }

        public void ExecuteBatch( string[] arguments )
        {
            if (arguments == null)
            {
                throw new ArgumentNullException( "arguments" );
            }

            if (arguments.Length < 1)
            {
                throw new BatchTooFewArgumentsException( BatchCommand, arguments.Length, 1 );
            }
            else if (arguments.Length > 1)
            {
                throw new BatchTooManyArgumentsException( BatchCommand, arguments.Length, 1 );
            }

            // Both IDs stay Guid.Empty when the controller's application info cannot be read or
            // names no project.
            Guid cpCodeId = Guid.Empty;
            Guid cpDataId = Guid.Empty;

            // Awake CP

            var onlineAppLite = CommunicationServices.GetActiveOnlineApplication();

            var activeAppStub = CodeObject.Finder.GetActiveApplication();

            if (!onlineAppLite.IsLoggedIn)
            {
                IOnlineApplicationInfo info = null;

                try
                {
                    // The info is read first and the session is logged out right away; an
                    // OnlineManagerException from either call is swallowed and leaves info null.
                    info = onlineAppLite.ReadApplicationInfo();
                    onlineAppLite.Logout();
                }
                catch (OnlineManagerException) { }
                finally
                {
                    if(info == null || info.ProjectName == null)
                    {
                        cpCodeId = Guid.Empty;
                        cpDataId = Guid.Empty;
                    }
                    else
                    {
                        // The handler is subscribed before the login command runs, so it sees the
                        // login raised by the command below.
                        AP.Deps.OnlineMgr.AfterApplicationLogin += ApplicationCRCCommand_AfterApplicationLogin;

                        var device = activeAppStub.GetNextoPlcDeviceFrom()?.
                            To<IDeviceObject>(false);
                        // The communication settings are cast to ICommunicationSettings4 because
                        // only that interface exposes SecureOnlineMode, which is turned off for
                        // the duration of the login.
                        var commSettings = device.CommunicationSettings as ICommunicationSettings4;

                        // Sets the project option that ignores outdated device descriptions for
                        // this application before the login runs.
                        IgnoreOutdatedDeviceMessage(activeAppStub);

                        var loginArgs = new string[0];
                        var cmd = AP.Deps.Engine.CommandManager.GetCommand(CodeBase.Guids.CommandGuids.LoginActiveApplicationCommandGuid);

                        commSettings.SecureOnlineMode = false;
                        // The flag brackets only the login command call, so the handler throws
                        // just for this login and not for logins started elsewhere.
                        _isExecutingLogin = true;
                        cmd.ExecuteBatch(loginArgs);
                        _isExecutingLogin = false;
                        commSettings.SecureOnlineMode = true;
                        onlineAppLite.Logout();

                        // The IDs are read from onlineAppLite after the logout that ends the
                        // temporary session.
                        cpCodeId = onlineAppLite.CodeId;
                        cpDataId = onlineAppLite.DataId;
                    }
                }
            }
            else
            {
                // When a session is already open, the IDs come straight from it and no extra login
                // is made.
                cpCodeId = onlineAppLite.CodeId;
                cpDataId = onlineAppLite.DataId;
            }

            Guid appId = activeAppStub.ObjectGuid;

            // Only the compiled code ID is needed here; the data ID output is discarded.
            AP.Deps.LanguageModelMgr.GetCompiledIds( appId, out Guid projectCodeId, out _ );

            // The dialog is modal, owned by the main frame, and disposed when it closes.
            using (var form = new CRCForm())
            {
                form.CPCodeId = cpCodeId.ToString();
                form.ProjectCodeId = projectCodeId.ToString();
                form.ShowDialog( AP.Deps.FrameForm );
            }
        }

        /// <summary>
        /// Writes the option only when it is currently false, so an option that is already set is
        /// left untouched.
        /// </summary>
        private void IgnoreOutdatedDeviceMessage(IMetaObjectStub activeAppStub)
        {
            var optionStorageHelper = new OptionStorageHelper(activeAppStub.ProjectHandle, activeAppStub.ObjectGuid);
            if (!optionStorageHelper.IgnoreOutdatedDevdescsInTheFuture)
            {
                optionStorageHelper.IgnoreOutdatedDevdescsInTheFuture = true;
            }
        }

        private void ApplicationCRCCommand_AfterApplicationLogin( object sender, OnlineEventArgs e )
        {
            // Throws CancelledByUserException from inside the login only while ExecuteBatch has
            // the flag set.
            if(_isExecutingLogin)
            {
                throw new CancelledByUserException();
            }
        }

        #endregion
    }
}
