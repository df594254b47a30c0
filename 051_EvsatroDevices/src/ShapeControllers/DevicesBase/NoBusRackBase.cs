using System.Collections.Generic;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Base class for all Nexto Racks that has no Bus Expansion capabilities.
    /// </summary>
    public abstract class NoBusRackBase : RackBase
    {
        /// <summary>
        /// A list with all the allowed targets.
        /// </summary>
        public static readonly List<string> AllowedTargets = new List<string>()
        {
            "160E A003",
            "160E A004",
            "160E A005",
            "160E A008",
            "160E A101"
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="NoBusRackBase"/> class.
        /// </summary>
        /// <param name="name">Module name.</param>
        /// <param name="description">Module description.</param>
        /// <param name="slots">Number of slots.</param>
        /// <param name="family">Device Family.</param>
        protected NoBusRackBase(string name, string description, uint slots, System.Guid family)
            : this(new[] { 49000 }, name, description, slots, family)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoBusRackBase"/> class.
        /// This is for Racks that has the same size regardless.
        /// </summary>
        /// <param name="deviceCategories">Device categories.</param>
        /// <param name="name">Module name.</param>
        /// <param name="description">Module description.</param>
        /// <param name="slots">Number of slots.</param>
        /// <param name="family">Device Family.</param>
        protected NoBusRackBase(int[] deviceCategories, string name, string description, uint slots, System.Guid family)
            : base(deviceCategories, name, description, slots, 0, family)
        {
        }

        /// <summary>
        /// Gets a value indicating whether gets a value indicating whether the rack has Bus Expansion Support.
        /// </summary>
        public override bool HasBusExpansionSupport
        {
            get
            {
                // These racks report no bus expansion, no hot-swap and no bus connectors,
                // overriding the RackBase defaults of true. Their constructors pass a current
                // consumption of 0 and, when no categories are given, the single category 49000.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether gets a value indicating whether the rack has Hot-Swap Support.
        /// </summary>
        public override bool HasHotSwapSupport
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the rack has Bus Connectors.
        /// </summary>
        public override bool HasBusConnectors
        {
            get
            {
                return false;
            }
        }
    }
}
