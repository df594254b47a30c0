namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// The identifiers of the racks
    /// </summary>
    public enum BackplaneRackEnum
    {
        /// <summary>
        /// Member order sets the implicit values 0 to 3; inserting a member shifts every later
        /// value.
        /// </summary>
        NX9000, //transmissor     

        NX9001, //10 slots - cabo 10cm

        NX9002, //5 slots - cabo 5cm

        NX9003  //7 slots - cabo 2,6cm
    }
}
