// Stand-in for the host platform: the online manager is one for the platform's two namespaces; as the
// PELTELOR online manager it watches an application's expressions the same way.
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineManager : PELTELOR.ElreVia.Core.Online.IOnlineManager2
    {
        PELTELOR.ElreVia.Core.Online.IOnlineApplication PELTELOR.ElreVia.Core.Online.IOnlineManager.GetApplication(Guid applicationGuid)
        {
            return GetApplication(applicationGuid) as PELTELOR.ElreVia.Core.Online.IOnlineApplication;
        }

        public PELTELOR.ElreVia.Core.Online.IOnlineVarRef CreateWatch(Guid applicationGuid, string stExpression)
        {
            return (OnlineVarRef)CreateWatch(ComponentManager.Singleton.GetSystemInstance<ILanguageModelManager>().GetVarReference(applicationGuid, stExpression));
        }
    }
}
