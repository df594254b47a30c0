/*
 * Wizard page that hosts a TasksControl inside a group box and forwards loading, language,
 * default-language and state updates to it. The wizard reads IsPageEmpty and IsHiddenPage to
 * decide whether the page takes part. A hidden page adds nothing when programs are collected.
 * LoadObjects copies IsConverter onto the inner control before loading, so IsConverter must be set
 * before LoadObjects is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CodeBase.Customization;
using _3S.ElreVia.ImplementationObject;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Forms.Controls;
using Evsatro.Devices;

namespace Evsatro.Forms.Wizard
{
  public class CommonTaskProgramsControl : UserControl, IWizardPage, IWizardPageRequiresModel, IProgramWizardPage
  {
    private bool _isUsedPage;
    private IContainer components;
    private Label labelChoose;
    private TableLayoutPanel mainLayout;
    private GroupBox groupBoxCommonTask;
    private TasksControl tasksControl;


    public CommonTaskProgramsControl()
    {
      InitializeComponent();
    }

    public static Guid WizardPageId
    {
      get
      {
        return new Guid("{A98C546C-55BA-4123-AB25-D0F2703BC02A}");
      }
    }

    public bool IsHiddenPage
    {
      // IsHiddenPage is stored in _isUsedPage.
      get { return _isUsedPage; }
      set { _isUsedPage = value;  }
    }

    public bool HasError
    {
      // This page never blocks navigation with an error.
      get { return false; }
    }

    public bool IsPageEmpty
    {
      get
      {
        // The page counts as non-empty only when the tasks control has objects and the PLC is not
        // a Nexto device. With no wizard model, a null identification is passed to the helper.
        if (tasksControl.HasObjects)
        {
          return !CoDeSysDeviceHelper.IsNextoPlcDevice(this.WizardModel?.PlcIdentification);
        }
        return true;
      }
    }

    /// <summary>Converter indicator.</summary>
    public bool IsConverter { get; set; } = false;

    /// <summary>Wizard model instance to which the instance of this wizard page is assigned.</summary>
    public IWizardModel WizardModel { get; set; }

    public void LoadObjects(IEnumerable<IWizardObject> wizardObjects, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
    {
      // Copied before loading so that the inner control loads objects with the current converter
      // setting.
      tasksControl.IsConverter = this.IsConverter;
      tasksControl.LoadWizardObjects(wizardObjects, isClusterRedundantEnabled, isCpuRedundancyEnabled);
    }

    public void ReloadLanguages(bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
    {
      tasksControl.ReloadLanguages(isClusterRedundantEnabled, isCpuRedundancyEnabled);
    }
    
    public void AddProgramsToList(Dictionary<IWizardObject, IImplementationObjectFactory> programs)
    {
      // A hidden page leaves the programs dictionary untouched.
      if (IsHiddenPage)
        return;
      
      tasksControl.AddProgramsToList(programs);
    }

    public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
    {
      // profileName is not passed on; only the two redundancy flags reach the inner control.
      tasksControl.UpdateControlsState(isClusterRedundantEnabled, isCpuRedundancyEnabled);
    }

    public void SetDefaultLanguage(Guid languageGuid, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
    {
      tasksControl.SetDefaultLanguage(languageGuid, isClusterRedundantEnabled, isCpuRedundancyEnabled);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CommonTaskProgramsControl));
      labelChoose = new Label();
      mainLayout = new TableLayoutPanel();
      groupBoxCommonTask = new GroupBox();
      tasksControl = new TasksControl();
      mainLayout.SuspendLayout();
      groupBoxCommonTask.SuspendLayout();
      SuspendLayout();
      // 
      // labelChoose
      // 
      resources.ApplyResources(labelChoose, "labelChoose");
      labelChoose.Name = "labelChoose";
      // 
      // mainLayout
      // 
      resources.ApplyResources(mainLayout, "mainLayout");
      mainLayout.Controls.Add(labelChoose, 0, 0);
      mainLayout.Controls.Add(groupBoxCommonTask, 0, 2);
      mainLayout.Name = "mainLayout";
      // 
      // groupBoxCommonTask
      // 
      resources.ApplyResources(groupBoxCommonTask, "groupBoxCommonTask");
      groupBoxCommonTask.Controls.Add(tasksControl);
      groupBoxCommonTask.Name = "groupBoxCommonTask";
      groupBoxCommonTask.TabStop = false;
      // 
      // tasksControl
      // 
      resources.ApplyResources(tasksControl, "tasksControl");
      tasksControl.IsConverter = false;
      tasksControl.Name = "tasksControl";
      // 
      // CommonTaskProgramsControl
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(mainLayout);
      Name = "CommonTaskProgramsControl";
      mainLayout.ResumeLayout(false);
      mainLayout.PerformLayout();
      groupBoxCommonTask.ResumeLayout(false);
      groupBoxCommonTask.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
