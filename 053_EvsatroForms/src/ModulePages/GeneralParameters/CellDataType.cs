namespace Evsatro.Forms.ModulePages.GeneralParameters
{
    /// <summary>
    /// Available cell data type.
    /// </summary>
    public enum CellDataType
    {
        /// <summary>
        /// Undefined data type
        /// </summary>
        Undefined,

        /// <summary>
        /// Range32 data type
        /// </summary>
        Range32,

        /// <summary>
        /// FixedChoice data type
        /// </summary>
        FixedChoice,

        /// <summary>
        /// Real data type
        /// </summary>
        Real
    }
}
