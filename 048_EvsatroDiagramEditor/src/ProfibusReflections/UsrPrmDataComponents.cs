/*
 * Names the two components of the TUsrPrmData structure. Their type is null, so only the father
 * and the name are known, giving references such as TUsrPrmData.userParameter.
 */
namespace Evsatro.DiagramEditor.ProfibusReflections
{
    abstract class UsrPrmDataComponents
    {
        protected UsrPrmDataComponents() { }

        public static readonly BaseParameter FParameter = new BaseParameter(ModuleParams.ExtPrmData.Type, "FParameter", null);
        public static readonly BaseParameter UserParameter = new BaseParameter(ModuleParams.ExtPrmData.Type, "userParameter", null);
    }
}
