/*
 * Base for compact PLC CPUs that draw themselves as one image rather than as a slotted rack.
 * CreateNewShape builds on the group from DeviceBase, adds an image rectangle whose bitmap each
 * subclass picks through GetBackgroudBitmap from the OEM customization flag, then adds an
 * invisible line that carries the device-name label and assembles a tooltip. Family is the same
 * for every subclass, profile availability comes from the OEM machine profile list, and update
 * checks are delegated to CpuHelper.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Nevron.Presentation;
using Evsatro.Configuration;
using Evsatro.Devices.DeviceData.CompactPlcs;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;
using Evsatro.Resources;
using ObjectDictionary = Evsatro.Configuration.ObjectDictionary;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1201:ElementsMustAppearInTheCorrectOrder",
        Justification = "TODO: Fix and remove this when possible.")]
    public abstract class BaseCompactCpu : DeviceBase, ICpuBase, IHasDeviceDescription, IHasFamily, IProfileConstraints, IProjectUpdateConstraints
    {
        /// <summary>
        /// Target identifier of the concrete CPU; each subclass returns a constant.
        /// </summary>
        public abstract string TargetId { get; }

        [SuppressMessage(
            "Microsoft.StyleCop.CSharp.NamingRules",
            "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter",
            Justification = "TODO: Fix and remove this when possible.")]
        private const string installationGuide = "Installation_Guide_XPRESS.htm";

        public BaseCompactCpu(int[] deviceCategories, string name, string description) : base(deviceCategories, name, description)
        {
        }
       
        public Guid Family
        {
            get { return Evsatro.Devices.DeviceCategories.NextoExpressFamilyId; }
        }

        /// <summary>
        /// True only when profileName appears in the OEM customization's machine profile list.
        /// </summary>
        public bool IsProfileAvailableForCpu(string profileName)
        {
            return
                   CodeBase.Customization.Oem.Profiles.MachineProfiles.
                   Contains(profileName);
        }

        public bool CanUpdateToPlc(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
        {
            return Evsatro.Devices.ShapeControllers.DevicesBase.CpuHelper.CanUpdateToPlc(this, deviceIdentification);
        }
        
        public override NShape CreateNewShape(DeviceBase deviceBase)
        {
            NGroup group = (NGroup)base.CreateNewShape(this);
            // Loaded on every call; only its OEM flag is used here, to choose the background
            // bitmap.
            var oem = OEMCustomization.LoadFromDefaultPath();

            // Create the rack bitmap
            var bitmap = GetBackgroudBitmap(oem.IsVeltebex);
            // The shape is half the bitmap's pixel size, so a 400x200 image gives a 200x100
            // rectangle, and it is protected against resizing and rotation.
            NRectangleShape mainRectangle = new NRectangleShape(
                0f,
                0f,
                bitmap.Width / 2f,
                bitmap.Height / 2f)
            {
                Protection = new NAbilities(AbilitiesMask.BehaviorProtect | AbilitiesMask.ShapeResize | AbilitiesMask.ShapeRotateX | AbilitiesMask.ShapeRotateY | AbilitiesMask.ShapeRotateZ)
            };

            mainRectangle.Style.FillStyle = new NImageFillStyle(bitmap);

            mainRectangle.Style.StrokeStyle = new NStrokeStyle(System.Drawing.Color.Transparent);

            var nullChild = group.Shapes.AddChild(mainRectangle);
            
            // A zero-length line exists only to carry the name label; its stroke is made
            // transparent below.
            var moduleListShape = new NPolylineShape(new[] { new NPointF(0, 0), new NPointF(0, 0) })
            {
                Protection = new NAbilities(AbilitiesMask.BehaviorProtect | AbilitiesMask.ShapeResize | AbilitiesMask.ShapeRotateX | AbilitiesMask.ShapeRotateY | AbilitiesMask.ShapeRotateZ)
            };

            // Default labels are cleared so the name label added next is the only one.
            moduleListShape.Labels.RemoveAllChildren();

            NLabel moduleNumberLabel = new NLogicalLineLabel(this.Name, moduleListShape.UniqueId, 0f, true, true);

            var moduleNumberLabelStyle = new NTextStyle(
                new Font(new FontFamily("Arial"), 14, FontStyle.Bold | FontStyle.Italic),
                System.Drawing.Color.Black);

            moduleNumberLabelStyle.StringFormatStyle.HorzAlign = HorzAlign.Center;
            moduleNumberLabelStyle.Offset = new NPointL(-10, -10);

            NStyle.SetTextStyle(moduleNumberLabel, moduleNumberLabelStyle);

            moduleListShape.Labels.AddChild(moduleNumberLabel);

            moduleListShape.Style.StrokeStyle = new NStrokeStyle(System.Drawing.Color.Transparent);

            nullChild = group.Shapes.AddChild(moduleListShape);

            group.UpdateModelBounds();

            // Resource strings hold literal backslash-n sequences, which are turned into real line
            // breaks.
            string toolTipText = Strings.ConfigurationBus_ToolTip_New.Replace("\\n", "\n");

            // Vendor and HasHelp are read from the deviceBase parameter, not from this; the
            // right-click hint is appended only for one exact vendor string.
            if (deviceBase.DeviceVendor.Equals("Veltebex S.A."))
            {
                toolTipText += Strings.ConfigurationBus_ToolTip_Right_Click.Replace("\\n", "\n");
            }

            if (deviceBase.HasHelp)
            {
                toolTipText += Strings.ConfigurationBus_ToolTip_F1_Search.Replace("\\n", "\n");
            }

            // The tooltip is attached only when at least one hint was appended; the base text
            // alone never produces a tooltip.
            if (!toolTipText.Equals(Strings.ConfigurationBus_ToolTip_New.Replace("\\n", "\n")))
            {
                AddToolTipToShape(group, toolTipText);
            }

            return group;
        }

        /// <summary>
        /// Subclasses return the bitmap for the OEM look chosen by isVeltebex.
        /// </summary>
        protected abstract System.Drawing.Bitmap GetBackgroudBitmap(bool isVeltebex);

        public override string HelpFile
        {
            get
            {
                return InstallationGuideHelpPath + installationGuide;
            }
        }
    }
}
