/*
 * Holds the parameter descriptors shared by slaves and modules, which SlaveParams and ModuleParams
 * expose again under the same names.
 */
namespace Evsatro.DiagramEditor.ProfibusReflections
{
    abstract class CommonParams
    {
        protected CommonParams() { }

        /// <summary>
        /// ParamUtil.UpdateProfibusIOParameter looks up inputs at Input.Id + 0, + 1, + 2 and so on,
        /// and looks up outputs the same way starting from Output.Id.
        /// </summary>
        public static readonly Parameter Input = new Parameter("Input",
            1,
            null,
            null);

        public static readonly Parameter NumberOfInputs = new Parameter("NumberOfInputs",
            0,
            StdTypes.Word,
            "Number of input channels");

        public static readonly Parameter NumberOfOutputs = new Parameter("NumberOfOutputs",
            65536,
            StdTypes.Word,
            "Number of output channels");

        public static readonly Parameter Output = new Parameter("Output",
            65537,
            null,
            null);
    }
}
