namespace ShapeMakerManager
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using _3S.ElreVia.Core.Components;
    using DevicesShapeControllers.DevicesBase;
    using DevicesShapeMakers.ShapeMakers.DevicesBase;
    using DevicesShapeMakers.Wrappers;
    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Nevron.Diagram;
    using Nevron.GraphicsCore;
    using ShapeMakerManager.Wrappers;

    /// <summary>
    /// Makes and wraps the diagram's device shapes: each device model is drawn by the shape maker
    /// that the shape loaders bind to it.
    /// </summary>
    [TypeGuid("{6B0E8A52-3C1D-4F57-9E2B-8D4A1C7F2E90}")]
    public class ShapeHandler : IShapeHandler, IShapeBuilder
    {
        private readonly Dictionary<Type, Type> _shapeMakers = new Dictionary<Type, Type>();

        /// <inheritdoc/>
        public Size DefaultIconImageSize
        {
            get { return new Size(48, 48); }
        }

        /// <inheritdoc/>
        public void Bind<TDevice, TShapeMaker>()
            where TDevice : IDeviceBase
            where TShapeMaker : class
        {
            _shapeMakers[typeof(TDevice)] = typeof(TShapeMaker);
        }

        /// <inheritdoc/>
        public IShapeWrapped WrapShape(object shapeObject)
        {
            var shape = shapeObject as NShape;
            return shape == null ? null : new ShapeWrapped(this, shape);
        }

        /// <inheritdoc/>
        public IDeviceShapeWrapper WrapShape(IDeviceBase device)
        {
            return WrapShape(device, new ShapeWrapped(this, NewShape(device)));
        }

        /// <inheritdoc/>
        public IDeviceShapeWrapper WrapShape(IDeviceBase device, IShapeWrapped shapeWrapped)
        {
            Type shapeMaker = ShapeMakerOf(device);
            if (shapeMaker == null)
            {
                throw new InvalidOperationException("No shape maker is bound to the device " + device.Name);
            }

            return (IDeviceShapeWrapper)Activator.CreateInstance(shapeMaker, new DeviceBaseWrapper(device), shapeWrapped);
        }

        /// <inheritdoc/>
        public IShapeWrapped AdjustShape(IShapeWrapped shapeWrapped)
        {
            return shapeWrapped;
        }

        /// <inheritdoc/>
        public void ProtectFromDelete(IDeviceBase device)
        {
            var deviceBase = (DeviceBase)device;
            var shape = (NShape)deviceBase.Shape.ShapeObject;
            var protection = shape.Protection;
            protection.Delete = true;
            shape.Protection = protection;

            // Kept in the data too, so the protection comes back when the device is made from its data.
            if (deviceBase.Data != null)
            {
                deviceBase.Data.Attributes |= DeviceAttributes.PreventDeletion;
            }
        }

        /// <summary>
        /// Makes a new shape of the device with the given name.
        /// </summary>
        internal NShape NewShape(string deviceName)
        {
            return NewShape(DeviceBuilder.GetDeviceByName(deviceName));
        }

        private NShape NewShape(IDeviceBase device)
        {
            NShape shape;
            if (typeof(CableShapeMaker).IsAssignableFrom(ShapeMakerOf(device)))
            {
                // A cable is a line of one slot's size, plugged at both ends.
                shape = new NRoutableConnector
                {
                    Points = new[] { new NPointF(47f, 0), new NPointF(0, 0), new NPointF(0, 298f), new NPointF(47f, 298f) }
                };
            }
            else
            {
                // A rack is as large as its slots, a module as one slot, another device as an icon.
                var rack = device as RackBase;
                shape = new NGroup
                {
                    Width = rack != null ? SlotWidth * rack.Slots : device is ModuleBase ? SlotWidth : DefaultIconImageSize.Width,
                    Height = rack != null || device is ModuleBase ? SlotHeight : DefaultIconImageSize.Height
                };
                AddPorts(shape, device);
            }

            // The shape's name is the device's, which finds the device of a shape.
            shape.Name = device.Name;
            shape.Text = device.Name;
            return shape;
        }

        /// <summary>
        /// Gives a rack an inward port on each slot ("Slot_01" on) and a module its outward port
        /// ("Port_01") at the same spot of its first slot: the editor reads the slot number from the
        /// rack port's name when the two are glued.
        /// </summary>
        private static void AddPorts(NShape shape, IDeviceBase device)
        {
            var rack = device as RackBase;
            if (rack != null)
            {
                for (int i = 0; i < rack.Slots; i++)
                {
                    shape.Ports.AddChild(new NPointPort(new NSizeF(SlotWidth * i + SlotWidth / 2, SlotHeight / 3f))
                    {
                        Type = PortType.Inward,
                        Name = string.Format(CultureInfo.InvariantCulture, "Slot_{0:00}", i + 1)
                    });
                }
            }
            else if (device is ModuleBase)
            {
                shape.Ports.AddChild(new NPointPort(new NSizeF(SlotWidth / 2, SlotHeight / 3f)) { Type = PortType.Outward, Name = "Port_01" });
            }
        }

        /// <summary>The size of one slot (a cable's line spans one).</summary>
        private const float SlotWidth = 47f;

        private const float SlotHeight = 298f;

        private Type ShapeMakerOf(IDeviceBase device)
        {
            if (_shapeMakers.Count == 0)
            {
                foreach (var loader in ShapeLoaders())
                {
                    loader.Load(this);
                }
            }

            for (Type type = device.GetType(); type != null; type = type.BaseType)
            {
                Type shapeMaker;
                if (_shapeMakers.TryGetValue(type, out shapeMaker))
                {
                    return shapeMaker;
                }
            }

            return null;
        }

        private static IEnumerable<IShapeLoader> ShapeLoaders()
        {
            var plugIns = ComponentManager.Singleton.PlugInCache;
            return plugIns.GetTypesFast(typeof(IShapeLoader).FullName)
                .Select(plugIns.GetType)
                .Select(type => (IShapeLoader)Activator.CreateInstance(type, true));
        }
    }
}
