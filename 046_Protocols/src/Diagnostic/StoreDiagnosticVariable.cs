/*
 * Keeps the diagnostic GVLs of the active application in step with the variables reported by the
 * registered IDiagnosticVariable sources. Sources are registered through Add. Update then asks
 * every source for the System, Module and Server variables, routes each kind to a GVL name,
 * creates any GVL that is missing and rewrites each GVL's declaration as an aligned VAR_GLOBAL
 * block. Pending updates run from the Windows Forms idle event and the project-saving event,
 * either when NeedUpdate has set a flag or when a listed diagnostic GVL does not exist. The set of
 * GVL names depends on a per-user option or, without it, on the PLC device, and the _isUpdating
 * flag keeps Update from re-entering itself.
 */
namespace Protocols.Diagnostic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using CodeBase;
    using CodeBase.Gvl;
    using CodeBase.Helper;
    using CodeBase.Messages;
    using DeviceBinding;
    using NetExtensions;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Options;
    using _3S.ElreVia.GVLObject;
    using _3S.ElreVia.UserManagement;
    using _3S.ElreVia.VarDeclObject;
    using static Protocols.AP;

    [TypeGuid("{05d1bc0e-eafc-4b2c-9c59-f13f888478a8}")]
    [SystemInterface("Protocols.Diagnostic.IStoreDiagnosticVariable")]

    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1201:ElementsMustAppearInTheCorrectOrder",
        Justification = "TODO: Fix and remove this when possible.")]

    public class StoreDiagnosticVariable : IStoreDiagnosticVariable
    {
        private const string StoreDiagnosticVariableGuidValue = "{05d1bc0e-eafc-4b2c-9c59-f13f888478a8}";
        private const string SeparateDiagnosticVariablesValueName = "IsSeparateDiagnosticVariables";
        /// <summary>
        /// Update gathers only these three kinds; Network, although IsSystemDiagnostic accepts it,
        /// is never collected here.
        /// </summary>
        private static readonly IList<DiagnosticKind> DiagnosticKinds = new[]
        {
            DiagnosticKind.System,
            DiagnosticKind.Module,
            DiagnosticKind.Server,
        };

        /// <summary>
        /// Registered sources. Add keeps each source at most once, and GetVariables concatenates
        /// their answers in registration order.
        /// </summary>
        private List<IDiagnosticVariable> _diagnosticVariableList;

        /// <summary>
        /// Set by NeedUpdate and also raised by ProcessPendingDiagnosticVariables when GVLs are
        /// missing; it is cleared after the pending Update has run.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private bool _isNeedUpdate;

        /// <summary>
        /// True while Update runs, so a nested call returns at once instead of rebuilding the GVLs
        /// again.
        /// </summary>
        private bool _isUpdating;

        /// <summary>
        /// Key of the last set of missing GVLs (project handle, application GUID and names), so
        /// that the same unresolved set does not trigger Update on every idle event.
        /// </summary>
        private string _lastMissingDiagnosticGvls;
        /// <summary>
        /// Matches a qualified name such as Diagnostics.DG_Port1, capturing Diagnostics as GVL and
        /// DG_Port1 as Variable; SetGvlContent keeps only the Variable part. The pattern is not
        /// anchored, so the first such pair anywhere in the name is taken.
        /// </summary>
        private readonly Regex _expectedVariableName = new Regex(@"(?<GVL>[\w]+)\.(?<Variable>[\w]+)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Hooks the idle and project-saving events, so pending work is checked whenever the UI
        /// goes idle and before a save.
        /// </summary>
        public StoreDiagnosticVariable()
        {
            this._diagnosticVariableList = new List<IDiagnosticVariable>();

            Application.Idle += this.OnApplicationIdle;
            Deps.ObjectMgr.ProjectSaving += this.OnProjectSaving;
        }

        public string[] GetDiagnosticVariablesGvlNamesFrom(IMetaObjectStub referenceStub)
        {
            return this.EnumerateDiagnosticVariablesGvlNames(referenceStub).ToArray();
        }

        /// <summary>
        /// Yields names in a fixed order: System_Diagnostics when separation is on,
        /// Module_Diagnostics when needed, and then always Diagnostics.
        /// GetDiagnosticVariableGvlNameFrom depends on these positions.
        /// </summary>
        private IEnumerable<string> EnumerateDiagnosticVariablesGvlNames(IMetaObjectStub referenceStub)
        {
            var device = CodeObject.Finder.GetPlcDeviceFrom(referenceStub);
            var deviceIdentification = CodeObject.Devicer.GetDeviceIdentification(referenceStub);

            // Throws InvalidOperationException through IsSeparateDiagnosticVariablesFrom when the
            // reference has no PLC device identification.
            if (this.IsSeparateDiagnosticVariablesFrom(device))
            {
                yield return "System_Diagnostics";
            }

            bool hasModuleDiagnosticGvl = GetDiagnosticGvlGuidFrom(referenceStub, "Module_Diagnostics") != Guid.Empty;
            // Module_Diagnostics is listed when there is no identification, when the local target
            // settings ask for it, or when such a GVL already exists, so an existing one keeps
            // being recognized.
            if (deviceIdentification == null || Protocols.LocalTargetSettings.ShouldInstallGvlModuleDiagnostics(deviceIdentification) || hasModuleDiagnosticGvl)
            {
                yield return "Module_Diagnostics";
            }

            yield return "Diagnostics";
        }

        public string GetDiagnosticVariableGvlNameFrom(IMetaObjectStub referenceStub, DiagnosticKind diagnosticKind)
        {
            var targetStub = CodeObject.Finder.GetPlcDeviceFrom(referenceStub);
            var isSystemDiagnostic = this.IsSystemDiagnostic(targetStub, diagnosticKind);
            var names = this.GetDiagnosticVariablesGvlNamesFrom(targetStub);
            // System kinds take the first name and all others take the last. Because Diagnostics
            // is always last, Module and non-system Server variables go there. For example, with
            // names [System_Diagnostics, Diagnostics], System maps to System_Diagnostics and
            // Module maps to Diagnostics.
            var name = isSystemDiagnostic ? names.FirstOrDefault() : names.LastOrDefault();

            return name;
        }

        public bool IsSeparateDiagnosticVariablesFrom(IMetaObjectStub referenceStub)
        {
            var deviceIdentification = CodeObject.Finder.GetPlcDeviceIdentificationFrom(referenceStub);

            if (deviceIdentification == null)
            {
                throw new InvalidOperationException("There is no target device available.");
            }

            // A per-user option stored under this class's GUID key overrides the device default
            // whenever it holds a bool.
            var optionKey = Deps.OptionStorage.GetRootKey(OptionRoot.CurrentUser)
                                .OpenSubKey(StoreDiagnosticVariableGuidValue);

            if (optionKey != null && optionKey.HasValue(SeparateDiagnosticVariablesValueName, typeof(bool)))
            {
                var isSeparateDiagnosticVariables = (bool)optionKey[SeparateDiagnosticVariablesValueName];
                return isSeparateDiagnosticVariables;
            }

            // Without the option, separation needs a registered provider that matches the device
            // and also reports old-project separation; when no provider is registered the result
            // is false.
            return Deps.SeparatedDiagnosticVariableOrNull?.IsMatch(deviceIdentification) == true &&
                   Deps.SeparatedDiagnosticVariableOrNull.IsOldProjectsSeparatedDiagnosticVariable();
        }

        public void Add(IDiagnosticVariable diagnosticVariable)
        {
            // Contains uses the sources' equality, so adding the same instance twice registers it
            // only once.
            if (!this._diagnosticVariableList.Contains(diagnosticVariable))
            {
                this._diagnosticVariableList.Add(diagnosticVariable);
            }
        }

        [Obsolete("MULTI-TARGET.")]
        public void NeedUpdate()
        {
            // Only raises the flag; ProcessPendingDiagnosticVariables runs Update on the next idle
            // event or save.
            this._isNeedUpdate = true;
        }

        [Obsolete("MULTI-TARGET.")]
        public void Update()
        {
            if (this._isUpdating)
            {
                return;
            }

            var application = CodeObject.Finder.GetActiveApplication();
            if (application == null)
            {
                return;
            }

            try
            {
                this._isUpdating = true;

                var projectHandle = application.ProjectHandle;
                var objectGuid = application.ObjectGuid;

                // Combines the settings with OR: supported when any of the project's settings is
                // supported. With no settings the result is false and no GVL is touched.
                var isSupported = AP.GetDiagnosticVariableSettingsByProject(projectHandle).Aggregate(
                    false,
                    (a, s) => a || s.IsSupported);

                if (!isSupported)
                {
                    return;
                }

                var variablesByGvlName = new Dictionary<string, List<IVarDeclaration>>();
                var targetStub = CodeObject.Finder.GetPlcDeviceFrom(application);

                // Several kinds can resolve to the same GVL name, so their variables are merged
                // into one list per GVL before any content is written.
                foreach (var diagKind in DiagnosticKinds)
                {
                    var gvlName = this.GetDiagnosticVariableGvlNameFrom(targetStub, diagKind);
                    var variables = this.GetVariables(targetStub, diagKind, gvlName);

                    variablesByGvlName.GetValueOrNew(gvlName).AddRange(variables);
                }

                foreach (var pair in variablesByGvlName)
                {
                    var gvlName = pair.Key;
                    var variables = pair.Value;

                    // Creates the GVL under the application when no GVL of that name exists yet.
                    var gvlGuid = GetOrCreateDiagnosticGvlGuid(application, gvlName);

                    this.SetGvlContent(projectHandle, gvlGuid, GetVariablesOrdered(variables));
                }
            }
            catch (PermissionNotGrantedException)
            {
                // A missing permission to change a GVL is reported as an error message for the
                // application instead of propagating; the finally block still clears the
                // re-entrancy guard.
                var message = new CodeBase.Messages.Message(
                    application.ProjectHandle,
                    application.ObjectGuid,
                    string.Format(
                        CultureInfo.InvariantCulture,
                        CodeBase.Strings.MetaObjectExtension_PermissionNotGrantedException,
                        "GVL"),
                        Severity.Error,
                        true);

                CompilationMessageStore.AddMessage(message);
            }
            finally
            {
                this._isUpdating = false;
            }
        }

        public bool IsGvlDiagnosticVariable(IMetaObjectStub mos)
        {
            // Only GVL objects qualify, and only by exact name match against the names that are
            // valid for that object's device.
            if (typeof(IGVLObject).IsAssignableFrom(mos.ObjectType))
            {
                var diagnosticsVariablesGvlNames = this.GetDiagnosticVariablesGvlNamesFrom(mos);
                var isGvlDiagnosticVariable = diagnosticsVariablesGvlNames.Contains(mos.Name);

                return isGvlDiagnosticVariable;
            }

            return false;
        }

        /// <summary>
        /// setting를 저장합니다.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        public void SetIsSeparateDiagnosticVariablesToProject(bool value)
        {
            var optionKey = Deps.OptionStorage.GetRootKey(OptionRoot.CurrentUser)
                                .CreateSubKey(StoreDiagnosticVariableGuidValue);
            optionKey[SeparateDiagnosticVariablesValueName] = value;
        }

        [Obsolete("MULTI-TARGET.")]
        public bool IsSeparateDiagnosticVariables
        {
            get
            {
                // Resolves the primary project's active application and delegates to
                // IsSeparateDiagnosticVariablesFrom, so it throws in the same way when no PLC
                // device identification is found.
                var project = _3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject;
                return this.IsSeparateDiagnosticVariablesFrom(_3S.ElreVia.Core.SystemInstances.ObjectMgr.GetMetaObjectStub(project.Handle, project.ActiveApplication));
            }
        }

        private bool IsSystemDiagnostic(IMetaObjectStub targetStub, DiagnosticKind diagnosticKind)
        {
            // Decides which end of the GVL name list a kind uses; any kind not listed here throws.
            switch (diagnosticKind)
            {
                case DiagnosticKind.System:
                case DiagnosticKind.Network:
                    return true;

                case DiagnosticKind.Module:
                    return false;

                case DiagnosticKind.Server:
                    return this.IsServerSystemDiagnostic(targetStub);

                default:
                    throw new InvalidOperationException(
                        string.Format("Unexpected diagnostic kind '{0}'", diagnosticKind));
            }
        }

        private bool IsServerSystemDiagnostic(IMetaObjectStub targetStub)
        {
            // True when any server diagnostic provider claims the target as system diagnostic;
            // when there are no providers the result is false.
            return Deps.TryCreateServerDiagnosticProviders().Where(p => p.IsSystemDiagnostic(targetStub)).Any();
        }

        private static Guid GetOrCreateDiagnosticGvlGuid(IMetaObjectStub appStub, string name)
        {
            // A Guid.Empty result from the lookup means that no GVL of that name exists yet.
            var gvlGuid = GetDiagnosticGvlGuidFrom(appStub, name);
            if (gvlGuid != Guid.Empty)
            {
                return gvlGuid;
            }

            var gvl = GvlHelper.CreateGvl(appStub.ProjectHandle, appStub.ObjectGuid, name);
            return gvl.MetaObject.ObjectGuid;
        }

        private static Guid GetDiagnosticGvlGuidFrom(IMetaObjectStub referenceStub, string name)
        {
            var gvlStub = CodeObject.Finder.GetGvlFrom(referenceStub, name);
            if (gvlStub == null)
            {
                return Guid.Empty;
            }

            return gvlStub.ObjectGuid;
        }

        private static IEnumerable<IVarDeclaration> GetVariablesOrdered(IEnumerable<IVarDeclaration> variables)
        {
            // Sorts by address, then name, then type, so the declaration order does not depend on
            // the order of the sources.
            var result = variables.OrderBy(var => var.Address)
                                .ThenBy(var => var.Name)
                                .ThenBy(var => var.Type);

            return result;
        }

        private void SetGvlContent(
            int projectHandle,
            Guid objectGuid,
            IEnumerable<IVarDeclaration> variables)
        {
            // The first pass measures three widths: the widest short name among variables with an
            // address, the widest address, and the widest short name among variables without one.
            var lengthOfName = 0;
            var lengthOfNameWithoutAddress = 0;
            var lenghtOfAddress = 0;

            foreach (var var in variables.ToArray())
            {
                var name = var.Name;
                var nameMatchResult = this._expectedVariableName.Match(name);
                if (nameMatchResult.Success)
                {
                    name = nameMatchResult.Groups["Variable"].ToString();
                }

                if (string.IsNullOrEmpty(var.Address))
                {
                    lengthOfNameWithoutAddress = Math.Max(lengthOfNameWithoutAddress, name.Length);
                }
                else
                {
                    lengthOfName = Math.Max(lengthOfName, name.Length);
                    lenghtOfAddress = Math.Max(lenghtOfAddress, var.Address.Length);
                }
            }

            // Example: a widest addressed name of 10, a widest address of 6 and a widest
            // unaddressed name of 8 give size 20, tabSizeOfName 12 and tabSizeOfNameWithoutAddress
            // 0, so both formats put the colon 21 characters after the tab.
            var size = lengthOfName + " AT ".Length + lenghtOfAddress;
            var tabSizeOfName = Math.Max(0, size - lengthOfNameWithoutAddress);
            var tabSizeOfNameWithoutAddress = Math.Max(0, lengthOfNameWithoutAddress - size);

            // Argument 3 is always an empty string; its field width pads the shorter kind of line
            // so that the colons line up.
            var formatWithAddress = "\t{0,-" + lengthOfName + "} AT {1,-" + lenghtOfAddress + "} {3," + tabSizeOfNameWithoutAddress + "}: {2};\n";
            var formatWithoutAddress = "\t{0,-" + lengthOfNameWithoutAddress + "} {3," + tabSizeOfName + "}: {2};\n";
            var variableDeclaration = new StringBuilder();
            variableDeclaration.AppendLine("VAR_GLOBAL");
            foreach (var var in variables.ToArray())
            {
                var format = string.IsNullOrEmpty(var.Address) ? formatWithoutAddress : formatWithAddress;
                var name = var.Name;
                var nameMatchResult = this._expectedVariableName.Match(name);
                if (nameMatchResult.Success)
                {
                    name = nameMatchResult.Groups["Variable"].ToString();
                }

                // A null comment is replaced by a default text; an empty comment is written as it
                // is.
                var comment = var.Comment ?? $"{name} diagnostics variable";
                variableDeclaration.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "\t//{0}\n",
                    comment);

                variableDeclaration.AppendFormat(
                    CultureInfo.InvariantCulture,
                    format,
                    name,
                    var.Address,
                    var.Type,
                    string.Empty);
            }

            variableDeclaration.AppendLine("END_VAR");

            // Passes callbacks that suspend and resume the modification guard for this GVL's
            // object.
            GvlHelper.UpdateGvlContent(
                projectHandle,
                objectGuid,
                variableDeclaration.ToString(),
                () => Deps.PreventObjectModification.Suspend(objectGuid),
                () => Deps.PreventObjectModification.Resume(objectGuid));
        }

        private void ProcessPendingDiagnosticVariables()
        {
            var appStub = CodeObject.Finder.GetActiveApplication();
            if (appStub != null)
            {
                var projectHandle = appStub.ProjectHandle;

                // A GVL counts as missing when its name is listed for the application but no GVL
                // of that name is found.
                Func<List<string>> getMissingGvlNames = () => GetDiagnosticVariablesGvlNamesFrom(appStub)
                    .Where(diagGvlName => GetDiagnosticGvlGuidFrom(appStub, diagGvlName) == Guid.Empty)
                    .ToList();
                Func<List<string>, string> getMissingState = missingGvlNames =>
                    projectHandle + ":" + appStub.ObjectGuid + ":" + string.Join(",", missingGvlNames);

                // Any listed diagnostic GVL that does not exist forces an update, unless the same GVLs
                // were already missing after the last update.
                var missing = getMissingGvlNames();
                // The |= keeps a flag that NeedUpdate has already set.
                this._isNeedUpdate |= missing.Count > 0 && getMissingState(missing) != this._lastMissingDiagnosticGvls;

                if (this._isNeedUpdate)
                {
                    this.Update();
                    this._isNeedUpdate = false;
                    // Records what is still missing after Update, e.g.
                    // 3:<guid>:Module_Diagnostics, so that if Update could not create it
                    // (unsupported project, no permission) later idle events do not retry.
                    this._lastMissingDiagnosticGvls = getMissingState(getMissingGvlNames());
                }
            }
        }

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            this.ProcessPendingDiagnosticVariables();
        }

        private void OnProjectSaving(object sender, ProjectSavingEventArgs e)
        {
            this.ProcessPendingDiagnosticVariables();
        }

        private IEnumerable<IVarDeclaration> GetVariables(
            IMetaObjectStub targetStub,
            DiagnosticKind diagnosticKind,
            string gvlName)
        {
            // Every source gets the same target, kind and GVL name, and the results are
            // concatenated in registration order.
            return this._diagnosticVariableList
                .SelectMany(list => list.GetVariables(targetStub, diagnosticKind, gvlName));
        }
    }
}
