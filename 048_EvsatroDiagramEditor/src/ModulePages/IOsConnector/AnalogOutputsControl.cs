/*
 * User control that lays out the analog output type of each channel for the XP325, XP340 and XF3xx
 * output bindings. It uses the same setup as the analog input control. The editor-frame
 * constructor builds a FormParameterLoader over an adapter made from the listed binding types and
 * builds one table row per channel for the binding type the loader resolved. Reload and Save hand
 * off to that loader.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;

    using CodeBaseUI.Loader;

    using Evsatro.Devices.ModuleBindings.CPUs;
    using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF;

    [TypeGuid("3EF81AC9-4D06-4AAD-92B5-473D987174F0")]
    public class AnalogOutputsControl : UserControl
    {
        /// <summary>
        /// An unlisted binding type makes the lookup in the constructor throw. Example: XF3xx
        /// yields 2 rows and XP325 yields 4.
        /// </summary>
        public static readonly Dictionary<Type, int> ChannelsCount = new Dictionary<Type, int>
        {
            [typeof(XP325IoAnalogOutputsBinding)] = 4,
            [typeof(XP340IoAnalogOutputsBinding)] = 4,
            [typeof(XF3xxIoAnalogOutputsBinding)] = 2
        };

        /// <summary>
        /// Taken from the dictionary keys, so the adapter types and the counts stay in step.
        /// </summary>
        public static readonly System.Collections.ObjectModel.ReadOnlyCollection<Type> BindingsTypes = new System.Collections.ObjectModel.ReadOnlyCollection<Type>(ChannelsCount.Keys.ToArray());

        private FormParameterLoader _loader;
        private ErrorProvider errorProvider;
        private IContainer components;
        private TableLayoutPanel mainLayout;
        private GroupBox analogOutputsGroup;
        private TableLayoutPanel analogOutputsLayout;

        /// <summary>
        /// This constructor leaves _loader null, so Reload and Save need the editor-frame
        /// constructor.
        /// </summary>
        public AnalogOutputsControl()
        {
            InitializeComponent();
        }

        public AnalogOutputsControl(IConnectorEditorFrame deviceEditorFrame)
          : this()
        {
            _loader = new FormParameterLoader(AP.Deps.DeviceAdapterFactory.Create(BindingsTypes), deviceEditorFrame.Editor, errorProvider);
            // Each row carries a single OutputTypeAO parameter, with the channel number padded to
            // two digits. No per-row callback is given.
            Helper.BuildTable(ChannelsCount[_loader.DeviceBindingType], _loader, analogOutputsLayout, "OutputTypeAO{0:D2}");
        }

        public void Reload()
        {
            _loader.Reload();
        }

        public void Save(IConnector connector)
        {
            _loader.Save(false, false);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(AnalogOutputsControl));
            this.errorProvider = new ErrorProvider(this.components);
            this.mainLayout = new TableLayoutPanel();
            this.analogOutputsGroup = new GroupBox();
            this.analogOutputsLayout = new TableLayoutPanel();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.mainLayout.SuspendLayout();
            this.analogOutputsGroup.SuspendLayout();
            this.SuspendLayout();
            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // mainLayout
            //
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.analogOutputsGroup, 0, 0);
            this.mainLayout.Name = "mainLayout";
            //
            // analogOutputsGroup
            //
            resources.ApplyResources(this.analogOutputsGroup, "analogOutputsGroup");
            this.analogOutputsGroup.Controls.Add(this.analogOutputsLayout);
            this.analogOutputsGroup.Name = "analogOutputsGroup";
            this.analogOutputsGroup.TabStop = false;
            //
            // analogOutputsLayout
            //
            resources.ApplyResources(this.analogOutputsLayout, "analogOutputsLayout");
            this.analogOutputsLayout.Name = "analogOutputsLayout";
            //
            // AnalogOutputsControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.mainLayout);
            this.Name = "AnalogOutputsControl";
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.analogOutputsGroup.ResumeLayout(false);
            this.analogOutputsGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
