// Stand-in for the host platform: the online manager, one online application per application GUID.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    [TypeGuid("{58994141-ffd6-4752-888a-b256e7c8cf55}")]
    [SystemInterface("_3S.ElreVia.Core.Online.IOnlineManager")]
    public partial class OnlineManager : IOnlineManager8
    {
        private readonly Dictionary<Guid, OnlineApplication> _applications = new Dictionary<Guid, OnlineApplication>();

        public IOnlineApplication GetApplication(Guid applicationGuid)
        {
            if (!_applications.TryGetValue(applicationGuid, out OnlineApplication application))
            {
                _applications[applicationGuid] = application = new OnlineApplication(this, applicationGuid);
            }
            return application;
        }

        public event AfterApplicationDownload2EventHandler AfterApplicationDownload2;

        public event BeforeApplicationDownloadEventHandler BeforeApplicationDownload;

        public event BeforeApplicationLoginEventHandler BeforeApplicationLogin;

        public event AfterApplicationLoginEventHandler AfterApplicationLogin;

        public event BeforeApplicationLogoutEventHandler BeforeApplicationLogout;

        public event AfterApplicationLogoutEventHandler AfterApplicationLogout;

        public event BeforeDeviceLoginEventHandler BeforeDeviceLogin;

        public event AfterDeviceLoginEventHandler AfterDeviceLogin;

        public event AfterDeviceLogoutEventHandler AfterDeviceLogout;

        public event ApplicationStateChangedEventHandler ApplicationStateChanged;

        public event OperatingStateChangedEventHandler OperatingStateChanged;

        /// <summary>The in-process device stand-in of a device object (one per device).</summary>
        public IOnlineDevice CreateOnlineDevice(Guid deviceGuid)
        {
            return GetOnlineDevice(deviceGuid);
        }

        public void Login(Guid applicationGuid)
        {
            var before = new OnlineCancelEventArgs(applicationGuid);
            BeforeDeviceLogin?.Invoke(this, before);
            if (before.Exception != null)
            {
                throw before.Exception;
            }
            ((OnlineApplication)GetApplication(applicationGuid)).Login();
            AfterDeviceLogin?.Invoke(this, new OnlineEventArgs(applicationGuid));
            ApplicationStateChanged?.Invoke(this, new OnlineEventArgs(applicationGuid));
            OperatingStateChanged?.Invoke(this, new OnlineEventArgs(applicationGuid));
        }

        public void Logout(Guid applicationGuid)
        {
            ((OnlineApplication)GetApplication(applicationGuid)).Logout();
            AfterDeviceLogout?.Invoke(this, new OnlineEventArgs(applicationGuid));
            ApplicationStateChanged?.Invoke(this, new OnlineEventArgs(applicationGuid));
            OperatingStateChanged?.Invoke(this, new OnlineEventArgs(applicationGuid));
        }

        /// <summary>Downloads to the device stand-in, which takes any application a listener does not cancel (as last compiled); then tells the listeners.</summary>
        public void Download(Guid applicationGuid, KindOfDownloadCommand kindOf)
        {
            var before = new OnlineCancelEventArgs(applicationGuid);
            BeforeApplicationDownload?.Invoke(this, before);
            if (before.Exception != null)
            {
                throw before.Exception;
            }
            // The device takes the application as last compiled, under the name of the project it is in.
            ComponentManager.Singleton.GetSystemInstance<LanguageModelManager>().GetCompiledIds(applicationGuid, out Guid codeId, out Guid dataId);
            string projectPath = ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject?.Path;
            ((OnlineApplication)GetApplication(applicationGuid)).Download(System.IO.Path.GetFileNameWithoutExtension(projectPath), codeId, dataId);
            RaiseDuringApplicationDownload(applicationGuid);
            AfterApplicationDownload2?.Invoke(this, new OnlineDownloadEventArgs(applicationGuid, kindOf));
            RaiseAfterApplicationDownload(applicationGuid);
        }

        /// <summary>A watch of the variable in the application the reference names.</summary>
        public IOnlineVarRef CreateWatch(IVarRef varRef)
        {
            if (varRef.WatchExpression == null)
            {
                throw new InvalidVarRefException("The reference names no variable: " + varRef.Expression);
            }
            var watch = ((OnlineApplication)GetApplication(varRef.ApplicationGuid)).Watch(varRef.WatchExpression);
            watch.VarRef = varRef;
            return watch;
        }

        /// <summary>Raises the before-login event; a handler's cancel exception is thrown.</summary>
        internal void OnLoggingIn(Guid applicationGuid)
        {
            var e = new OnlineCancelEventArgs(applicationGuid);
            BeforeApplicationLogin?.Invoke(this, e);
            if (e.Exception != null)
            {
                throw e.Exception;
            }
        }

        internal void OnLoggedIn(Guid applicationGuid) => AfterApplicationLogin?.Invoke(this, new OnlineEventArgs(applicationGuid));

        internal void OnLoggingOut(Guid applicationGuid) => BeforeApplicationLogout?.Invoke(this, new OnlineCancelEventArgs(applicationGuid));

        internal void OnLoggedOut(Guid applicationGuid) => AfterApplicationLogout?.Invoke(this, new OnlineEventArgs(applicationGuid));
    }
}
