/*
 * Holds one I/O simulator channel entry, filled through its setters by the integrated I/O and
 * module passes and then added to the mapping store.
 */
using System;

namespace Evsatro.DiagramEditor.IoSimulator
{
    public class IoSimulatorMapping
    {
        public string Variable { get; set; }

        /// <summary>
        /// Relative address, for example "IntegratedIO.DigitalInputs.I05" for integrated I/O, or a
        /// variable without its first dotted segment for modules.
        /// </summary>
        public string Address { get; set; }

        public string Channel { get; set; }

        public string ChannelId { get; set; }

        /// <summary>
        /// The engineering range pairs with MinValue and MaxValue. Digital entries leave all four
        /// at zero.
        /// </summary>
        public int EngineeringMaxValue { get; set; }

        public int EngineeringMinValue { get; set; }

        public bool IsDigital { get; set; }

        public bool IsInput { get; set; }

        public double MaxValue { get; set; }

        public double MinValue { get; set; }

        public Guid ModuleObjectGuid { get; set; }

        public string ModuleDescription { get; set; }

        public string ModuleName { get; set; }

        public string ModuleObjectName { get; set; }
                
        public string Unit { get; set; }

        public string Type { get; set; }
    }
}
