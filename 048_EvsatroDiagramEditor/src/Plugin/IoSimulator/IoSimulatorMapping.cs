/*
 * Holds one simulator channel entry, combining the module it belongs to, its address and variable,
 * its direction, and the raw and engineering ranges filled by the mapping builders.
 */
using System;

namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
	/// <summary>
	/// Class that stores io simulator mapping
	/// </summary>
	public class IoSimulatorMapping
	{
		public string Variable { get; set; }

		public string Address { get; set; }

		public string Channel { get; set; }

		public string ChannelId { get; set; }

		/// <summary>
		/// The engineering range is stored as whole numbers, while MinValue and MaxValue hold the
		/// raw range as doubles.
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
