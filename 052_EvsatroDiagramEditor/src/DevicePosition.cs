/*
 * Records device locations as a flat list of id and point entries that the XmlSerializer writes as
 * "Device" elements under a "Positions" root. A cable adds one entry per routing point, all under
 * the cable shape's id. Any other device adds a single entry at its shape location. Lookups by id
 * return either the first matching entry or every matching point in stored order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.Workaround;
using Evsatro.Devices.ShapeControllers.DevicesBase;


namespace Evsatro.DiagramEditor
{
    [Serializable]
    public class DevicePosition
    {
        private Guid _uniqueId;
        private NPointF _position;

        public DevicePosition()
        {
        }

        /// <summary>
        /// Assigns through Position, so the point is passed through ApproximatePosition before it
        /// is stored.
        /// </summary>
        public DevicePosition(Guid uniqueId, NPointF position) : this()
        {
            _uniqueId = uniqueId;
            Position = position;
        }

        [XmlAttribute("Id")]
        public Guid UniqueId
        {
            get { return _uniqueId;  } 
            set { _uniqueId = value; }
        }

        /// <summary>
        /// Left out of the XML; the X and Y attributes below carry the point instead.
        /// </summary>
        [XmlIgnore]
        public NPointF Position
        {
            get { return _position; }
            set { _position = WorkaroundPointPort.ApproximatePosition(value); }
        }

        /// <summary>
        /// PositionX and PositionY write the field directly, so values read from XML skip
        /// ApproximatePosition.
        /// </summary>
        [XmlAttribute("X")]
        public float PositionX
        {
            get { return _position.X; }
            set { _position.X = value; }
        }

        [XmlAttribute("Y")]
        public float PositionY
        {
            get { return _position.Y; }
            set { _position.Y = value; }
        }
    }

    [XmlRoot("Positions")]
    public class DevicePositionList
    {
        private List<DevicePosition> _positions;

        public DevicePositionList()
        {
            _positions = new List<DevicePosition>();
        }

        /// <summary>
        /// The getter returns a fresh array, so editing it leaves the list unchanged; the setter
        /// replaces every entry at once.
        /// </summary>
        [XmlElement("Device")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Needed to be a property so serialization will work properly")]
        public DevicePosition[] Positions
        {
            get { return _positions.ToArray(); }
            set
            {
                _positions.Clear();
                _positions.AddRange(value);
            }
        }

        /// <summary>
        /// A cable with three routing points adds three entries under one id, in route order.
        /// GetPoints relies on that order to rebuild the route. The cast throws if a cable's shape
        /// is not an NRoutableConnector.
        /// </summary>
        public void AddDevicePosition(DeviceBase device)
        {
            CableBase cable = device as CableBase;

            if (cable != null)
            {
                foreach (NPointF point in ((NRoutableConnector)cable.Shape).Points)
                {
                    _positions.Add(new DevicePosition(cable.Shape.UniqueId, point));
                }
            }
            else
            {
                _positions.Add(new DevicePosition(device.Shape.UniqueId, device.Shape.Location));
            }
        }

        /// <summary>
        /// Returns the first matching entry, which for a cable is its first point. Returns null for
        /// Guid.Empty or when nothing matches.
        /// </summary>
        public DevicePosition GetPosition(Guid uniqueId)
        {
            if (uniqueId.Equals(Guid.Empty))
            {
                return null;
            }

            return _positions.Find(delegate(DevicePosition devPos) { return devPos.UniqueId.Equals(uniqueId); });
        }

        /// <summary>
        /// Gathers matching points in list order. Returns null rather than an empty array for
        /// Guid.Empty or when nothing matches, so callers must check for null.
        /// </summary>
        public NPointF[] GetPoints(Guid uniqueId)
        {
            if (uniqueId.Equals(Guid.Empty))
            {
                return null;
            }

            List<NPointF> points = new List<NPointF>();

            foreach (DevicePosition devicePosition in _positions)
            {
                if (devicePosition.UniqueId.Equals(uniqueId))
                {
                    points.Add(devicePosition.Position);
                }
            }

            if (points.Count > 0)
            {
                return points.ToArray();
            }
            else
            {
                return null;
            }
        }
    }
}
