using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The clients below a visualisation manager (target, web and HMI visualisations), read once when the collection
    /// is made, in the order of the manager's sub-objects. Written from its callers (code generation, download).
    /// </summary>
    internal class ClientsCollection
    {
        private readonly List<TargetVisuClientInfo> _targetVisus = new List<TargetVisuClientInfo>();
        private readonly List<WebVisuClientInfo> _webVisus = new List<WebVisuClientInfo>();
        private readonly List<HMIClientInfo> _hmiVisus = new List<HMIClientInfo>();

        internal ClientsCollection(int nProjectHandle, Guid guidVisuManager)
        {
            IMetaObjectStub visuManager = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, guidVisuManager);
            foreach (Guid guidClient in visuManager.SubObjectGuids)
            {
                IMetaObjectStub client = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, guidClient);
                if (typeof(ITargetVisualizationObject).IsAssignableFrom(client.ObjectType))
                    _targetVisus.Add(new TargetVisuClientInfo(client, (ITargetVisualizationObject)ReadClient(client)));
                else if (typeof(IWebVisualizationObject).IsAssignableFrom(client.ObjectType))
                    _webVisus.Add(new WebVisuClientInfo(client, (IWebVisualizationObject)ReadClient(client)));
                else if (typeof(IHMIVisualizationObject).IsAssignableFrom(client.ObjectType))
                    _hmiVisus.Add(new HMIClientInfo(client, ReadClient(client)));
            }
        }

        private static IObject ReadClient(IMetaObjectStub client)
        {
            return APEnvironment.ObjectMgr.GetObjectToRead(client.ProjectHandle, client.ObjectGuid).Object;
        }

        internal ICollection<TargetVisuClientInfo> GetTargetVisus()
        {
            return _targetVisus;
        }

        internal ICollection<WebVisuClientInfo> GetWebVisus()
        {
            return _webVisus;
        }

        /// <summary>The first HMI client (the remote target visualisation), or null.</summary>
        internal HMIClientInfo GetRemoteTargetVisu()
        {
            return _hmiVisus.Count > 0 ? _hmiVisus[0] : null;
        }

        internal bool ContainsTargetvisu
        {
            get { return _targetVisus.Count > 0; }
        }

        internal bool ContainsWebvisu
        {
            get { return _webVisus.Count > 0; }
        }

        /// <summary>Target and web visualisations get files downloaded to the device.</summary>
        internal bool AnyRequiresFilesDownload
        {
            get { return ContainsTargetvisu || ContainsWebvisu; }
        }

        /// <summary>
        /// The start page of the web visualisation marked as the main start page, or empty when none is;
        /// bSeveralMainStartHtm tells whether more than one is marked (the first one's page is returned).
        /// </summary>
        internal string GetWebVisuStartHtm(out bool bSeveralMainStartHtm)
        {
            bSeveralMainStartHtm = false;
            string stStartHtm = string.Empty;
            bool bFound = false;
            foreach (WebVisuClientInfo webVisu in _webVisus)
            {
                IWebVisualizationViewSettings5 settings = webVisu.ViewSettings as IWebVisualizationViewSettings5;
                if (settings == null || !settings.MainStartHtm)
                    continue;
                if (bFound)
                {
                    bSeveralMainStartHtm = true;
                    continue;
                }
                bFound = true;
                stStartHtm = webVisu.ViewSettings.HtmFileName;
            }
            return stStartHtm;
        }
    }
}
