using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Evsatro.Resources;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using Evsatro.DiagramEditor.ExportImportOnlineVariables;

namespace Evsatro.DiagramEditor.ExportImportOnlineVariables.Forms
{
#pragma warning disable 1634, 1691
   public partial class ExportOnlineVariableForm : System.Windows.Forms.Form
   {

       public ExportOnlineVariableForm()
           : base()
      {
         //
         // The InitializeComponent() call is required for Windows Forms designer support.
         //
          InitializeComponent();
          this.Disposed += new EventHandler(this.OnAfterDispose);


          IMetaObjectStub activeApplication = CodeObject.Finder.GetActiveApplication();
          exportOnlineVarsService = new ExportOnlineVarsService(activeApplication);

          lblStatusVarsExport.Text = Strings.ExportOnlineVariableForm_lblStatusVarsExportTextFailure;

          //Get vars
          var varsByObjectToExport = exportOnlineVarsService.GetNumberOfVarsByObjectNames();

          //Check if byte limit are exceeded
          if (exportOnlineVarsService.HasExceededByteLimit(out List<(string objectName, string address, int varSize)> exceededVars))
          {
              string message = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVarsHelper_ExceededBytesLimitLoaded, 30000);
              string detailsContent = string.Empty;
              foreach ((string objectPath, string address, int varSize) in exceededVars)
              {
                  varsByObjectToExport.Remove(objectPath);
                  detailsContent += string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVarsForm_VariablesWithByteLimitExceeded, objectPath, address, varSize) + Environment.NewLine;
              }
              ShowMessageWithDetails(message, Strings.ExportOnlineVarsForm_VariablesWithByteLimitExceededHeader, detailsContent);
          }

          totalVarsCount = varsByObjectToExport.Values.Sum();

          foreach (var objectsToExport in varsByObjectToExport)
          { 
              clbObjsExport.Items.Add(objectsToExport); 
          }

          clbObjsExport.ItemCheck += new ItemCheckEventHandler(this.ClbObjsExport_ItemCheck);

