/*
 * Names the FParameter and userParameter components of the extended parameter data. Their father
 * is ExtPrmData's type string, so their NameRef reads TUsrPrmData.FParameter and
 * TUsrPrmData.userParameter.
 */
#region Using Directives

using System;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;

#endregion

namespace Evsatro.DiagramEditor.Plugin.ProfibusReflections
{
    internal abstract class UsrPrmDataComponents
    {
        protected UsrPrmDataComponents()
        {
        }

        public static readonly BaseParameter FParameter = new BaseParameter(ModuleParams.ExtPrmData.Type, "FParameter", null);
        public static readonly BaseParameter UserParameter = new BaseParameter(ModuleParams.ExtPrmData.Type, "userParameter", null);
    }
}
