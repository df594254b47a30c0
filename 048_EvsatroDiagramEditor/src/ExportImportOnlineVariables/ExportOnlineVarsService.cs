using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.POUObject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Evsatro.Devices;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.ExportImportOnlineVariables
{
    /// <summary>
    /// Reads the online values of the variables of the active application's POUs and global variable
    /// lists and writes them, encrypted, to the file the import reads: written values under
    /// "#WrittenValues", forced values under "#ForcedValues".
    /// </summary>
    public class ExportOnlineVarsService
    {
        #region Fields

        /// <summary>
        /// A variable larger than this many bytes is not offered for export.
        /// </summary>
        private const int ByteLimit = 30000;

        private readonly IMetaObjectStub appStub;
        private readonly IOnlineApplication onlineApp;
        private readonly ICompileContext compileContext;
        private bool cancelLoad;

        #endregion


        #region Constructors

        public ExportOnlineVarsService(IMetaObjectStub activeApplication)
        {
            this.appStub = activeApplication;
            this.onlineApp = AP.Deps.OnlineMgr.GetApplication(activeApplication.ObjectGuid);
            this.compileContext = AP.Deps.LanguageModelMgr.GetCompileContext(activeApplication.ObjectGuid);
        }

        #endregion


        #region Properties

        public ExportVarCollection ExportVarCollection { get; private set; } = new ExportVarCollection();

        #endregion


        #region Methods

        /// <summary>
        /// The POUs and global variable lists of the application that hold exportable variables, each
        /// with the number of them.
        /// </summary>
        public Dictionary<string, int> GetNumberOfVarsByObjectNames()
        {
            return this.GetExportableVarsByObject()
                .Where(entry => entry.Value.Any())
                .ToDictionary(entry => entry.Key.Name, entry => entry.Value.Count);
        }

        /// <summary>
        /// The variables whose size exceeds the byte limit, by object name, address and size.
        /// </summary>
        public bool HasExceededByteLimit(out List<(string objectName, string address, int varSize)> exceededVars)
        {
            exceededVars = (from entry in this.GetExportableVarsByObject()
                            from variable in entry.Value
                            let size = variable.OriginalType.Size(null)
                            where size > ByteLimit
                            select (entry.Key.Name, entry.Key.Name + "." + variable.Name, size)).ToList();
            return exceededVars.Any();
        }

        /// <summary>
        /// Static variables of a function block hold one value for all its instances: those reached
        /// through more than one instance of the checked objects, by instance path and address.
        /// </summary>
        public bool HasRepeatedStaticVars(CheckedListBox.CheckedItemCollection checkedObjects, out List<(string objectPath, string address)> repeatedStaticVars)
        {
            var staticVars = from signature in this.GetCheckedSignatures(checkedObjects)
                             from instance in signature.All
                             let blockSignature = this.compileContext.GetSignature(instance.OriginalType.ToString())
                             where blockSignature != null
                             from variable in blockSignature.All
                             where variable.GetFlag(VarFlag.Static)
                             select (objectPath: signature.Name + "." + instance.Name, address: blockSignature.Name + "." + variable.Name);
            repeatedStaticVars = staticVars.GroupBy(entry => entry.address).Where(group => group.Count() > 1).SelectMany(group => group).ToList();
            return repeatedStaticVars.Any();
        }

        /// <summary>
        /// Reads the online value of each exportable variable of the checked objects; each one read is
        /// added to the collection, whose listeners hear of it. The wait form's close cancels.
        /// </summary>
        public void LoadVars(CheckedListBox.CheckedItemCollection checkedObjects, EventHandler<ExportVar> onExportVarAdded)
        {
            this.ClearService();
            this.ExportVarCollection.OnAdd += onExportVarAdded;

            if (!this.onlineApp.IsLoggedIn)
            {
                AP.Deps.Engine.MessageService.Error(Strings.ExportOnlineVarsService_NotLoggedIn);
                return;
            }

            var variables = (from signature in this.GetCheckedSignatures(checkedObjects)
                             from variable in signature.All
                             where IsExportable(variable)
                             select signature.Name + "." + variable.Name).ToList();

            this.cancelLoad = false;
            using (var waitForm = new WaitForm())
            {
                waitForm.FormClosing += (s, e) => this.cancelLoad = true;
                waitForm.Show(AP.Deps.FrameForm.Handle,
                    string.Format(CultureInfo.InvariantCulture, Strings.ExportOnlineVarsHelper_WaitFormMessage, ProductOEMCustomization.Name),
                    Strings.ProjectUpdate_WaitTitle);

                for (int i = 0; i < variables.Count && !this.cancelLoad; i++)
                {
                    if (!this.onlineApp.IsLoggedIn)
                    {
                        AP.Deps.Engine.MessageService.Error(Strings.ExportOnlineVarsService_LostConnectionToDevice);
                        break;
                    }

                    var varRef = AP.Deps.LanguageModelMgr.GetVarReference(this.appStub.ObjectGuid, variables[i]);
                    var onlineVar = ExportImportOnlineVarsService.StartMonitoring(varRef);
                    // Only a variable whose value the device gave is exported.
                    if (onlineVar != null && onlineVar.State == VarRefState.Good)
                    {
                        this.ExportVarCollection.AddVariable(new ExportVar(onlineVar));
                    }

                    waitForm.ProgressBar = 100 * (i + 1) / variables.Count;
                    Application.DoEvents();
                }

                if (this.cancelLoad)
                {
                    AP.Deps.Engine.MessageService.Information(Strings.ExportOnlineVarsService_LoadCanceled);
                }
                else
                {
                    this.cancelLoad = true;
                    waitForm.Close();
                }
            }

            ExportImportOnlineVarsService.SuspendMonitoring();
        }

        /// <summary>
        /// Writes the loaded variables to the file, encrypted: written values first, forced values
        /// after their header.
        /// </summary>
        public void ExportVars(string fileName)
        {
            var text = new StringBuilder();
            text.Append(ExportImportOnlineVarsService.WrittenValuesHeader).Append(Environment.NewLine);
            foreach (var exportVar in this.ExportVarCollection.Where(exportVar => !exportVar.IsForced))
            {
                text.Append(exportVar.Expression).Append(Environment.NewLine);
            }

            text.Append(ExportImportOnlineVarsService.ForcedValuesHeader).Append(Environment.NewLine);
            foreach (var exportVar in this.ExportVarCollection.Where(exportVar => exportVar.IsForced))
            {
                text.Append(exportVar.Expression).Append(Environment.NewLine);
            }

            File.WriteAllBytes(fileName, SdcConfiguration.EncryptAES(Encoding.UTF8.GetBytes(text.ToString())));
        }

        /// <summary>
        /// Releases the watches and forgets the loaded variables.
        /// </summary>
        public void ClearService()
        {
            ExportImportOnlineVarsService.ClearMonitoring();
            this.ExportVarCollection = new ExportVarCollection();
        }

        /// <summary>
        /// An input of a POU is set by its caller and a reference points elsewhere: neither is
        /// exported.
        /// </summary>
        private static bool IsExportable(IVariable variable)
        {
            return !variable.HasFlag(VarFlag.Input) && !(variable.Type is IReferenceType);
        }

        private IEnumerable<ISignature> GetCheckedSignatures(CheckedListBox.CheckedItemCollection checkedObjects)
        {
            return checkedObjects.Cast<KeyValuePair<string, int>>()
                .Select(item => this.compileContext?.GetSignature(item.Key))
                .Where(signature => signature != null);
        }

        /// <summary>
        /// The application's POUs and global variable lists that the last build compiled, with their
        /// exportable variables.
        /// </summary>
        private Dictionary<IMetaObjectStub, List<IVariable>> GetExportableVarsByObject()
        {
            var result = new Dictionary<IMetaObjectStub, List<IVariable>>();
            if (this.compileContext == null)
            {
                return result;
            }

            foreach (Guid objectGuid in AP.Deps.ObjectMgr.GetAllObjects(this.appStub.ProjectHandle))
            {
                var stub = AP.Deps.ObjectMgr.GetMetaObjectStub(this.appStub.ProjectHandle, objectGuid);
                if (!typeof(IGVLObject).IsAssignableFrom(stub.ObjectType) && !typeof(IPOUObject).IsAssignableFrom(stub.ObjectType))
                {
                    continue;
                }

                var signature = this.compileContext.GetSignature(stub.Name);
                if (signature != null && !result.Keys.Any(key => key.Name == stub.Name))
                {
                    result.Add(stub, signature.All.Where(IsExportable).ToList());
                }
            }

            return result;
        }

        #endregion
    }
}
