/*
 * Base class for CPU-type modules: it fixes a device type id, makes each subclass supply a target
 * id, hands the PLC update check to CpuHelper and turns the object name label sideways on the
 * drawn shape. Constructors without a slot count use two slots, and the shortest one also fills in
 * the single category 43000.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Device;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Modules;

public abstract class CpuModule : ModuleBase, ICpuBase, IProjectUpdateConstraints
{
	public static readonly int DeviceTypeId = 40003;

	public abstract string TargetId { get; }

	protected CpuModule(string name, string description, Guid family)
		: this(new int[1] { 43000 }, name, description, family)
	{
	}

	protected CpuModule(int[] deviceCategories, string name, string description, uint slots, Guid family)
		: base(deviceCategories, name, description, slots, family)
	{
	}

	protected CpuModule(int[] deviceCategories, string name, string description, Guid family)
		: base(deviceCategories, name, description, 2u, family)
	{
	}

	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1612:ElementParameterDocumentationMustMatchElementParameters", Justification = "TODO: Fix and remove this when possible.")]
	public virtual bool CanUpdateToPlc(IDeviceIdentification deviceIdentification)
	{
		return CpuHelper.CanUpdateToPlc(this, deviceIdentification);
	}

	public override NShape CreateNewShape(DeviceBase deviceBase)
	{
		// The base shape must be an NGroup with children named Rect and ObjectName; if any cast
		// gives null, the next access throws.
		NGroup group = base.CreateNewShape(this) as NGroup;
		NRectangleShape rectangle = group.Shapes.GetChildByName("Rect") as NRectangleShape;
		NTextShape objectName = group.Shapes.GetChildByName("ObjectName") as NTextShape;
		// The matrix turns the label a quarter turn and offsets it from the rectangle's far
		// corner; a 100 by 200 rectangle places it at (76, 183.5).
		objectName.Transform = new NMatrix2DF(0f, -1f, 1f, 0f, rectangle.Width - 24f, rectangle.Height - 16.5f);
		return group;
	}
}
