/*
 * Creates or refreshes the SpecialVariablesPrg POU, and for CPU redundancy also
 * SpecialVariablesRedundantPrg, in the project's active application. Each POU gets both a
 * declaration text and an implementation text from ProductInformationInfo templates. Generate
 * skips projects with Modbus TCP or Profibus head CPUs. Each path normalizes line endings,
 * suspends modification prevention for the POU's guid, creates or fetches the POU, writes
 * whichever texts differ, then saves and resumes in a finally block. The two *Base fields are
 * shared scratch state set by each path before the setters read them.
 */
namespace Evsatro.DiagramEditor.Plugin.Specials.SystemPOUs
{
    using System;
    using System.Linq;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.ImplementationObject;
    using _3S.ElreVia.POUObject;
    using _3S.ElreVia.STObject;
    using _3S.ElreVia.VarDeclObject;
    using AP;
    using CodeBase.Extensions;
    using CodeBase.Helper;
    using Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads;
    using Evsatro.DiagramEditor.Plugin.Specials.ProfibusHeads;
    using Evsatro.Devices.ModuleBindings.CPUs;
    using Evsatro.Utilities;

    [TypeGuid("39BB2560-F987-4369-8572-7ACC21D007FE")]
    public class SpecialVariablesPou
    {
        private const string SystemPousFolderName = "SystemPOUs";

        /// <summary>
        /// Supplies the handle for lookups and the active application that new POUs go under.
        /// </summary>
        private IProject _project;

        private bool _isCpuRedundancy;

        private string _specialVariablesPrgInterface = string.Empty;

        private string _specialVariablesPrgInterfaceCpuRedundancy = string.Empty;

        private string _specialVariablesPrgImplementation = string.Empty;

        private string _specialVariablesPrgImplementationCpuRedundancy = string.Empty;

        /// <summary>
        /// Interface text currently being applied. It is overwritten by each generation path and
        /// read by SetVarDeclObject.
        /// </summary>
        private string _specialVariablesPrgInterfaceBase = string.Empty;

        /// <summary>
        /// Implementation text currently being applied. It is overwritten by each generation path
        /// and read by SetImplementationObject.
        /// </summary>
        private string _specialVariablesPrgImplementationBase = string.Empty;

        #region Constructor

        /// <summary>
        /// All four templates are copied here, and generation uses only these copies.
        /// </summary>
        public SpecialVariablesPou(IProject project, bool isCpuRedundancy)
        {
            this._project = project;
            this._isCpuRedundancy = isCpuRedundancy;

            this._specialVariablesPrgInterface = ProductInformationInfo.SpecialVariablesPrgInterface;
            this._specialVariablesPrgInterfaceCpuRedundancy = ProductInformationInfo.SpecialVariablesPrgInterfaceCpuRedundancy;

            this._specialVariablesPrgImplementation = ProductInformationInfo.SpecialVariablesPrgImplementation;
            this._specialVariablesPrgImplementationCpuRedundancy = ProductInformationInfo.SpecialVariablesPrgImplementationCpuRedundancy;
        }

        #endregion

        public void Generate()
        {
            // This POU will not be generated for the NX5110 Head with Modbus TCP or Profibus because
            // these CPU's do neither have any LEDs nor a Toolcard.
            if (!ModbusTcpHeads.Helper.HasModbusTcpHeadCpu(this._project.Handle) && !ProfibusHeads.Helper.HasProfibusHeadCpu(this._project.Handle))
            {
                this.GenerateNonRedundant();

                // The redundant POU follows the non-redundant one, so afterwards both *Base fields
                // hold the redundant texts.
                if (this._isCpuRedundancy)
                {
                    this.GenerateRedundant();
                }
            }
        }

        private void GenerateNonRedundant()
        {
            IPOUObject pou = null;
            var saveChanges = false;

            // CRLF becomes LF in both texts, so later ordinal comparisons and writes use LF
            // endings. Unlike the GVL, nothing is formatted into these templates.
            this._specialVariablesPrgInterfaceBase = this._specialVariablesPrgInterface.Replace("\r\n", "\n");
            this._specialVariablesPrgImplementationBase = this._specialVariablesPrgImplementation.Replace("\r\n", "\n");

            try
            {
                // Prevention for this guid is lifted for the edit, and the finally block restores
                // it even on failure.
                PreventObjectModification.Suspend(IoConnectorCommon.SpecialVariablesPouGuid);

                if (!SystemInstances.ObjectMgr.ExistsObject(this._project.Handle, IoConnectorCommon.SpecialVariablesPouGuid))
                {
                    var projectStructure = PreventObjectModification.ObjectManager.GetProjectStructure(this._project.Handle);
                    var activeApplicationNode = projectStructure.FindNode(this._project.ActiveApplication, true);
                    // Prefers a SystemPOUs folder among the application node's nodes, otherwise
                    // the application itself.
                    var systemPousFolderNode = activeApplicationNode.GetNodes().Where(node => node.IsFolder && node.GetName(false) == SystemPousFolderName).FirstOrDefault();
                    var parentNode = systemPousFolderNode ?? activeApplicationNode;

                    // A new POU is created with both texts already in place, so the setters below
                    // then find no difference.
                    pou = PouHelper.CreatePou(parentNode, IoConnectorCommon.SpecialVariablesPouGuid, "SpecialVariablesPrg", this._specialVariablesPrgInterfaceBase, this._specialVariablesPrgImplementationBase).GetObject(true) as IPOUObject;

                    // Registered only when the POU is created. It matches by type and the name
                    // "SpecialVariablesPrg".
                    PreventObjectModification.Add(typeof(IPOUObject), Protocols.PreventModification.ModificationOption.Anything, this.IsSpecialVariablesPou);
                }
                else
                {
                    pou = PreventObjectModification.ObjectManager.GetObjectToModify(this._project.Handle, IoConnectorCommon.SpecialVariablesPouGuid).Object as IPOUObject;
                }

                // The non-short-circuit | runs both setters. If the interface differs and returns
                // true, || would skip the implementation update, whereas | still applies it.
                saveChanges = this.SetVarDeclObject(pou.Interface) | this.SetImplementationObject(pou.Implementation);
            }
            finally
            {
                if (pou != null)
                {
                    // Saves with the combined flag, or with false when neither text changed.
                    pou.MetaObject.Save(saveChanges);
                }

                PreventObjectModification.Resume(IoConnectorCommon.SpecialVariablesPouGuid);
            }
        }

