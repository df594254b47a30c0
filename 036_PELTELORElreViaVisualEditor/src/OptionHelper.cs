namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// The visual editor's user options, kept in the option storage under the editor's keys. An
    /// option that was never set reads as off (a number as 0).
    /// </summary>
    internal static class OptionHelper
    {
        private const string KEY_PREFIX = "VisualEditor.";

        /// <summary>Whether the editor draws the visualization antialiased.</summary>
        internal static bool AntialiasedDrawing
        {
            get { return GetBool("AntialiasedDrawing"); }
        }

        /// <summary>Whether the grid dots are drawn.</summary>
        internal static bool GridVisible
        {
            get { return GetBool("GridVisible"); }
        }

        /// <summary>The grid's spacing in pixels.</summary>
        internal static int GridSize
        {
            get
            {
                object value = APEnvironment.OptionStorage[KEY_PREFIX + "GridSize"];
                return value is int ? (int)value : 0;
            }
        }

        /// <summary>Whether the device image is stretched over the editor online (best fit).</summary>
        internal static bool BestFit
        {
            get { return GetBool("BestFit"); }
        }

        internal static bool ShowDeviceImageInTemplates
        {
            get { return GetBool("ShowDeviceImageInTemplates"); }
        }

        internal static bool ShowDeviceImageOffline
        {
            get { return GetBool("ShowDeviceImageOffline"); }
        }

        internal static bool ShowDeviceImageOnline
        {
            get { return GetBool("ShowDeviceImageOnline"); }
        }

        private static bool GetBool(string stName)
        {
            object value = APEnvironment.OptionStorage[KEY_PREFIX + stName];
            return value is bool && (bool)value;
        }

        /// <summary>The key of the current user's options kept for the persistence guid (the property view's expanded nodes).</summary>
        internal static PELTELOR.ElreVia.Core.Options.IOptionKey GetOptionKey(System.Guid persistenceGuid)
        {
            return APEnvironment.OptionStorage.GetRootKey(PELTELOR.ElreVia.Core.Options.OptionRoot.CurrentUser).CreateSubKey(persistenceGuid.ToString("B"));
        }

        /// <summary>The tags the tag toolbox shows, as the toolbox wrote them.</summary>
        internal static string TagToolBoxTagConfiguration
        {
            get { return APEnvironment.OptionStorage[KEY_PREFIX + "TagToolBoxTagConfiguration"] as string; }
            set { APEnvironment.OptionStorage[KEY_PREFIX + "TagToolBoxTagConfiguration"] = value; }
        }

        /// <summary>The zoom of the tag toolbox.</summary>
        internal static int TagToolBoxZoomValue
        {
            get
            {
                object value = APEnvironment.OptionStorage[KEY_PREFIX + "TagToolBoxZoomValue"];
                return value is int ? (int)value : 0;
            }
            set { APEnvironment.OptionStorage[KEY_PREFIX + "TagToolBoxZoomValue"] = value; }
        }

        /// <summary>The category the property view shows of the elements' properties (null where none was chosen).</summary>
        internal static string PropertyViewCategoryFilter
        {
            get { return APEnvironment.OptionStorage[KEY_PREFIX + "PropertyViewCategoryFilter"] as string; }
            set { APEnvironment.OptionStorage[KEY_PREFIX + "PropertyViewCategoryFilter"] = value; }
        }

        /// <summary>Whether moved elements snap to the grid.</summary>
        internal static bool GridActive
        {
            get { return GetBool("GridActive"); }
        }

        /// <summary>Whether the keys go to the visualisation online.</summary>
        internal static bool KeyboardUsageActive
        {
            get { return GetBool("KeyboardUsageActive"); }
            set { APEnvironment.OptionStorage[KEY_PREFIX + "KeyboardUsageActive"] = value; }
        }

        /// <summary>Keeps the zoom factor the editor of the object was set to.</summary>
        internal static void SetZoomFactor(System.Guid objectGuid, float fZoomFactor)
        {
            APEnvironment.OptionStorage[KEY_PREFIX + "ZoomFactor." + objectGuid] = fZoomFactor;
        }

        /// <summary>
        /// Keeps how the compound editor of the object shows its top panel: whether it is shown, the splitter's place and
        /// the tab selected.
        /// </summary>
        internal static void StoreSplitContainerExState(System.Guid objectGuid, PELTELOR.ElreVia.Controls.Controls.SplitContainerEx splitContainer, System.Windows.Forms.TabControl tabControl)
        {
            APEnvironment.OptionStorage[KEY_PREFIX + "TopPanelShown." + objectGuid] = !splitContainer.Panel1Minimized;
            APEnvironment.OptionStorage[KEY_PREFIX + "SplitterDistance." + objectGuid] = splitContainer.SplitterDistance;
            APEnvironment.OptionStorage[KEY_PREFIX + "TopPanelTab." + objectGuid] = tabControl.SelectedIndex;
        }

        /// <summary>Shows the compound editor's top panel as it was kept for the object; never kept, the panel stays hidden.</summary>
        internal static void RestoreSplitContainerExState(System.Guid objectGuid, PELTELOR.ElreVia.Controls.Controls.SplitContainerEx splitContainer, System.Windows.Forms.TabControl tabControl)
        {
            if (!GetBool("TopPanelShown." + objectGuid))
            {
                if (!splitContainer.Panel1Minimized)
                    splitContainer.MinimizePanel1();
                return;
            }
            splitContainer.RestorePanels();
            object distance = APEnvironment.OptionStorage[KEY_PREFIX + "SplitterDistance." + objectGuid];
            if (distance is int && (int)distance > 0)
                splitContainer.SplitterDistance = (int)distance;
            object tab = APEnvironment.OptionStorage[KEY_PREFIX + "TopPanelTab." + objectGuid];
            if (tab is int && (int)tab >= 0 && (int)tab < tabControl.TabCount)
                tabControl.SelectedIndex = (int)tab;
        }
    }
}
