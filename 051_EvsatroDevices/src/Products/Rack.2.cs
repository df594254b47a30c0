namespace Evsatro.Devices.Products
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;

    /// <summary>
    /// Rack.
    /// </summary>
    public class Rack : Product
    {
        /// <summary>
        /// The rack number.
        /// </summary>
        private int? _rackNumber;

        /// <summary>
        /// The modules.
        /// </summary>
        private List<Module> _modules;

        /// <summary>
        /// The consumption.
        /// </summary>
        private int _consumption;

        /// <summary>
        /// The slots.
        /// </summary>
        private int _slots;

        /// <summary>
        /// The connector cover name.
        /// </summary>
        private string _connectorCoverName;

        /// <summary>
        /// The connector cover description.
        /// </summary>
        private string _connectorCoverDescription;

        /// <summary>
        /// The left right side rack ends name.
        /// </summary>
        private string _leftRightSideRackEndsName;

        /// <summary>
        /// The left right side rack ends description.
        /// </summary>
        private string _leftRightSideRackEndsDescription;

        /// <summary>
        /// Initializes a new instance of the <see cref="Rack"/> class.
        /// </summary>
        /// <param name="rackNumber">The rack number.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="consumption">The consumption.</param>
        /// <param name="slots">The slots.</param>
        /// <param name="connectorCoverName">Name of the connector cover.</param>
        /// <param name="connectorCoverDescription">The connector cover description.</param>
        /// <param name="leftRightSideRackEndsName">Name of the left right side rack ends.</param>
        /// <param name="leftRightSideRackEndsDescription">The left right side rack ends description.</param>
        public Rack(int? rackNumber, string name, string description, int consumption, int slots, string connectorCoverName, string connectorCoverDescription, string leftRightSideRackEndsName, string leftRightSideRackEndsDescription)
            : base(name, description)
        {
            _rackNumber = rackNumber;
            _consumption = consumption;
            _slots = slots;

            _modules = new List<Module>();

            _connectorCoverName = connectorCoverName;
            _connectorCoverDescription = connectorCoverDescription;

            _leftRightSideRackEndsName = leftRightSideRackEndsName;
            _leftRightSideRackEndsDescription = leftRightSideRackEndsDescription;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rack"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="consumption">The consumption.</param>
        /// <param name="slots">The slots.</param>
        public Rack(string name, string description, int consumption, int slots)
            : this(null, name, description, consumption, slots, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rack"/> class.
        /// </summary>
        public Rack()
            : this(string.Empty, string.Empty, 0, 0)
        {
        }

        /// <summary>
        /// Gets the rack number, or -1 when there is none.
        /// </summary>
        public int RackNumber
        {
            get
            {
                if (!_rackNumber.HasValue)
                {
                    return -1;
                }

                return _rackNumber.Value;
            }
        }

        /// <summary>
        /// Gets the rack number as text, or "-" when there is none.
        /// </summary>
        public string RackNumberText
        {
            get
            {
                if (!_rackNumber.HasValue)
                {
                    return "-";
                }

                return RackNumber.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [rack number exists].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [rack number exists]; otherwise, <c>false</c>.
        /// </value>
        public bool RackExists
        {
            get
            {
                return _rackNumber.HasValue;
            }
        }

        /// <summary>
        /// Gets the consumption.
        /// </summary>
        public int Consumption
        {
            get
            {
                return _consumption;
            }
        }

        /// <summary>
        /// Gets the slots.
        /// </summary>
        public int Slots
        {
            get
            {
                return _slots;
            }
        }

        /// <summary>
        /// Gets the modules.
        /// </summary>
        public ReadOnlyCollection<Module> Modules
        {
            get
            {
                // A read-only view over the live list, not a copy, so modules added later show up
                // in a view that is already held.
                return new ReadOnlyCollection<Module>(_modules);
            }
        }

        /// <summary>
        /// Gets the name of the connector cover.
        /// </summary>
        public string ConnectorCoverName
        {
            get
            {
                return _connectorCoverName;
            }
        }

        /// <summary>
        /// Gets the connector cover description.
        /// </summary>
        public string ConnectorCoverDescription
        {
            get
            {
                return _connectorCoverDescription;
            }
        }

        /// <summary>
        /// Gets the name of the left right side rack ends.
        /// </summary>
        public string LeftRightSideRackEndsName
        {
            get
            {
                return _leftRightSideRackEndsName;
            }
        }

        /// <summary>
        /// Gets the left right side rack ends description.
        /// </summary>
        public string LeftRightSideRackEndsDescription
        {
            get
            {
                return _leftRightSideRackEndsDescription;
            }
        }

        /// <summary>
        /// Adds the specified module.
        /// </summary>
        /// <param name="module">The module.</param>
        public void Add(Module module)
        {
            _modules.Add(module);
        }

        /// <summary>
        /// Adds the modules.
        /// </summary>
        /// <param name="modules">The modules.</param>
        public void AddModules(IEnumerable<Module> modules)
        {
            // Modules are added in the order they are enumerated, after any modules the rack
            // already has.
            foreach (Module module in modules)
            {
                Add(module);
            }
        }
    }
}
