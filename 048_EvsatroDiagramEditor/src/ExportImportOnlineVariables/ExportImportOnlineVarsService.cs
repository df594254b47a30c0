/*
 * Shared helpers for exporting and importing online variable values. A lazily created cache maps
 * each variable reference to one watch: StartMonitoring reuses or creates a watch,
 * SuspendMonitoring pauses all of them, and ClearMonitoring releases them and empties the cache.
 * The first access to the cache hooks logout and project closing, so the cache is cleared at those
 * points. GetSignature walks a watch's monitoring expression back to its root variable's
 * signature, and GetName uses that signature's OrgName to qualify the name. The time-type checks
 * split the time and date classes into 32-bit and 64-bit groups.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using System;
using System.Collections.Generic;
using System.IO;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.ExportImportOnlineVariables
{
    public static partial class ExportImportOnlineVarsService
    {
        #region Constants

        public static readonly string ForcedValuesHeader = "#ForcedValues";
        public const string ForcedValuesName = "ForcedValues";
        public static readonly string WrittenValuesHeader = "#WrittenValues";
        public const string WrittenValuesName = "WrittenValues";

        public static readonly string DefaultFileName = Strings.ExportImportOnlineVarsService_DefaultFileName;
        public static readonly string Extension = Strings.ExportImportOnlineVarsService_FileExtension;
        public static readonly string Filter = Strings.ExportImportOnlineVarsService_FileFilter;
        public static readonly string OldFileNameExportedVariables = Strings.ExportImportOnlineVarsService_OldFileNameExportedVariables;
        #endregion


        #region Fields

        /// <summary>
        /// The factory runs once, on the first read of Value, so the logout and project-closing
        /// handlers are attached only then and only once.
        /// </summary>
        public static readonly Lazy<Dictionary<IVarRef, IOnlineVarRef>> MonitoredVariables = new Lazy<Dictionary<IVarRef, IOnlineVarRef>>(() =>
        {
            AP.Deps.OnlineMgr.AfterApplicationLogout += (s,e) => ClearMonitoring();
            AP.Deps.ObjectMgr.ProjectClosing += (s,e) => ClearMonitoring();
            return new Dictionary<IVarRef, IOnlineVarRef>();
        });

        #endregion


        #region Methods

        public static IOnlineVarRef StartMonitoring(IVarRef varRef)
        {
            // TryGetValue leaves found null on a miss; a cached watch is resumed rather than
            // created again, so repeated calls with an equal key share one watch.
            MonitoredVariables.Value.TryGetValue(varRef, out IOnlineVarRef found);
            if (found != null)
            {
                found.ResumeMonitoring();
                return found;
            }

            IOnlineVarRef ovar;
            try
            {
                // An invalid reference returns null and caches nothing; the importer treats null
                // as "not imported".
                ovar = AP.Deps.OnlineMgr.CreateWatch(varRef);
            }
            catch (InvalidVarRefException)
            {
                return null;
            }

            ovar.ResumeMonitoring();
            MonitoredVariables.Value.Add(varRef, ovar);
            return ovar;
        }

        /// <summary>
        /// Each watch is suspended and released before the dictionary is emptied, so no cached
        /// watch stays active once it is dropped.
        /// </summary>
        public static void ClearMonitoring()
        {
            foreach (var onlineVarRef in MonitoredVariables.Value.Values)
            {
                onlineVarRef.SuspendMonitoring();
                onlineVarRef.Release();
            }

            MonitoredVariables.Value.Clear();
        }

        /// <summary>
        /// Unlike ClearMonitoring, entries stay cached, so a later StartMonitoring resumes the same
        /// watch instead of creating a new one.
        /// </summary>
        public static void SuspendMonitoring()
        {
            foreach (var onlineVarRef in MonitoredVariables.Value.Values)
            {
                onlineVarRef.SuspendMonitoring();
            }
        }

        public static string GetFilePath(string file)
        {
            return Path.Combine(GetProjectPath(), file);
        }

        public static string GetProjectPath()
        {
            // Takes the directory of the primary project's file, so a project file Work\A.project
            // gives Work.
            return Path.GetDirectoryName(AP.Deps.Engine.Projects.PrimaryProject.Path);
        }

        public static bool IsTimeType(IType type)
        {
            return IsTimeType(type.Class);
        }

        public static string GetName(IOnlineVarRef onlineVar)
        {
            var name = onlineVar.Expression.ToString();
            var orgName = GetSignature(onlineVar).OrgName;

            // Qualifies the name unless it already contains OrgName as a leading or inner segment:
            // with OrgName "Motor", "Motor.Speed" and "App.Motor.Speed" stay as they are, while
            // "Speed" becomes "Motor.Speed".
            return name.StartsWith($"{orgName}.", StringComparison.Ordinal) || name.Contains($".{orgName}.")
                ? name
                : $"{orgName}.{name}";
        }

        public static ISignature GetSignature(IOnlineVarRef onlineVar)
        {
            // The watch expression is the root of the access; the reference's application GUID
            // selects the compile context that resolves signature ids.
            var monitoringExpression = (onlineVar as IOnlineVarRef6).GetMonitoringExpression();
            var synVarRef = monitoringExpression.VarRef as IVarRef2;
            var root = synVarRef.WatchExpression;
            var appGuid = synVarRef.ApplicationGuid;
            var compileContext = AP.Deps.LanguageModelMgr.GetCompileContext(appGuid);

            var variableExpression =
                root is ICompoAccessExpression compoAccessExpression
                    ? GetVariableExpressionFromCompoAccess(compoAccessExpression)
                    : root is IIndexAccessExpression indexAccessExpression
                        ? GetVariableExpressionFromIndexAccess(indexAccessExpression)
                        : null;

            // For a component or index access, the signature comes from the variable at the start
            // of the chain; otherwise the reference's own signature id is used.
            return variableExpression == null
                ? compileContext.GetSignatureById(synVarRef.SignatureId)
                : compileContext.GetSignatureById(variableExpression.SignatureId);
        }

        private static IVariableExpression GetVariableExpressionFromCompoAccess(ICompoAccessExpression compoAccessExpression)
        {
            return GetVariableExpressionFrom(compoAccessExpression.Left);
        }

        private static IVariableExpression GetVariableExpressionFromIndexAccess(IIndexAccessExpression indexAccessExpression)
        {
            return GetVariableExpressionFrom(indexAccessExpression.Var);
        }

        /// <summary>
        /// Recurses down Left of component accesses and Var of index accesses, so in an access like
        /// a.b[3].c the walk ends at variable a. Any other expression kind returns null, and
        /// GetSignature then falls back to the reference's signature id.
        /// </summary>
        private static IVariableExpression GetVariableExpressionFrom(IExpression expression)
        {
            if (expression is IVariableExpression variableExpression)
            {
                return variableExpression;
            }

            if (expression is ICompoAccessExpression compoAccessExpression)
            {
                return GetVariableExpressionFromCompoAccess(compoAccessExpression);
            }

            if (expression is IIndexAccessExpression indexAccessExpression)
            {
                return GetVariableExpressionFromIndexAccess(indexAccessExpression);
            }

            return null;
        }

        /// <summary>
        /// The time and date classes, whose values are written and read as plain numbers: TIME, TOD, DATE
        /// and DT in 32 bits, their long forms in 64.
        /// </summary>
        public static bool IsTimeType(TypeClass typeClass)
        {
            return Is32BitTimeType(typeClass) || Is64BitTimeType(typeClass);
        }

        public static bool Is32BitTimeType(TypeClass typeClass)
        {
            return typeClass == TypeClass.T_TIME || typeClass == TypeClass.T_TOD || typeClass == TypeClass.T_DATE || typeClass == TypeClass.T_DT;
        }

        public static bool Is64BitTimeType(TypeClass typeClass)
        {
            return typeClass == TypeClass.T_LTIME || typeClass == TypeClass.T_LTOD || typeClass == TypeClass.T_LDATE || typeClass == TypeClass.T_LDT;
        }

        #endregion
    }
}
