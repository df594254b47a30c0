namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Mixed module - Expansion
    /// </summary>
    public enum CounterMode
    {
        /// <summary>
        /// A = count up, B=count down
        /// </summary>
        ACountUpBCountDown,

        /// <summary>
        /// A=up, 0=down, B=count
        /// </summary>
        AUp0BDown1Bcount,

        /// <summary>
        /// AB quadrature 2x
        /// </summary>
        ABQuadrature2x,

        /// <summary>
        /// AB quadrature 4X
        /// </summary>
        ABQuadrature4x,


    }
}