        private void GenerateRedundant()
        {
            IPOUObject pou = null;
            var saveChanges = false;

            // Swaps in the redundant templates, again only converting CRLF to LF.
            this._specialVariablesPrgInterfaceBase = this._specialVariablesPrgInterfaceCpuRedundancy.Replace("\r\n", "\n");
            this._specialVariablesPrgImplementationBase = this._specialVariablesPrgImplementationCpuRedundancy.Replace("\r\n", "\n");

            try
            {
                PreventObjectModification.Suspend(IoConnectorCommon.SpecialVariablesPouCpuRedundancyGuid);

                if (!SystemInstances.ObjectMgr.ExistsObject(this._project.Handle, IoConnectorCommon.SpecialVariablesPouCpuRedundancyGuid))
                {
                    var projectStructure = PreventObjectModification.ObjectManager.GetProjectStructure(this._project.Handle);
                    var activeApplicationNode = projectStructure.FindNode(this._project.ActiveApplication, true);
                    var systemPousFolderNode = activeApplicationNode.GetNodes().Where(node => node.IsFolder && node.GetName(false) == SystemPousFolderName).FirstOrDefault();
                    var parentNode = systemPousFolderNode ?? activeApplicationNode;

                    pou = PouHelper.CreatePou(parentNode, IoConnectorCommon.SpecialVariablesPouCpuRedundancyGuid, "SpecialVariablesRedundantPrg", this._specialVariablesPrgInterfaceBase, this._specialVariablesPrgImplementationBase).GetObject(true) as IPOUObject;

                    PreventObjectModification.Add(typeof(IPOUObject), Protocols.PreventModification.ModificationOption.Anything, this.IsSpecialVariablesPouCpuRedundancy);
                }
                else
                {
                    pou = PreventObjectModification.ObjectManager.GetObjectToModify(this._project.Handle, IoConnectorCommon.SpecialVariablesPouCpuRedundancyGuid).Object as IPOUObject;
                }

                // Both setters run for the redundant POU as well, for the same reason as in
                // GenerateNonRedundant.
                saveChanges = this.SetVarDeclObject(pou.Interface) | this.SetImplementationObject(pou.Implementation);
            }
            finally
            {
                if (pou != null)
                {
                    pou.MetaObject.Save(saveChanges);
                }

                PreventObjectModification.Resume(IoConnectorCommon.SpecialVariablesPouCpuRedundancyGuid);
            }
        }

        /// <summary>
        /// Writes the interface text only when it differs ordinally, and returns whether it wrote.
        /// </summary>
        private bool SetVarDeclObject(IVarDeclObject varDeclObject)
        {
            var textDocument = ((ITextVarDeclObject)varDeclObject).TextDocument;
            if (string.CompareOrdinal(textDocument.Text, this._specialVariablesPrgInterfaceBase) == 0)
            {
                return false;
            }

            textDocument.Text = this._specialVariablesPrgInterfaceBase;

            return true;
        }

        /// <summary>
        /// Same compare-then-write rule for the structured text implementation. Identical text
        /// returns false and leaves the document untouched.
        /// </summary>
        private bool SetImplementationObject(IImplementationObject implementationObject)
        {
            var textDocument = ((ISTImplementationObject)implementationObject).TextDocument;
            if (string.CompareOrdinal(textDocument.Text, this._specialVariablesPrgImplementationBase) == 0)
            {
                return false;
            }

            textDocument.Text = this._specialVariablesPrgImplementationBase;

            return true;
        }

        /// <summary>
        /// Matches by type and the exact name "SpecialVariablesPrg", not by guid.
        /// </summary>
        private bool IsSpecialVariablesPou(IMetaObjectStub metaObjectStub)
        {
            return typeof(IPOUObject).IsAssignableFrom(metaObjectStub.ObjectType) && (metaObjectStub.Name == "SpecialVariablesPrg");
        }

        /// <summary>
        /// Matches by type and the exact name "SpecialVariablesRedundantPrg".
        /// </summary>
        private bool IsSpecialVariablesPouCpuRedundancy(IMetaObjectStub metaObjectStub)
        {
            return typeof(IPOUObject).IsAssignableFrom(metaObjectStub.ObjectType) && (metaObjectStub.Name == "SpecialVariablesRedundantPrg");
        }
    }
}