          lblObjectsToBeExport.Text = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVariableForm_ListExported, totalVarsCount, selectedVarsCount);
          lVariablesLoaded.Text = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVariableForm_TotalVariablesLoaded, "0");
      }

       private void ShowMessageWithDetails(string message, string detailsHeader, string detailsContent)
       {
           (AP.Deps.Engine.MessageService as IMessageService5).InformationWithDetails(message, (s, e) =>{ ShowImportDetails(detailsHeader, detailsContent); }, EventArgs.Empty);
       }


       private static void ShowImportDetails(string header, string content)
       {
           listOfDetailsForm = new ListOfDetails(header, content);
           listOfDetailsForm.FormClosing += ListOfDetailsForm_OnFormClosing;
           listOfDetailsForm.Show();
       }

       private void ClbObjsExport_ItemCheck(object sender, ItemCheckEventArgs e)
       {
            CheckedListBox checkedListBox = sender as CheckedListBox;

           if (checkedListBox != null && checkedListBox.SelectedItem != null)
           {
               int numberOfVars = ((KeyValuePair<string, int>)checkedListBox.SelectedItem).Value; //Value contain the number of vars in each object

               //Adding or removing the number of vars based of the state checked or not checked
               if (e.NewValue == System.Windows.Forms.CheckState.Checked)
               {
                   selectedVarsCount += numberOfVars;
               }
               else
               {
                   Debug.Assert(e.CurrentValue == System.Windows.Forms.CheckState.Checked);
                   selectedVarsCount -= numberOfVars;
               }
           }

           lblObjectsToBeExport.Text = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVariableForm_ListExported, totalVarsCount, selectedVarsCount);
       }

       private void BntSelectAll_Click(object sender, EventArgs e)
       {
           for (int i = 0; i < clbObjsExport.Items.Count; ++i)
           { 
               clbObjsExport.SetItemChecked(i, true); 
           }
           selectedVarsCount = totalVarsCount;
           lblObjectsToBeExport.Text = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVariableForm_ListExported, totalVarsCount, selectedVarsCount);
       }

       private void BntDeselectAll_Click(object sender, EventArgs e)
       {
           for (int i = 0; i < clbObjsExport.Items.Count; ++i)
           { 
               clbObjsExport.SetItemChecked(i, false); 
           }
           selectedVarsCount = 0;
           lblObjectsToBeExport.Text = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVariableForm_ListExported, totalVarsCount, selectedVarsCount);
       }

       private void BntLoadVars_Click(object sender, EventArgs e)
       {
          lbLoadedVariables.Items.Clear();
          lVariablesLoaded.Text = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVariableForm_TotalVariablesLoaded, "0");

          if (clbObjsExport.CheckedItems.Count == 0)
          {
              string message = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVarsHelper_NoVariablesToExport);
              AP.Deps.Engine.MessageService.Information(message);
              return;
          }

          if (selectedVarsCount > 60000)
          {
              string message = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVarsHelper_LimitLoadedVars, 60000);
              AP.Deps.Engine.MessageService.Error(message);
              return;
          }

          if (exportOnlineVarsService.HasRepeatedStaticVars(clbObjsExport.CheckedItems, out var repeatedStaticVars))
           {
               string detailsContent = string.Empty;
               foreach ((string objectPath, string address) in repeatedStaticVars)
               {
                   detailsContent += string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVarsForm_RepeatedStaticVariables, objectPath, address) + Environment.NewLine;
               }
               ShowMessageWithDetails(Strings.ExportOnlineVarsForm_RepeatedStaticVariablesWarning, Strings.ExportOnlineVarsForm_RepeatedStaticVariablesHeader, detailsContent);
           }

          exportOnlineVarsService.LoadVars(clbObjsExport.CheckedItems, OnExportVarAdded);
      }

       private void BntExport_Click(object sender, EventArgs e)
      {
          if(lbLoadedVariables.Items.Count == 0)
          {
              AP.Deps.Engine.MessageService.Information(Strings.ExportOnlineVariableForm_VariablesNoLoaded);
              return;
          }

          using (SaveFileDialog sfd = new SaveFileDialog())
          {
              sfd.Title = Strings.OnlineVariableLoad_CommandName;
              sfd.InitialDirectory = ExportImportOnlineVarsService.GetProjectPath();
              sfd.Filter = ExportImportOnlineVarsService.Filter;
              sfd.FileName = ExportImportOnlineVarsService.DefaultFileName;
              sfd.DefaultExt = ExportImportOnlineVarsService.Extension;

              if (sfd.ShowDialog() == DialogResult.OK)
              {
                  exportOnlineVarsService.ExportVars(sfd.FileName);
                  AP.Deps.Engine.MessageService.Information(Strings.ExportOnlineVariableForm_ExportDone);
              }
          }
      }

       private void OnExportVarAdded(object sender, ExportVar exportVar)
       {
            lbLoadedVariables.Items.Add(exportVar.Name);
            lblStatusVarsExport.Text = Strings.ExportOnlineVariableForm_lblStatusVarsExportTextSuccess;
            lVariablesLoaded.Text = string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVariableForm_TotalVariablesLoaded, exportOnlineVarsService.ExportVarCollection.Count);
      }

       private void OnAfterDispose(object sender, EventArgs e)
       {
           exportOnlineVarsService.ClearService();
       }

       private static void ListOfDetailsForm_OnFormClosing(object sender, FormClosingEventArgs e)
       {
           listOfDetailsForm = null;
       }

       protected override void Dispose(bool disposing)
       {
           if (disposing && components != null)
           {
               components.Dispose();
           }
           base.Dispose(disposing);
       }

       private static ListOfDetails listOfDetailsForm;
       private ExportOnlineVarsService exportOnlineVarsService;
       private int totalVarsCount;
       private int selectedVarsCount;
    }
}
