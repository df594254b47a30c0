/*
 * Names the components of the TSlavePrmData structure, each with that type as its father, so
 * NameRef gives references such as TSlavePrmData.group.
 */
namespace Evsatro.DiagramEditor.ProfibusReflections
{
    abstract class SlavePrmDataComponents
    {
        protected SlavePrmDataComponents() { }

        public static readonly BaseParameter Group = new BaseParameter(SlaveParams.SlavePrmData.Type, "group", StdTypes.Byte);
        /// <summary>
        /// BuildArrayType with the unprefixed BYTE gives std:ARRAY[0..1] OF BYTE, a two-element
        /// array.
        /// </summary>
        public static readonly BaseParameter IdentNumber = new BaseParameter(SlaveParams.SlavePrmData.Type, "identNumber", StdTypes.BuildArrayType(BaseTypes.Byte, 2));
        public static readonly BaseParameter MinTsdr = new BaseParameter(SlaveParams.SlavePrmData.Type, "minTsdr", StdTypes.Byte);
        public static readonly BaseParameter StationStatus = new BaseParameter(SlaveParams.SlavePrmData.Type, "stationStatus", StdTypes.Byte);
        /// <summary>
        /// Typed as TUsrPrmData, the structure whose components are named in UsrPrmDataComponents.
        /// </summary>
        public static readonly BaseParameter UserPrmData = new BaseParameter(SlaveParams.SlavePrmData.Type, "userPrmData", ModuleParams.ExtPrmData.Type);
        public static readonly BaseParameter Fact1 = new BaseParameter(SlaveParams.SlavePrmData.Type, "wdFact1", StdTypes.Byte);
        public static readonly BaseParameter Fact2 = new BaseParameter(SlaveParams.SlavePrmData.Type, "wdFact2", StdTypes.Byte);
    }
}
