/*
 * Hosts a Nevron library browser that shows one band per device category and fills each band with
 * draggable masters built from the device list. On load, the bands are created first, then filled
 * from the filtered, name-sorted devices, and then the button strip is resized, all between
 * BeginInit and EndInit. Each master carries a MasterHelper tag with its device id, band category,
 * and original icon and description. The block and reset methods use that tag to disable devices
 * and later restore their look. Selecting a master raises CableNodeSelected with either the
 * master's first child or null.
 */
using Nevron.Diagram;
using Nevron.Diagram.WinForm;
using Nevron.Dom;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Controls
{
    public class LibraryBrowser : UserControl
    {
        private IContainer components;
        private NLibraryBrowser nLibraryBrowser1;

        public LibraryBrowser()
        {
            this.InitializeComponent();
        }

        public event NodeEventHandler CableNodeSelected;

        protected virtual Icon DefaultLibraryIcon => null;

        /// <summary>
        /// Starts from the OEM customization list if it has entries, otherwise from
        /// DeviceCategories.All, and adds 4098 when AllowAddSafetyCpu is set. A category is kept
        /// only if some device in DeviceBuilder.DeviceList carries it and it is not in
        /// exlusiveCategories, whose single element is zero. The result is sorted by display name,
        /// ignoring case. For example, customizations {5, 3} with the option off, where only
        /// devices in 3 exist, give {3}.
        /// </summary>
        public static int[] DetermineCategoriesToUse()
        {
            int[] customCategories = ProductLibraryOEMCustomization.CategoriesToShow;
            int[] exlusiveCategories = new int[1];
            int[] allCategories = (customCategories.Length == 0 ? DeviceCategories.All : customCategories).Union(ConfigurationOptions.AllowAddSafetyCpu.Value ? new int[] { 4098 } : Enumerable.Empty<int>()).Distinct().ToArray();

            List<int> ourCategories = new List<int>();
            DeviceBase[] ourDevices = DeviceBuilder.DeviceList;
            foreach (DeviceBase ourDevice in ourDevices)
            {
                foreach (int useableCategory in allCategories)
                {
                    if (Array.IndexOf(exlusiveCategories, useableCategory) == -1 &&
                        DeviceCategories.HasCategory(ourDevice.Categories, useableCategory) &&
                        !ourCategories.Contains(useableCategory))
                    {
                        ourCategories.Add(useableCategory);
                    }
                }
            }

            ourCategories.Sort(delegate (int obj1, int obj2) { return string.Compare(DeviceCategories.ToString(obj1), DeviceCategories.ToString(obj2), StringComparison.OrdinalIgnoreCase); });
            return ourCategories.ToArray();
        }

        /// <summary>
        /// Enables or disables each band whose Tag category is in categories, and leaves other
        /// bands alone. Blocking only disables the band. Unblocking also clears the protection on
        /// every master in it, which undoes any per-device block set by BlockLibraryDevices.
        /// </summary>
        public void BlockLibraryBands(int[] categories, bool block)
        {
            // Layout is suspended around the loop, and the browser and its children are
            // invalidated afterward, so all the changes repaint together.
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
                            master.Protection = new NAbilities(0);
                        }
                    }
                }
            }

            nLibraryBrowser1.ResumeLayout();
            nLibraryBrowser1.Invalidate(true);
        }

        /// <summary>
        /// Matches masters in all bands whose tag id equals an entry of deviceIdList, using an
        /// ordinal, case-sensitive comparison. Blocking sets protection mask 1, swaps in the shared
        /// blank icon and sets the disabled prompt. Unblocking restores the icon and prompt saved
        /// in the MasterHelper when the master was created.
        /// </summary>
        public void BlockLibraryDevices(string[] deviceIdList, bool block)
        {
            nLibraryBrowser1.SuspendLayout();
            foreach (NLibraryGroup group in nLibraryBrowser1.Bands)
            {
                foreach (NMaster master in group.Document)
                {
                    MasterHelper tag = master.Tag as MasterHelper;
                    if (Array.Exists(deviceIdList, delegate (string id) { return id.Equals(tag.Id, StringComparison.Ordinal); }))
                    {
                        if (block)
                        {
                            master.Protection = new NAbilities((AbilitiesMask)1);
                            master.IconImage = emptyIconBitmap;
                            master.Prompt = Strings.LibraryBrowser_Disabled;
                        }
                        else
                        {
                            master.Protection = new NAbilities(0);
                            master.IconImage = tag.Icon;
                            master.Prompt = tag.Description;
                        }
                    }
                }
            }

            nLibraryBrowser1.ResumeLayout();
            nLibraryBrowser1.Invalidate(true);
        }

        /// <summary>
        /// Makes every band visible and returns every master to unprotected, with the original icon
        /// and prompt taken from its tag. Band Enabled flags set by BlockLibraryBands are not
        /// changed here.
        /// </summary>
        public void ResetAllBands()
        {
            nLibraryBrowser1.SuspendLayout();

            foreach (NLibraryGroup group in nLibraryBrowser1.Bands)
            {
                group.IsVisible = true;
                foreach (NMaster master in group.Document)
                {
                    MasterHelper tag = master.Tag as MasterHelper;
                    master.Protection = new NAbilities(0);
                    master.IconImage = tag.Icon;
                    master.Prompt = tag.Description;
                }
            }

            nLibraryBrowser1.ResumeLayout();
            nLibraryBrowser1.Invalidate(true);
        }

        public void DeselectCurrentItem()
        {
            foreach (NLibraryGroup group in nLibraryBrowser1.Bands)
            {
                group.View.Selection.DeselectAll();
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the syntax correct of the name.")]
        public void LibraryBrowser_Load(object sender, EventArgs e)
        {
            // PopulateDevicesInBands walks Bands and reads each band's Tag, so the bands must
            // exist first. AdjustButtonsHeight counts the bands, so it runs after both.
            nLibraryBrowser1.BeginInit();
            this.CreateBands();
            this.PopulateDevicesInBands();
            this.AdjustButtonsHeight();
            nLibraryBrowser1.EndInit();
        }

        protected void FixActiveCaptionIconBug()
        {
            // This is a bug fix that helps to work around a wierd issue where when the CommandBrowser
            // starts up, under certain conditions, it does not display icons in its open bar (like PID Panel/FS Library Panel).
            // Toggling the caption image forces the band to redraw it from scratch.
            if (LibraryBrowser._firstTimer && nLibraryBrowser1.ActiveBand != null)
            {
                nLibraryBrowser1.ActiveBand.ShowCaptionImage = false;
                nLibraryBrowser1.ActiveBand.ShowCaptionImage = true;
                LibraryBrowser._firstTimer = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void AdjustButtonsHeight()
        {
            // Since our buttons are twice as tall as they should be due to NLibraryGroupButton, we resize down.
            // Recalculate each time because the number of bands may change based on configuration settings.
            int numBands = nLibraryBrowser1.Bands.Length;
            int buttonHeight = nLibraryBrowser1.ButtonSize.Height;
            // For example, 4 bands with a button height of 24 pixels give a preferred height of
            // 96.
            nLibraryBrowser1.ButtonsPreferredHeight = numBands * buttonHeight;
        }

        private void CreateBands()
        {
            NLibraryGroup defaultBand = null;
            // Each category becomes one band titled with its display name. The category number
            // goes into Tag, which later code casts back with (int)group.Tag to match devices,
            // apply blocks and handle selection.
            foreach (int category in DetermineCategoriesToUse())
            {
                NLibraryGroup group = nLibraryBrowser1.NewEmptyLibraryGroup(DeviceCategories.ToString(category));
                group.Tag = category;

                // DefaultLibraryIcon returns null in this class, so bands get no image unless a
                // derived class overrides it.
                Icon icon = this.DefaultLibraryIcon;
                if (icon != null)
                {
                    group.Image = icon.ToBitmap();
                    group.SmallImage = group.Image;
                }

                group.View.NodeSelected += this.OnNodeSelected;

                // Multi device drag and drop specific settings.
                NAbilities abilities = group.Document.Protection;
                abilities.InsertElements = true;
                abilities.All = true;
                group.Document.Protection = abilities;
                group.View.Controller.Tools.DisableTools(NDWFR.ToolLibraryDropTarget);

                // Get our default band.
                if (category == 41100)
                {
                    // Only the band for category 41100 becomes active. If that category is not in
                    // the list, ActiveBand keeps whatever the browser already had.
                    defaultBand = group;
                }
            }

            // Set our specific default band.
            if (defaultBand != null)
            {
                nLibraryBrowser1.ActiveBand = defaultBand;
            }
        }

        /// <summary>
        /// Copies DeviceBuilder.DeviceList so that sorting and filtering leave the source list
        /// untouched. Sorts the copy by name, ignoring case, so each band receives its masters in
        /// alphabetical order. Then drops devices that are hidden from the product library or that
        /// lack a usable device description.
        /// </summary>
        private void PopulateDevicesInBands()
        {
            // First build our own device list.
            List<DeviceBase> ourDevices = new List<DeviceBase>(DeviceBuilder.DeviceList);

            // Sort the device list and keep only the devices to show.
            ourDevices.Sort(delegate (DeviceBase obj1, DeviceBase obj2) { return string.Compare(obj1.Name, obj2.Name, StringComparison.OrdinalIgnoreCase); });
            ourDevices.RemoveAll(delegate (DeviceBase match)
            {
                // Remove any devices w/o an *available* device descriptions.
                if (CoDeSysDeviceHelper.GetNewestDeviceDescription(match.DeviceType, match.DeviceId) == null && !DeviceCategories.IsCategoryWithoutDDs(match.Categories))
                {
                    // Reached only when no newest description exists and the device's categories
                    // are not marked as working without descriptions.
                    return true;
                }

                // Remove anything set to ignore Product Library
                if (!match.ShowInProductLibrary)
                {
                    return true;
                }

                return false;
            });

            foreach (NLibraryGroup group in nLibraryBrowser1.Bands)
            {
                foreach (DeviceBase ourDevice in ourDevices)
                {
                    // A device is added to every band whose category it carries, so one device can
                    // appear in several bands. It is left out of all bands when it also carries
                    // category 43000.
                    if (ourDevice.GetIsCategory((int)group.Tag) && !ourDevice.GetIsCategory(43000))
                    {
                        NMaster master = new NMaster(ourDevice.Shape, NGraphicsUnit.Pixel, ourDevice.Name, ourDevice.Description)
                        {
                            IconImage = ourDevice.GetDeviceIconForLibrary()
                        };
                        // The tag keeps the original icon and description so BlockLibraryDevices
                        // and ResetAllBands can restore them after a block. It also keeps the band
                        // category that OnNodeSelected checks.
                        master.Tag = new MasterHelper(ourDevice.DeviceId, master.IconImage, ourDevice.Description, (int)group.Tag);

                        group.Document.AddChild(master);
                        // Sets only the height of the icons-and-details item size, to 70, and
                        // keeps the width. It is reassigned for each master added, with the same
                        // result every time.
                        group.View.ItemLayout.IconsAndDetailsSize = new NSizeF(group.View.ItemLayout.IconsAndDetailsSize.Width, 70f);
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once when nothing is subscribed. The category checked is the band category
        /// stored in the master's tag, not the device's own categories, so the outcome depends on
        /// which band was clicked. In a 49200 band, subscribers receive the master's first child
        /// element; in any other band they receive a null node.
        /// </summary>
        private void OnNodeSelected(NNodeEventArgs args)
        {
            if (this.CableNodeSelected == null)
            {
                return;
            }

            NMaster node = args.Node as NMaster;
            if ((node.Tag as MasterHelper).Category.Equals(49200))
            {
                this.CableNodeSelected(new NNodeEventArgs(((NDiagramElementCollection)node).GetChildAt(0)));
            }
            else
            {
                this.CableNodeSelected(new NNodeEventArgs(null));
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LibraryBrowser));
            this.nLibraryBrowser1 = new NLibraryBrowser();
            ((ISupportInitialize)this.nLibraryBrowser1).BeginInit();
            this.SuspendLayout();

            // nLibraryBrowser1
            this.nLibraryBrowser1.ButtonsPreferredHeight = 128;
            this.nLibraryBrowser1.CaptionItem.Style.TextRenderMode = 0;
            this.nLibraryBrowser1.ContextMenuGroup = null;
            this.nLibraryBrowser1.DisplayOptionsCommand = false;
            resources.ApplyResources(this.nLibraryBrowser1, "nLibraryBrowser1");
            this.nLibraryBrowser1.DrawBorder = false;
            this.nLibraryBrowser1.IsCollapsible = false;
            this.nLibraryBrowser1.Name = "nLibraryBrowser1";
            this.nLibraryBrowser1.Palette.Scheme = 0;
            this.nLibraryBrowser1.SelectedIndex = -1;
            this.nLibraryBrowser1.ViewStyle = 0;

            // LibraryBrowser
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.nLibraryBrowser1);
            this.Name = "LibraryBrowser";
            this.Load += new EventHandler(this.LibraryBrowser_Load);
            ((ISupportInitialize)this.nLibraryBrowser1).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds a fixed snapshot of a master's device id, original icon, description and band
        /// category. Clone returns a new helper that shares the same Bitmap instance.
        /// </summary>
        private class MasterHelper : ICloneable
        {
            private string id;
            private Bitmap icon;
            private string desc;
            private int category;

            public MasterHelper(string id, Bitmap icon, string desc, int cat)
            {
                this.id = id;
                this.icon = icon;
                this.desc = desc;
                this.category = cat;
            }

            public string Id
            {
                get { return this.id; }
            }

            public Bitmap Icon
            {
                get { return this.icon; }
            }

            public string Description
            {
                get { return this.desc; }
            }

            public int Category
            {
                get { return this.category; }
            }

            object ICloneable.Clone()
            {
                return (new MasterHelper(this.id, this.icon, this.desc, this.category));
            }
        }

        /// <summary>
        /// One blank 10 by 10 bitmap is shared by every blocked master in every browser instance.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly System.Drawing.Bitmap emptyIconBitmap = new System.Drawing.Bitmap(10, 10);

        /// <summary>
        /// Static, so FixActiveCaptionIconBug toggles the caption only once per process, on the
        /// first control that calls it while a band is active, not once per instance.
        /// </summary>
        private static bool _firstTimer = true;
    }
}
