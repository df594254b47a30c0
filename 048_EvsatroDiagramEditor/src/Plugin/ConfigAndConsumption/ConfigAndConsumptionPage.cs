/*
 * A page that shows one RackInformationControl per rack for the Configuration and Consumption
 * editor. Any object manager change sets a dirty flag, and the next Application.Idle rebuilds the
 * panel. A rebuild disposes the old controls and adds entries for the racks of Profibus slaves
 * under the editor's Profibus masters. It then adds the editor's rack products sorted by rack
 * number. Dispose removes the idle and object manager handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.PlcLogicObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.OnlineHelp;
using    Evsatro.Devices.DeviceData;
using  Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices;
using Evsatro.Devices.Products;
using CodeBase.Contract.BaseData.Pouourous;
using _3S.ElreVia.Core;
using Evsatro.DiagramEditor.Plugin.ModulePages;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Plugin.ConfigAndConsumption
{
    public class ConfigAndConsumptionPage : UserControl, IHasAssociatedOnlineHelpTopic
    {
        public ConfigAndConsumptionPage(ConfigAndConsumptionEditor editor)
        {
            if (editor == null) { throw new ArgumentNullException("editor"); }

            InitializeComponent();

            // These subscriptions are removed again in Dispose; the static sources would otherwise
            // keep the page alive.
            Application.Idle += new EventHandler(this.OnApplicationIdle);
            SystemInstances.ObjectMgr.ObjectAdded += new ObjectEventHandler(this.OnObjectMgr_ObjectAdded);
            SystemInstances.ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(this.OnObjectMgr_ObjectModified);
            SystemInstances.ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(this.OnObjectMgr_ObjectRemoved);

            _editor = editor;
            // Starting dirty makes the first idle fill the panel without waiting for an object
            // change.
            _needUpdate = true;
        }

        private ConfigAndConsumptionEditor _editor;
        private bool _needUpdate;
        private DiagramEditorWrapper _diagramEditor;

        private System.ComponentModel.IContainer components;
        private Panel mainPanel;

        /// <summary>
        /// Takes the first DiagramEditorWrapper among the frame views and caches it; when none
        /// exists the field stays null and the views are searched again next time.
        /// </summary>
        private DiagramEditorWrapper DiagramEditor
        {
            get
            {
                if (_diagramEditor == null)
                {
                    foreach (IView view in SystemInstances.Engine.Frame.GetViews())
                    {
                        _diagramEditor = view as DiagramEditorWrapper;
                        if (_diagramEditor != null)
                            break;
                    }
                }
                return _diagramEditor;
            }
        }
        
        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            return "Veltebex.ConfigurationAndConsumption.chm::/Configuration And Consumption/Configuration_And_Consumption.htm";
        }
        
        private void OnObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            _needUpdate = true;
        }

        private void OnObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            _needUpdate = true;
        }

        private void OnObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            _needUpdate = true;
        }
                
        /// <summary>
        /// The flag is cleared after any Reload, including one that skipped work because the editor
        /// had no object.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            if (_needUpdate)
            {
                Reload();
                _needUpdate = false;
            }
        }

        private void Reload()
        {
            if (IsDisposed)
                return;

            // Layout stays suspended while controls are removed and added, and ResumeLayout(true)
            // lays out once at the end, also when the guid is empty.
            SuspendLayout();

            List<Rack> racks = new List<Rack>();
            List<RackInformationControl> gridData = new List<RackInformationControl>();

            // With an empty object guid the panel keeps whatever it showed before.
            if (_editor.ObjectGuid != Guid.Empty)
            {
                // The controls are copied out before Clear because removing a control does not
                // dispose it; each old control is then disposed to free its handle.
                ControlCollection cc = mainPanel.Controls;
                Control[] oldControls = new Control[cc.Count];
                cc.CopyTo(oldControls, 0);
                cc.Clear();
                foreach (Control oldControl in oldControls)
                {
                    oldControl.Dispose();
                }

                    // For each Profibus master, every sub-object that resolves to a device and is
                    // not a generic module adds one entry, provided it yields a slave rack
                    // configuration. Masters with no device data add nothing.
                    foreach (IDeviceObject device in _editor.ProfibusMastersProducts)
                    {
                        DeviceDataBase deviceData = Configuration.FindDevice(device.MetaObject);
                        if (deviceData != null)
                        {
                            foreach (Guid g in deviceData.MetaObject.SubObjectGuids)
                            {
                                IDeviceObject subDevice = CoDeSysDeviceHelper.GetDevice(deviceData.MetaObject.ProjectHandle, g);
                                if (subDevice != null)
                                {
                                    if (!Evsatro.Devices.ProfibusHelper.IsProfibusGenericModule(subDevice))
                                    {
                                        Rack profibusRack =
                                            Evsatro.Devices.ProfibusHelper.ProfibusSlaveRackConfiguration(subDevice);
                                        if (profibusRack != null)
                                        {
                                            RackInformationControl rackInfo = new RackInformationControl();
                                            rackInfo.Dock = DockStyle.Top;
                                            rackInfo.SetRack(profibusRack, true, deviceData.DeviceName, subDevice.DeviceIdentification.Id);
                                            gridData.Add(rackInfo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                // With DockStyle.Top, a control added later sits above one added earlier. Adding
                // in reverse puts gridData[0] at the top, and the rack entries added after these
                // appear above them.
                for (int i = gridData.Count - 1; i >= 0; i--)
                {
                    cc.Add(gridData[i]);
                }
                // The rack products are enumerated while the diagram selection is cleared; without
                // a diagram view they are still read.
                this.DiagramEditor?.DeselectAllObjects();
                foreach (Rack product in _editor.RacksProducts)
                {
                    racks.Add(product);
                }
                this.DiagramEditor?.ResetSelection();

                // Sorts by RackNumber in ascending order, so racks 2, 0 and 1 become 0, 1 and 2.
                // They are then added as 2, 1 and 0, which leaves rack 0 at the top.
                racks.Sort(delegate(Rack x, Rack y) { return x.RackNumber.CompareTo(y.RackNumber); });
                for (int i = racks.Count - 1; i >= 0; i--)
                {
                    RackInformationControl rackInfo = new RackInformationControl();
                    rackInfo.Dock = DockStyle.Top;
                    rackInfo.SetRack(racks[i]);
                    cc.Add(rackInfo);
                }
            }
            ResumeLayout(true);
        }

        /// <summary>
        /// The handlers are removed only on an explicit dispose (disposing is true), with new
        /// delegates that compare equal to the ones added in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.Idle -= new EventHandler(this.OnApplicationIdle);
                SystemInstances.ObjectMgr.ObjectAdded -= new ObjectEventHandler(this.OnObjectMgr_ObjectAdded);
                SystemInstances.ObjectMgr.ObjectModified -= new ObjectModifiedEventHandler(this.OnObjectMgr_ObjectModified);
                SystemInstances.ObjectMgr.ObjectRemoved -= new ObjectRemovedEventHandler(this.OnObjectMgr_ObjectRemoved);
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigAndConsumptionPage));
            this.mainPanel = new Panel();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainPanel.Name = "mainPanel";
            // 
            // ConfigAndConsumptionPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "ConfigAndConsumptionPage";
            this.ResumeLayout(false);
        }
    }
}
