namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>Enum list type representing the possible values of the behaviorWhenCpuInStop of the NX6034 module</summary>
    public enum BehaviorWhenCPUInStop
    {
        ///<summary>Disabled</summary>
        Disabled = 0,
        ///<summary>Low</summary>
        Low = 1,
        ///<summary>High</summary>
        High = 2,
        ///<summary>LastValue</summary>
        LastValue = 3,
    }
}
