/*
 * Pairs a device shape's Guid with a point for XML storage. The serializer ignores Position itself
 * and writes the point as separate X and Y attributes.
 */
#region namespaces

using System;
using System.Drawing;
using System.Xml.Serialization;
using _3S.ElreVia.Core;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.Base;

#endregion

namespace Evsatro.DiagramEditor.Base
{
    [Serializable]
    public class DevicePosition
    {
        #region Fields

        private Guid _uniqueId;
        private NPointF _position;

        #endregion

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild instances.
        /// </summary>
        public DevicePosition() { }

        public DevicePosition(Guid uniqueId, PointF position) : this(uniqueId, new NPointF(position.X, position.Y)) { }

        public DevicePosition(Guid uniqueId, NPointF position)
            : this()
        {
            _uniqueId = uniqueId;
            Position = position;
        }

        #endregion

        #region Properties

        [XmlAttribute("Id")]
        public Guid UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }

        [XmlIgnore]
        public NPointF Position
        {
            get { return _position; }
            // Every point assigned here, including through the constructors, passes through
            // ApproximatePosition first. PositionX and PositionY write the field directly, so
            // coordinates read back from XML are stored exactly as written.
            set 
            {
                _position = DevicesShapeMakers.Workaround.WorkaroundPointPort.ApproximatePosition(value);
            }
        }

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

        #endregion
    }
}
