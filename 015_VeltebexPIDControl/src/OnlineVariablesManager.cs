/*
 * Gives the editor's project online access to its active application: logging in and out, checking
 * whether it is running, listing variables under a namespace, watching single variables and
 * writing new values to them. The OnlineApplication property finds the application on first use,
 * caches it, and hooks its state-change event, which is passed on through
 * ApplicationStatusChanged. Variables are looked up by dotted path through the language model and
 * turned into watches. Each watch is wrapped in a nested OnlineVariable that keeps a reference
 * back to the manager, so setting its Value stores a prepared value and then asks the manager to
 * write it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;

namespace Veltebex.PIDControl
{
    public class OnlineVariablesManager
    {        
        private IEditor _editor;
        
        private IOnlineApplication13 _onlineApplication;
        /// <summary>
        /// Set after the first lookup, so a lookup that finds nothing is not repeated and
        /// OnlineApplication then stays null for the life of this manager.
        /// </summary>
        private bool _triedInstance;

        public OnlineVariablesManager(IEditor editor)
        {
            _editor = editor;
        }

        #region Properties

        public bool IsLoggedIn
        {
            get { return OnlineApplication != null && OnlineApplication.IsLoggedIn; }
        }

        public bool IsRun
        {
            // IsLoggedIn is checked first, so ApplicationState is read only when an application
            // exists and is logged in.
            get { return IsLoggedIn && OnlineApplication.ApplicationState == ApplicationState.run; }
        }

        private IOnlineApplication13 OnlineApplication
        {
            get
            {
                // The state-change handler is attached here, and only when a lookup finds an
                // application, so it is attached at most once.
                if (_onlineApplication == null && !_triedInstance)
                {
                    IProject project = AP.Deps.Engine.Projects.GetProjectByHandle(_editor.ProjectHandle);
                    _onlineApplication = AP.Deps.OnlineMgr.GetApplication(project.ActiveApplication) as IOnlineApplication13;
                    if (_onlineApplication != null)
                        _onlineApplication.ApplicationStateChanged += new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
                }
                // Reached on every access, so after the first call the getter only returns the
                // cached application or null.
                _triedInstance = true;
                return _onlineApplication;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Application state has changed.
        /// </summary>
        public event ApplicationStateChangedEventHandler ApplicationStatusChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Attempts to login the controller.
        /// </summary>
        public bool Login()
        {
            if (OnlineApplication == null)
                return false;
            try
            {
                // When already logged in, this returns true without calling Login again; otherwise
                // the result of Login(false) is returned.
                return OnlineApplication.IsLoggedIn || OnlineApplication.Login(false);
            }
            catch (InvalidOnlineConfigException)
            {
                // Only a configuration error becomes a false result; any other exception type
                // reaches the caller.
                return false;
            }
        }

        /// <summary>
        /// Logout of controller.
        /// </summary>
        public bool Logout()
        {
            // Returns false when there is no application or it is not logged in; returns true once
            // Logout has been issued.
            if (IsLoggedIn)
            {
                OnlineApplication.Logout();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns controller's variables.
        /// </summary>
        public string[] GetVariableNames(string nameSpace)
        {
            // The namespace is appended to the instance path, so path "PLC.App" and namespace
            // "PID" give "PLC.App.PID".
            string varfullName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", GetApplicationInstancePath(), nameSpace);
            IVarRef[] varRefDatas = AP.Deps.LanguageModelMgr.GetAllVarReferences(varfullName, null);
            List<string> variables = new List<string>();
            if (varRefDatas != null)
            {
                foreach (IVarRef item in varRefDatas)
                {
                    // Drops the first nameSpace.Length + 1 characters, which expects the
                    // expression to begin with the namespace and a dot; "PID.Kp" with "PID" gives
                    // "Kp". A repeated name is kept once, in the order first seen.
                    string variableName = item.WatchExpression.ToString().Substring(nameSpace.Length + 1); // 1: Representa o '.' entre os nomes.
                    if (!variables.Contains(variableName))
                        variables.Add(variableName);
                }
            }
            return variables.ToArray();
        }

        /// <summary>
        /// Return controller variable.
        /// </summary>
        public IOnlineVariable GetVariable(string nameSpace, string varName)
        {
            // A null or empty namespace uses varName as it is; otherwise the path is
            // "namespace.varName".
            string varfullName = !string.IsNullOrEmpty(nameSpace) ? string.Format(CultureInfo.InvariantCulture, "{0}.{1}", nameSpace, varName) : varName;
            try
            {
                // Every failure here, including a null OnlineApplication or a failed lookup, is
                // caught below and turned into a null result.
                IVarRef varRefDataItem = AP.Deps.LanguageModelMgr.GetVarReference(OnlineApplication.ApplicationGuid, varfullName);
                IOnlineVarRef6 varRefData = AP.Deps.OnlineMgr.CreateWatch(varRefDataItem) as IOnlineVarRef6;
                return new OnlineVariable(this, varRefData);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Return a retain controller variable.
        /// </summary>
        public IOnlineVariable GetRetainVariable(string nameSpace, string varName, int pidIndex)
        {
            // Builds an indexed element path: namespace "PID", varName "Retain" and index 2 give
            // "PID.Retain[2]", or "Retain[2]" with no namespace.
            string varfullName = !string.IsNullOrEmpty(nameSpace) ? string.Format(CultureInfo.InvariantCulture, "{0}.{1}[{2}]", nameSpace, varName, pidIndex) : string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", varName, pidIndex);
            try
            {
                IVarRef varRefDataItem = AP.Deps.LanguageModelMgr.GetVarReference(OnlineApplication.ApplicationGuid, varfullName);
                IOnlineVarRef2 varRefData = AP.Deps.OnlineMgr.CreateWatch(varRefDataItem) as IOnlineVarRef2;
                return new OnlineVariable(this, varRefData);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Write online variable.
        /// </summary>
        private void WriteVariable(OnlineVariable var)
        {            
            // Writes only this variable's prepared value, which the Value setter stored just
            // before calling here.
            OnlineApplication.WriteVariables(new IOnlineVarRef[] { var.OnlineVarRef });

            // Ten rounds of message processing and 20 ms sleeps keep the UI responsive for about
            // 200 ms after the write, while the caller is blocked.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        #endregion Methods

        #region Metodos auxiliares

        /// <summary>
        /// Builds "DeviceName.AppName" by starting with the application's name and walking up its
        /// parents to the first device object. Parents in between are skipped, so an application
        /// "App" under a device "PLC" gives "PLC.App". Returns an empty string when there is no
        /// application.
        /// </summary>
        private string GetApplicationInstancePath()
        {
            if (OnlineApplication != null)
            {
                StringBuilder instancePath = new StringBuilder();
                IMetaObjectStub metaObjectInstance = AP.Deps.ObjectMgr.GetMetaObjectStub(AP.Deps.Engine.Projects.PrimaryProject.Handle, OnlineApplication.ApplicationGuid);
                instancePath.AppendFormat(CultureInfo.InvariantCulture, ".{0}", metaObjectInstance.Name);
                // Takes at least one step up and stops only when the parent's type is assignable
                // to IDeviceObject.
                do
                {
                    metaObjectInstance = AP.Deps.ObjectMgr.GetMetaObjectStub(metaObjectInstance.ProjectHandle, metaObjectInstance.ParentObjectGuid);
                } while (!typeof(IDeviceObject).IsAssignableFrom(metaObjectInstance.ObjectType));
                instancePath.Insert(0, metaObjectInstance.Name);
                return instancePath.ToString();
            }
            return string.Empty;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Application state has changed.
        /// </summary>
        private void OnApplicationStateChanged(object sender, OnlineEventArgs e)
        {
            // Passes on the original sender and arguments, and does nothing when there are no
            // subscribers.
            if (ApplicationStatusChanged != null)
                ApplicationStatusChanged(sender, e);
        }

        #endregion

        #region Subclasses

        /// <summary>
        /// Online Variable.
        /// </summary>
        public class OnlineVariable : IOnlineVariable
        {
            #region Constructor

            /// <summary>
            /// The manager is kept for writes, and the watch's change callback is hooked so that
            /// Changed fires on this wrapper.
            /// </summary>
            public OnlineVariable(OnlineVariablesManager onlineVariableMgr, IOnlineVarRef2 onlineVarRef)
            {
                _onlineVariableMgr = onlineVariableMgr;
                _varRef = onlineVarRef;
                onlineVarRef.Changed += new OnlineVarRefEventHandler(onlineVarRef_Changed);
            }

            #endregion

            #region Properties
            private IOnlineVarRef2 _varRef;
            private OnlineVariablesManager _onlineVariableMgr;

            public object Value
            {
                // A null watch or one whose state is not Ok reads as null, the same as a null
                // value.
                get { return _varRef == null || _varRef.State != VarRefState.Ok ? null : _varRef.Value; }
                set
                {
                    if (_varRef != null)
                    {
                        // The new value is staged as PreparedValue and then written by the
                        // manager, so the setter blocks through the write and the message pumping
                        // after it.
                        _varRef.PreparedValue = value;
                        _onlineVariableMgr.WriteVariable(this);
                    }
                }
            }

            public IOnlineVarRef2 OnlineVarRef
            {
                get { return _varRef; }
            }

            #endregion

            #region Events

            /// <summary>
            /// Variable's value has changed.
            /// </summary>
            public event EventHandler Changed;
            /// <summary>
            /// Turns the watch's callback into a standard EventHandler event, with this wrapper as
            /// the sender and empty arguments.
            /// </summary>
            private void onlineVarRef_Changed(IOnlineVarRef varRef)
            {
                if (Changed != null)
                    Changed(this, EventArgs.Empty);
            }

            #endregion
        }

        #endregion

    }
}
