namespace Evsatro.Devices.Products
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using _3S.ElreVia.Core.Objects;

    /// <summary>
    /// This class represents a rack.
    /// </summary>
    public class Rack : Product
    {
        /// <summary>
        /// The rack number.
        /// </summary>
        private int? _rackNumber;

        /// <summary>
        /// The modules associated with the rack.
        /// </summary>
        private List<Module> _modules;

        /// <summary>
        /// The consumption of the rack.
        /// </summary>
        private int _consumption;

        /// <summary>
        /// The slots of the rack.
        /// </summary>
        private int _slots;

        /// <summary>
        /// The connector cover device name.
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
        /// <param name="rackNumber">The rack's number.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The product description.</param>
        /// <param name="consumption">The consumption of the rack.</param>
        /// <param name="slots">The number of slots.</param>
        /// <param name="connectorCoverName">The connector cover device name.</param>
        /// <param name="connectorCoverDescription">The connector cover description.</param>
        /// <param name="leftRightSideRackEndsName">The left right side rack ends name.</param>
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
        /// <param name="description">The product description.</param>
        /// <param name="consumption">The consumption of the rack.</param>
        /// <param name="slots">The number of slots.</param>
        public Rack(string name, string description, int consumption, int slots)
            : this(null, name, description, consumption, slots, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rack"/> class.
        /// </summary>
        public Rack()
            : this(string.Empty, string.Empty, default(int), default(int))
        {
        }

        /// <summary>
        /// Gets the rack's number.
        /// </summary>
        /// <value>The rack's number.</value>
        public int RackNumber
        {
            get
            {
                // -1 stands for a rack without a number, such as one built by the shorter
                // constructors.
                return !_rackNumber.HasValue ? -1 : _rackNumber.Value;
            }
        }

        /// <summary>
        /// Gets the rack's number as a string.
        /// </summary>
        /// <value>The rack's number.</value>
        public string RackNumberText
        {
            get
            {
                // A rack without a number shows "-". Otherwise the number is formatted with the
                // invariant culture, so the text does not vary with the user's locale.
                return !_rackNumber.HasValue ? "-" : RackNumber.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the rack number exists.
        /// </summary>
        /// <value>true if the rack number exists; otherwise, false.</value>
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
        /// <value>The consumption.</value>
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
        /// <value>The slots.</value>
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
        /// <value>The modules.</value>
        public ReadOnlyCollection<Module> Modules
        {
            get
            {
                // A new wrapper over the live list is built on every call. Modules added later
                // show through an earlier wrapper, but callers cannot add through it.
                return new ReadOnlyCollection<Module>(_modules);
            }
        }

        /// <summary>
        /// Gets the connector cover device name.
        /// </summary>
        /// <value>The connector cover device name.</value>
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
        /// <value>The connector cover description.</value>
        public string ConnectorCoverDescription
        {
            get
            {
                return _connectorCoverDescription;
            }
        }

        /// <summary>
        /// Gets the left right side rack ends name.
        /// </summary>
        /// <value>The left right side rack ends name.</value>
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
        /// <value>The left right side rack ends description.</value>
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
            // No slot limit is checked here. Modules, covers, side rack ends and transceivers all
            // go into this same list, so it can hold more entries than Slots.
            _modules.Add(module);
        }

        /// <summary>
        /// Add a collection of modules to this <see cref="Rack"/>.
        /// </summary>
        /// <param name="modules">A collection of <see cref="Module"/>.</param>
        public void AddModules(IEnumerable<Module> modules)
        {
            // Modules are added one at a time in the order given, and the sequence is enumerated
            // once.
            foreach (var module in modules)
            {
                Add(module);
            }
        }
    }
}
