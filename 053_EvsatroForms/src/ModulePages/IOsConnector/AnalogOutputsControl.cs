/*
 * Shows the analog output type of each channel of an I/O connector as a grid built from the bound
 * device's parameters. The frame constructor runs the designer layout and creates a
 * FormParameterLoader for the two listed binding types. It then has Helper.BuildTable add one
 * OutputTypeAO parameter for each of four channels. Reload and Save pass straight through to the
 * loader.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Constants;
using _3S.ElreVia.Core.Ioc;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceObjectIDEIntegration;
using _3S.ElreVia.DeviceObjectView;
using _3S.ElreVia.DeviceObjectView.Options;
using _3S.ElreVia.DiagnosisObjectIDEIntegration.Lists;
using _3S.ElreVia.FunctionHelp;
using _3S.ElreVia.ObjectManagement.Templates;
using _3S.ElreVia.ObjectManagement.Templates.Parameters;
using _3S.ElreVia.Utilities;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Forms.Properties;
using Evsatro.Resources;
using _3SResources = _3S.ElreVia.Resources.Generic.Global.Resources;

namespace Evsatro.Forms.ModulePages.IOsConnector
{
    [TypeGuid("3EF81AC9-4D06-4AAD-92B5-473D987174F0")]
    public class AnalogOutputsControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        private CodeBaseUI.Loader.FormParameterLoader _loader;
        private ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel mainLayout;
        private GroupBox analogOutputsGroup;
        private TableLayoutPanel analogOutputsLayout;

        /// <summary>
        /// Binding types handed to the DeviceAdapter that the loader is built on.
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = new[] {
            typeof (XP325IoAnalogOutputsBinding),
            typeof (XP340IoAnalogOutputsBinding)}.AsReadOnly();

        /// <summary>
        /// Builds only the designer layout. _loader stays null, so Reload and Save need the frame
        /// constructor.
        /// </summary>
        public AnalogOutputsControl()
        {
            InitializeComponent();
        }
        
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        public AnalogOutputsControl(IConnectorEditorFrame deviceEditorFrame)
            : this()
        {
            // Runs after this(), so errorProvider already exists when the loader takes it.
            _loader = new CodeBaseUI.Loader.FormParameterLoader(new CodeBase.DeviceBinding.DeviceAdapter(BindingsTypes.ToArray()), deviceEditorFrame.Editor, errorProvider);

            // Either branch builds four channels with the format OutputTypeAO{0:D2}, so channel 2
            // reads the parameter OutputTypeAO02.
            if(_loader.DeviceBinding is XP340IoAnalogOutputsBinding)
            {
                Helper.BuildTable(
                    numberOfChannels: 4,
                    loader: _loader,
                    tablePanel: analogOutputsLayout,
                    parameterFormats: "OutputTypeAO{0:D2}");
            }
            else
            {
                Helper.BuildTable(
                    numberOfChannels: 4,
                    loader: _loader,
                    tablePanel: analogOutputsLayout,
                    parameterFormats: "OutputTypeAO{0:D2}");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Reload()
        {
            _loader.Reload();
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Save(IConnector connector)
        {
            _loader.Save();
        }

        public String GetOnlineHelpKeyword()
        {
            return null;
        }

        public String GetOnlineHelpUrl()
        {
            // Topic path inside a compiled help file. GetOnlineHelpKeyword supplies no keyword.
            return "Veltebex.IntegratedIO.chm::/Integrated IO/Analogic_Output_Integrated_IO.htm";
        }

        /// <summary>
        /// Nests analogOutputsLayout in analogOutputsGroup inside mainLayout, and BuildTable then
        /// fills analogOutputsLayout. Layout is suspended while children are added and resumed at
        /// the end. EnablePreventFocusChange keeps focus on a control whose validation fails.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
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
