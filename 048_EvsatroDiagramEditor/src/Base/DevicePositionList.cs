/*
 * Collects device positions for XML, under a Positions root with one Device element per entry. A
 * cable adds one entry per connector point, and all of them share the cable shape's id. Any other
 * device adds a single entry at its shape location. GetPosition and GetPoints look entries up by
 * that id, and both return null for Guid.Empty.
 */
#region namespaces

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.Base;

#endregion

namespace Evsatro.DiagramEditor.Base
{
    [XmlRoot("Positions")]
    public class DevicePositionList
    {
        #region Fields

        private List<DevicePosition> _positions;

        #endregion

        #region Constructors

        public DevicePositionList()
        {
            _positions = new List<DevicePosition>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The getter returns a copy, so editing the returned array leaves the list unchanged. The
        /// setter replaces every entry and needs a non-null array.
        /// </summary>
        [XmlElement("Device")]
        public DevicePosition[] Positions
        {
            get { return _positions.ToArray(); }
            set
            {
                _positions.Clear();
                _positions.AddRange(value);
            }
        }

        public void AddDevicePosition(DeviceBase device)
        {
            if(device is CableBase)
            {
                NRoutableConnector connector = device.GetShape() as NRoutableConnector;
                foreach(NPointF currentPoint in connector.Points)
                {
                    _positions.Add(new DevicePosition(device.Shape.UniqueId, currentPoint));
                }

                return;
            }

            _positions.Add(new DevicePosition(device.Shape.UniqueId, device.Shape.Location));
        }

        public DevicePosition GetPosition(Guid uniqueId)
        {
            if (uniqueId.Equals(Guid.Empty))
            {
                return null;
            }

            // Returns the first entry with this id, or null; for a cable that is the entry for its
            // first connector point.
            return _positions.Find
                (
                    delegate(DevicePosition devPos)
                    {
                        return devPos.UniqueId.Equals(uniqueId);
                    }
                );
        }

        public NPointF[] GetPoints(Guid uniqueId)
        {
            if (uniqueId.Equals(Guid.Empty))
            {
                return null;
            }

            List<NPointF> points = new List<NPointF>();
            foreach(DevicePosition currentPosition in _positions)
            {
                if(currentPosition.UniqueId.Equals(uniqueId))
                {
                    points.Add(currentPosition.Position);
                }
            }

            // Returns null rather than an empty array when nothing matches. Otherwise points come
            // back in the order they were added, so a three-point cable gives three points.
            if(points.Count <= 0)
            {
                return null;
            }

            return points.ToArray();
        }

        #endregion
    }
}
