/*
 * Hosts a Nevron library browser that, on load, shows the devices from DeviceBuilder.DeviceList as
 * masters grouped into one band per device category. It reads the target PLC identification of the
 * first diagram editor. It then creates bands for the categories that have devices and pass the
 * target's category filters, and fills each band with the devices that survive the description,
 * family and device filters. The Block and Reset methods later switch bands and single masters
 * between usable and disabled, using the MasterHelper kept in each master's Tag to restore the
 * original icon and description. The active band's category is kept in a static cache so a rebuilt
 * browser reopens on the same band.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Device;
using Nevron.Diagram;
using Nevron.Diagram.WinForm;
using Nevron.Dom;
using Nevron.GraphicsCore;
using Nevron.UI.WinForm.Controls;
using Evsatro.DiagramEditor.Base.Helpers;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Base.Controls
{
    /// <summary>
    /// A UserControl containing a nevron library browser.
    /// </summary>
    public class LibraryBrowser : UserControl
    {
        /// <summary>
        /// Category of the band that was active when BeforeVisibilityUpdate last fired. It is
        /// static, so it is shared across instances, and CreateBands reads it to choose the band to
        /// open; it stays null until SaveCategory first runs.
        /// </summary>
        private static int? _categoryCache;
        private System.ComponentModel.IContainer components;
        private NLibraryBrowser nLibraryBrowser1;

        /// <summary>
        /// Shared blank 10x10 image shown in place of a blocked master's icon.
        /// </summary>
        private static readonly Bitmap _emptyIconBitmap = new Bitmap(10, 10);
        /// <summary>
        /// Device ids removed from the library when the target CPU belongs to the Hadron family;
        /// see PopulateDevicesInBands.
        /// </summary>
        private static readonly IReadOnlyList<string> _hartModulesToFilter = new List<string>
        {
            NX6134.DeviceIdentificationId,
            NX6014.DeviceIdentificationId
        };
        /// <summary>
        /// Static, so the caption-image toggle in FixActiveCaptionIconBug runs at most once per
        /// process rather than once per control.
        /// </summary>
        private static bool _firstTimer = true;

        public LibraryBrowser()
        {
            InitializeComponent();
            // The handler is added to a static event, so Dispose must remove it or the event keeps
            // this control reachable.
            LibraryBrowserWrapper.BeforeVisibilityUpdate += SaveCategory;
        }

        public event NodeEventHandler CableNodeSelected;

        /// <summary>
        /// When a derived class returns an icon, CreateBands uses it as both the large and the
        /// small image of every band; null leaves bands without an image.
        /// </summary>
        protected virtual Icon DefaultLibraryIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the categories that get a band, each carried by at least one device in
        /// DeviceBuilder.DeviceList and sorted by display name ignoring case. For example, with no
        /// OEM categories and AllowAddSafetyCpu on, the candidates are DeviceCategories.All plus
        /// 4098, and 4098 is kept only if some device has that category.
        /// </summary>
        public static int[] DetermineCategoriesToUse()
        {
            int[] customCategories = ProductLibraryOEMCustomization.CategoriesToShow;
            int[] excludedCategories = new int[1];

            IEnumerable<int> baseCategories = customCategories.Length == 0
                ? DeviceCategories.All
                : customCategories;

            IEnumerable<int> extraCategories = ConfigurationOptions.AllowAddSafetyCpu.Value
                ? new int[] { 4098 }
                : Enumerable.Empty<int>();

            int[] candidates = baseCategories.Union(extraCategories).Distinct().ToArray();
            List<int> list = new List<int>();

            foreach (DeviceBase deviceBase in DeviceBuilder.DeviceList)
            {
                foreach (int category in candidates)
                {
                    // Skips excluded categories and ones already added, so each category appears
                    // once no matter how many devices carry it.
                    if (Array.IndexOf(excludedCategories, category) == -1
                        && DeviceCategories.HasCategory(deviceBase.Categories, category)
                        && !list.Contains(category))
                    {
                        list.Add(category);
                    }
                }
            }

            list.Sort((firstCategory, secondCategory) => string.Compare(DeviceCategories.ToString(firstCategory), DeviceCategories.ToString(secondCategory), StringComparison.OrdinalIgnoreCase));
            return list.ToArray();
        }

        public void BlockLibraryBands(bool block, params int[] categories)
        {
            BlockLibraryBands(categories, block);
        }

        /// <summary>
        /// Enables or disables the bands whose category tag is in categories. Unblocking also
        /// clears the protection of every master in those bands, while blocking leaves the masters
        /// as they are and only disables the group.
        /// </summary>
        public void BlockLibraryBands(int[] categories, bool block)
        {
            nLibraryBrowser1.SuspendLayout();
            foreach (NLibraryGroup group in nLibraryBrowser1.Bands)
            {
                if (DeviceCategories.HasCategory(categories, (int)group.Tag))
                {
                    group.Enabled = !block;
                    if (!block)
                    {
                        foreach (NMaster master in group.Document)
                        {
                            master.Protection = new NAbilities(AbilitiesMask.None);
                        }
                    }
                }
            }
            nLibraryBrowser1.ResumeLayout();
            nLibraryBrowser1.Invalidate(true);
        }

        public void BlockLibraryDevices(bool block, params string[] deviceIdList)
        {
            BlockLibraryDevices(deviceIdList, block);
        }

        /// <summary>
        /// Looks in every band for masters whose MasterHelper id matches a listed id by ordinal
        /// comparison. Blocking leaves only the select ability and swaps in the blank icon and the
        /// disabled prompt. Unblocking restores the icon and description held by the helper, which
        /// is why each master needs one in its Tag.
        /// </summary>
        public void BlockLibraryDevices(string[] deviceIdList, bool block)
        {
            nLibraryBrowser1.SuspendLayout();
            foreach (NNavigationPaneBand band in nLibraryBrowser1.Bands)
            {
                foreach (NMaster master in ((NLibraryGroup)(object)band).Document)
                {
                    MasterHelper helper = master.Tag as MasterHelper;
                    if (Array.Exists(deviceIdList, id => id.Equals(helper.Id, StringComparison.Ordinal)))
                    {
                        if (block)
                        {
                            master.Protection = new NAbilities(AbilitiesMask.Select);
                            master.IconImage = _emptyIconBitmap;
                            master.Prompt = Strings.LibraryBrowser_Disabled;
                        }
                        else
                        {
                            master.Protection = new NAbilities(AbilitiesMask.None);
                            master.IconImage = helper.Icon;
                            master.Prompt = helper.Description;
                        }
                    }
                }
            }
            nLibraryBrowser1.ResumeLayout();
            nLibraryBrowser1.Invalidate(true);
        }

        /// <summary>
        /// Detaches each band control from the browser; LibraryBrowser_Load calls this before
        /// building the bands again.
        /// </summary>
        public void RemoveAllBands()
        {
            nLibraryBrowser1.SuspendLayout();
            foreach (NNavigationPaneBand band in nLibraryBrowser1.Bands)
            {
                nLibraryBrowser1.Controls.Remove(band);
            }
            nLibraryBrowser1.ResumeLayout();
            nLibraryBrowser1.Invalidate();
        }

        /// <summary>
        /// Makes every band visible and gives every master back its full abilities, plus the
        /// original icon and description stored in its MasterHelper.
        /// </summary>
        public void ResetAllBands()
        {
            nLibraryBrowser1.SuspendLayout();
            foreach (NNavigationPaneBand band in nLibraryBrowser1.Bands)
            {
                NLibraryGroup group = (NLibraryGroup)(object)band;
                group.IsVisible = true;
                foreach (NMaster master in group.Document)
                {
                    MasterHelper helper = master.Tag as MasterHelper;
                    master.Protection = new NAbilities(AbilitiesMask.None);
                    master.IconImage = helper.Icon;
                    master.Prompt = helper.Description;
                }
            }
            nLibraryBrowser1.ResumeLayout();
            nLibraryBrowser1.Invalidate(true);
        }

        /// <summary>
        /// Clears the selection in every band's view, not only the active one.
        /// </summary>
        public void DeselectCurrentItem()
        {
            foreach (NNavigationPaneBand band in nLibraryBrowser1.Bands)
            {
                ((NLibraryGroup)(object)band).View.Selection.DeselectAll();
            }
        }

        /// <summary>
        /// Rebuilds the browser from scratch. The target identification comes from the project and
        /// object of the first registered diagram editor, and that identification drives both band
        /// and device filtering. The steps run between BeginInit and EndInit. Button height is set
        /// last because it depends on how many bands were created.
        /// </summary>
        public void LibraryBrowser_Load(object sender, EventArgs e)
        {
            DiagramEditorWrapper editor = LibraryBrowserWrapper.DiagramEditors.FirstOrDefault();
            IDeviceIdentification targetIdentification = CodeObject.Finder.GetPlcDeviceIdentificationFrom(CodeObject.Stubber.ToStub(editor.ProjectHandle, editor.ObjectGuid));

            nLibraryBrowser1.BeginInit();
            RemoveAllBands();
            CreateBands(targetIdentification);
            PopulateDevicesInBands(targetIdentification);
            AdjustButtonsHeight();
            nLibraryBrowser1.EndInit();
        }

        /// <summary>
        /// Switching ShowCaptionImage off and on again makes the active band redraw its caption
        /// image; this happens only on the first call that finds an active band.
        /// </summary>
        protected void FixActiveCaptionIconBug()
        {
            if (_firstTimer && nLibraryBrowser1.ActiveBand != null)
            {
                nLibraryBrowser1.ActiveBand.ShowCaptionImage = false;
                nLibraryBrowser1.ActiveBand.ShowCaptionImage = true;
                _firstTimer = false;
            }
        }

        /// <summary>
        /// Sizes the button area to fit one button per band; for example, 6 bands with 24-pixel
        /// buttons give 144 pixels.
        /// </summary>
        private void AdjustButtonsHeight()
        {
            int bandCount = nLibraryBrowser1.Bands.Length;
            int buttonHeight = nLibraryBrowser1.ButtonSize.Height;
            nLibraryBrowser1.ButtonsPreferredHeight = bandCount * buttonHeight;
        }

        private void CreateBands(IDeviceIdentification targetIdentification)
        {
            NLibraryGroup firstGroup = null;
            // Category filters whose IsMatch accepts the target. A category gets a band only if at
            // least one of them accepts it, so when no filter matches the target no bands are
            // created.
            IEnumerable<ILibraryBrowserFilterCategory> cpuBaseMatch = AP.Deps.LibraryBrowserFilterCategories.Where(cpu => cpu.IsMatch(targetIdentification));
            // Band to open: the cached category from the last visibility update, or 41100 when
            // nothing has been cached yet.
            int? activeCategory = _categoryCache.HasValue ? _categoryCache : 41100;
            int[] categoriesToUse = DetermineCategoriesToUse();

            for (int index = 0; index < categoriesToUse.Length; index++)
            {
                int cat = categoriesToUse[index];
                if (!cpuBaseMatch.Any(f => f.Filter(cat)))
                {
                    continue;
                }

                // The category id is stored in the band's Tag, and later code casts Tag back to
                // int to match devices, blocking requests and the active category.
                NLibraryGroup group = nLibraryBrowser1.NewEmptyLibraryGroup(DeviceCategories.ToString(cat));
                group.Tag = cat;

                Icon icon = DefaultLibraryIcon;
                if (icon != null)
                {
                    group.Image = icon.ToBitmap();
                    group.SmallImage = group.Image;
                }

                // Selections in every band are routed to OnNodeSelected.
                group.View.NodeSelected += OnNodeSelected;

                NAbilities protection = group.Document.Protection;
                protection.InsertElements = true;
                protection.All = true;
                group.Document.Protection = protection;

                // Turns off the library drop-target tool in each band's view.
                group.View.Controller.Tools.DisableTools(new string[] { NDWFR.ToolLibraryDropTarget });

                if (cat == activeCategory)
                {
                    firstGroup = group;
                }
            }

            // If the wanted category was filtered out, no band is activated here.
            if (firstGroup != null)
            {
                nLibraryBrowser1.ActiveBand = firstGroup;
            }

            // While a user is logged in, all bands are blocked through the shared InstanciaLib
            // instance.
            if (LoginHelper.IsLogged())
            {
                LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(DeviceCategories.All.ToArray(), true);
            }
        }

        /// <summary>
        /// Adds one master per remaining device to every band whose category the device has, so a
        /// device with several categories appears in several bands. Sorting the list by name first
        /// keeps each band's devices in alphabetical order.
        /// </summary>
        private void PopulateDevicesInBands(IDeviceIdentification targetIdentification)
        {
            List<DeviceBase> list = new List<DeviceBase>(DeviceBuilder.DeviceList);
            list.Sort((firstDevice, secondDevice) => string.Compare(firstDevice.Name, secondDevice.Name, StringComparison.OrdinalIgnoreCase));

            ICpuBase cpu = DeviceBuilder.GetCpuBasesFromTargetId(targetIdentification.Id).FirstOrDefault();
            IEnumerable<ILibraryBrowserFilterDevice> cpuBaseMatch = AP.Deps.LibraryBrowserFilterDevices.Where(filter => filter.IsMatch(targetIdentification));
            bool isHadronDevice = cpu.Family == DeviceCategories.HadronFamilyId;

            list.RemoveAll(deviceBase =>
            {
                // Drops a device when no device description is found for it, unless its categories
                // are ones that need none.
                if (CoDeSysDeviceHelper.GetNewestDeviceDescription(deviceBase.DeviceType, deviceBase.DeviceId) == null
                    && !DeviceCategories.IsCategoryWithoutDDs(deviceBase.Categories))
                {
                    return true;
                }

                ModuleBase module = deviceBase as ModuleBase;
                RackBase rack = deviceBase as RackBase;

                // Hadron modules and racks are shown only for a Hadron CPU, and for a Hadron CPU
                // the modules listed in _hartModulesToFilter are removed.
                if (module != null)
                {
                    bool isHadronModule = module.Family == DeviceCategories.HadronFamilyId;
                    if (!isHadronDevice && isHadronModule)
                    {
                        return true;
                    }
                    if (isHadronDevice && _hartModulesToFilter.Contains(deviceBase.DeviceId))
                    {
                        return true;
                    }
                }

                if (rack != null)
                {
                    bool isHadronRack = rack.Family == DeviceCategories.HadronFamilyId;
                    if (!isHadronDevice && isHadronRack)
                    {
                        return true;
                    }
                }

                // Every device filter that matches the target must accept the device; a single
                // rejection removes it.
                if (cpuBaseMatch.Any(f => !f.Filter((DevicesShapeControllers.DevicesBase.IDeviceBase)deviceBase)))
                {
                    return true;
                }

                // Any device that is still left is kept only if it is flagged for the product
                // library.
                return !deviceBase.ShowInProductLibrary;
            });

            foreach (NNavigationPaneBand band in nLibraryBrowser1.Bands)
            {
                foreach (DeviceBase device in list)
                {
                    // Devices carrying category 43000 are never added to any band.
                    if (device.GetIsCategory((int)band.Tag) && !device.GetIsCategory(43000))
                    {
                        NLibraryGroup library = (object)band as NLibraryGroup;
                        NMaster master = new NMaster((INDiagramElement)Extension.GetShape(device), NGraphicsUnit.Pixel, device.Name, device.Description);
                        master.IconImage = device.GetDeviceIconForLibrary();
                        // The helper stores the band's category rather than the device's full
                        // category set, and OnNodeSelected tests that value.
                        master.Tag = new MasterHelper(device.DeviceId, master.IconImage, device.Description, (int)band.Tag);
                        library.Document.AddChild(master);
                        library.View.ItemLayout.IconsAndDetailsSize = new NSizeF(library.View.ItemLayout.IconsAndDetailsSize.Width, 70f);
                    }
                }
            }
        }

        /// <summary>
        /// Raises CableNodeSelected with the master's first child when the master sits in the band
        /// of category 49200, and with a null node for any other master. Nothing is raised when no
        /// handler is attached.
        /// </summary>
        private void OnNodeSelected(NNodeEventArgs args)
        {
            if (CableNodeSelected == null)
            {
                return;
            }

            NMaster master = args.Node as NMaster;
            if ((master.Tag as MasterHelper).Category.Equals(49200))
            {
                CableNodeSelected(new NNodeEventArgs(master.GetChildAt(0)));
                return;
            }

            CableNodeSelected(new NNodeEventArgs((INNode)null));
        }

        private void SaveCategory(object sender, EventArgs e)
        {
            // Remembers the active band's category before visibility changes; it becomes null when
            // no band is active.
            _categoryCache = (int?)nLibraryBrowser1.ActiveBand?.Tag;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler from the static event before the control is released.
                LibraryBrowserWrapper.BeforeVisibilityUpdate -= SaveCategory;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child browser in icons-and-details view, not collapsible and with no band
        /// selected. It hooks Load to LibraryBrowser_Load so the bands are built when the control
        /// loads.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibraryBrowser));
            this.nLibraryBrowser1 = new NLibraryBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.nLibraryBrowser1)).BeginInit();
            this.SuspendLayout();
            // 
            // nLibraryBrowser1
            // 
            this.nLibraryBrowser1.ButtonsPreferredHeight = 128;
            this.nLibraryBrowser1.CaptionItem.Style.TextRenderMode = Nevron.UI.TextRenderMode.Default;
            this.nLibraryBrowser1.ContextMenuGroup = null;
            this.nLibraryBrowser1.DisplayOptionsCommand = false;
            resources.ApplyResources(this.nLibraryBrowser1, "nLibraryBrowser1");
            this.nLibraryBrowser1.DrawBorder = false;
            this.nLibraryBrowser1.IsCollapsible = false;
            this.nLibraryBrowser1.Name = "nLibraryBrowser1";
            this.nLibraryBrowser1.Palette.Scheme = ColorScheme.Custom;
            this.nLibraryBrowser1.SelectedIndex = -1;
            this.nLibraryBrowser1.ViewStyle = LibraryViewStyle.IconsAndDetails;
            // 
            // LibraryBrowser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.nLibraryBrowser1);
            this.Name = "LibraryBrowser";
            this.Load += new EventHandler(this.LibraryBrowser_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nLibraryBrowser1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Kept in each master's Tag. It holds the device id used to find masters to block, plus
        /// the icon, description and band category used to restore or route them. Clone returns a
        /// new helper that shares the same icon Bitmap.
        /// </summary>
        private class MasterHelper : ICloneable
        {
            private string _id;
            private Bitmap _icon;
            private string _desc;
            private int _category;

            public MasterHelper(string id, Bitmap icon, string desc, int cat)
            {
                _id = id;
                _icon = icon;
                _desc = desc;
                _category = cat;
            }

            public string Id
            {
                get { return _id; }
            }

            public Bitmap Icon
            {
                get { return _icon; }
            }

            public string Description
            {
                get { return _desc; }
            }

            public int Category
            {
                get { return _category; }
            }

            object ICloneable.Clone()
            {
                return new MasterHelper(_id, _icon, _desc, _category);
            }
        }
    }
}
