/*
 * Creates or refreshes the Special_Variables GVL, and for CPU redundancy also
 * Special_Variables_Redundant, in the project's active application. The text comes from
 * ProductInformationInfo templates. Generate and UpdateMainTaskInterval do nothing for Modbus TCP
 * or Profibus head CPUs. Every path follows the same order: normalize line endings, suspend
 * modification prevention for the object's guid, create or fetch the GVL, write the text only if
 * it differs, then save and resume in a finally block. _specialVariablesGvlBase is shared scratch
 * state that each path sets just before SetVarDeclContent reads it.
 */
namespace Evsatro.DiagramEditor.Plugin.Specials.SystemGVLs
{
    using System;
    using System.Globalization;
    using System.Linq;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.GVLObject;
    using _3S.ElreVia.TaskConfig;
    using _3S.ElreVia.VarDeclObject;
    using AP;
    using CodeBase;
    using CodeBase.Extensions;
    using CodeBase.Helper;
    using Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads;
    using Evsatro.DiagramEditor.Plugin.Specials.ProfibusHeads;
    using Evsatro.Devices.ModuleBindings.CPUs;
    using Evsatro.Utilities;

    [TypeGuid("B27DDD04-F5A4-465D-A27B-2FEEDB707D04")]
    public class SpecialVariablesGvl
    {
        private const string SystemGvlsFolderName = "SystemGVLs";

        /// <summary>
        /// Supplies the handle for every object lookup and the active application that new GVLs are
        /// placed under.
        /// </summary>
        private IProject _project;

        private bool _isCpuRedundancy;

        /// <summary>
        /// Non-redundant template. It is passed through string.Format with the main task interval
        /// as its only argument.
        /// </summary>
        private string _specialVariablesGvl = string.Empty;

        /// <summary>
        /// Redundant template. It only has its line endings normalized and is never formatted.
        /// </summary>
        private string _specialVariablesGvlCpuRedundancy = string.Empty;

        /// <summary>
        /// The exact text to compare against and write. Each generation path overwrites it, so
        /// after Generate with redundancy it holds the redundant text.
        /// </summary>
        private string _specialVariablesGvlBase = string.Empty;

        #region Constructor

        /// <summary>
        /// The templates are copied into fields here, and all later generation uses these copies.
        /// </summary>
        public SpecialVariablesGvl(IProject project, bool isCpuRedundancy)
        {
            this._project = project;
            this._isCpuRedundancy = isCpuRedundancy;

            this._specialVariablesGvl = ProductInformationInfo.SpecialVariablesGvl;
            this._specialVariablesGvlCpuRedundancy = ProductInformationInfo.SpecialVariablesGvlCpuRedundancy;
        }

        #endregion

        public void Generate()
        {
            // This GVL will not be generated for the NX5110 Head with Modbus TCP or Profibus because
            // these CPU's do neither have any LEDs nor a Toolcard.
            if (!ModbusTcpHeads.Helper.HasModbusTcpHeadCpu(this._project.Handle) && !ProfibusHeads.Helper.HasProfibusHeadCpu(this._project.Handle))
            {
                this.GenerateNonRedundant();

                // The redundant GVL is produced after the non-redundant one, and only when
                // redundancy was requested at construction.
                if (this._isCpuRedundancy)
                {
                    this.GenerateRedundant();
                }
            }
        }

        private void GenerateNonRedundant()
        {
            IGVLObject gvl = null;
            var saveChanges = false;

            // 20000us is the default interval of the "MainTask" - if there is no task with the name, this runtime information will not be available for the emulation
            uint mainTaskInterval = 20000;
            // Only the first task named "MainTask" is considered.
            var mainTask = ObjectManagerExtension.GetFirstObject<ITaskObject>(SystemInstances.ObjectMgr, this._project.Handle, "MainTask");
            if (mainTask != null)
            {
                // The interval text is parsed as an unsigned integer and converted to microseconds
                // when the unit is "ms". For example, "10" with "ms" gives 10000. Any other unit
                // leaves the parsed number unchanged.
                mainTaskInterval = uint.Parse(mainTask.Interval);
                if (mainTask.IntervalUnit == "ms")
                {
                    mainTaskInterval *= 1000;
                }
            }

            // CRLF is turned into LF before formatting, so the text written and the text compared
            // share LF endings regardless of the template's.
            this._specialVariablesGvlBase = this._specialVariablesGvl.Replace("\r\n", "\n");
            // The invariant culture keeps the number free of culture-specific formatting, so 20000
            // is inserted as "20000".
            this._specialVariablesGvlBase = string.Format(CultureInfo.InvariantCulture, this._specialVariablesGvlBase, mainTaskInterval);

            try
            {
                // Lifts modification prevention for this guid so the protected GVL can be created
                // or edited. The finally block resumes it even if an exception occurs.
                PreventObjectModification.Suspend(IoConnectorCommon.SpecialVariablesGvlGuid);

                if (!SystemInstances.ObjectMgr.ExistsObject(this._project.Handle, IoConnectorCommon.SpecialVariablesGvlGuid))
                {
                    var projectStructure = PreventObjectModification.ObjectManager.GetProjectStructure(this._project.Handle);
                    var activeApplicationNode = projectStructure.FindNode(this._project.ActiveApplication, true);
                    // Prefers a folder named SystemGVLs among the application node's nodes.
                    // Without one, the GVL goes directly under the application.
                    var systemGlvsFolderNode = activeApplicationNode.GetNodes().Where(node => node.IsFolder && node.GetName(false) == SystemGvlsFolderName).FirstOrDefault();
                    var parentNode = systemGlvsFolderNode ?? activeApplicationNode;

                    gvl = GvlHelper.CreateGvl(IoConnectorCommon.SpecialVariablesGvlGuid, "Special_Variables", parentNode).GetObject(true) as IGVLObject;
                    // The new GVL gets a prevention property with option Anything, so users cannot
                    // modify it once prevention resumes.
                    gvl.MetaObject.AddProperty(PreventObjectModification.CreateModificationProperty(Protocols.PreventModification.ModificationOption.Anything));

                    // Registers the name-and-type predicate for the prevention rule. This happens
                    // only when the GVL is created, not when an existing one is reused.
                    PreventObjectModification.Add(typeof(IGVLObject), Protocols.PreventModification.ModificationOption.Anything, this.IsSpecialVariablesGvl);
                }
                else
                {
                    gvl = PreventObjectModification.ObjectManager.GetObjectToModify(this._project.Handle, IoConnectorCommon.SpecialVariablesGvlGuid).Object as IGVLObject;
                }

                // Returns true only if the text was replaced. That result decides what the save in
                // the finally block passes.
                saveChanges = this.SetVarDeclContent(gvl.Interface);
            }
            finally
            {
                if (gvl != null)
                {
                    // Save is called even when nothing changed, with false. It is skipped only if
                    // no GVL object was obtained.
                    gvl.MetaObject.Save(saveChanges);
                }

                PreventObjectModification.Resume(IoConnectorCommon.SpecialVariablesGvlGuid);
            }
        }

        private void GenerateRedundant()
        {
            IGVLObject gvl = null;
            var saveChanges = false;

            // No interval is formatted in: the redundant template is used as is apart from line
            // endings.
            this._specialVariablesGvlBase = this._specialVariablesGvlCpuRedundancy.Replace("\r\n", "\n");

            try
            {
                PreventObjectModification.Suspend(IoConnectorCommon.SpecialVariablesGvlCpuRedundancyGuid);

                if (!SystemInstances.ObjectMgr.ExistsObject(this._project.Handle, IoConnectorCommon.SpecialVariablesGvlCpuRedundancyGuid))
                {
                    var projectStructure = PreventObjectModification.ObjectManager.GetProjectStructure(this._project.Handle);
                    var activeApplicationNode = projectStructure.FindNode(this._project.ActiveApplication, true);
                    var systemGlvsFolderNode = activeApplicationNode.GetNodes().Where(node => node.IsFolder && node.GetName(false) == SystemGvlsFolderName).FirstOrDefault();
                    var parentNode = systemGlvsFolderNode ?? activeApplicationNode;

                    gvl = GvlHelper.CreateGvl(IoConnectorCommon.SpecialVariablesGvlCpuRedundancyGuid, "Special_Variables_Redundant", parentNode).GetObject(true) as IGVLObject;
                    gvl.MetaObject.AddProperty(PreventObjectModification.CreateModificationProperty(Protocols.PreventModification.ModificationOption.Anything));

                    PreventObjectModification.Add(typeof(IGVLObject), Protocols.PreventModification.ModificationOption.Anything, this.IsSpecialVariablesGvlCpuRedundancy);
                }
                else
                {
                    gvl = PreventObjectModification.ObjectManager.GetObjectToModify(this._project.Handle, IoConnectorCommon.SpecialVariablesGvlCpuRedundancyGuid).Object as IGVLObject;
                }

                saveChanges = this.SetVarDeclContent(gvl.Interface);
            }
            finally
            {
                if (gvl != null)
                {
                    gvl.MetaObject.Save(saveChanges);
                }

                PreventObjectModification.Resume(IoConnectorCommon.SpecialVariablesGvlCpuRedundancyGuid);
            }
        }

        /// <summary>
        /// Compares ordinally and writes only on a difference. For example, identical text returns
        /// false with no write, and any single differing character causes a full replacement and
        /// returns true.
        /// </summary>
        private bool SetVarDeclContent(IVarDeclObject varDeclObject)
        {
            var textDocument = ((ITextVarDeclObject)varDeclObject).TextDocument;
            if (string.CompareOrdinal(textDocument.Text, this._specialVariablesGvlBase) == 0)
            {
                return false;
            }

            textDocument.Text = this._specialVariablesGvlBase;

            return true;
        }

        /// <summary>
        /// Matches by object type and the exact name "Special_Variables", not by guid.
        /// </summary>
        private bool IsSpecialVariablesGvl(IMetaObjectStub metaObjectStub)
        {
            return typeof(IGVLObject).IsAssignableFrom(metaObjectStub.ObjectType) && (metaObjectStub.Name == "Special_Variables");
        }

        /// <summary>
        /// Matches by type and the exact name "Special_Variables_Redundant".
        /// </summary>
        private bool IsSpecialVariablesGvlCpuRedundancy(IMetaObjectStub metaObjectStub)
        {
            return typeof(IGVLObject).IsAssignableFrom(metaObjectStub.ObjectType) && (metaObjectStub.Name == "Special_Variables_Redundant");
        }

        /// <summary>
        /// Refreshes only the non-redundant GVL, the one whose text contains the interval.
        /// </summary>
        public void UpdateMainTaskInterval()
        {
            // This GVL will not be generated for the NX5110 Head with Modbus TCP or Profibus because
            // these CPU's do neither have any LEDs nor a Toolcard.
            if (!ModbusTcpHeads.Helper.HasModbusTcpHeadCpu(this._project.Handle) && !ProfibusHeads.Helper.HasProfibusHeadCpu(this._project.Handle))
            {
                this.UpdateMainTaskIntervalNonRedundant();
            }
        }

        private void UpdateMainTaskIntervalNonRedundant()
        {
            // Existence is checked by name. If the GVL is missing, nothing is created here; only
            // Generate creates it.
            if (GvlHelper.ExistsGvl(this._project.Handle, "Special_Variables"))
            {
                IGVLObject gvl = null;
                var saveChanges = false;

                // 20000us is the default interval of the "MainTask" - if there is no task with the name, this runtime information will not be available for the emulation
                uint mainTaskInterval = 20000;
                // Same interval derivation as GenerateNonRedundant: 20000 when there is no
                // MainTask, and milliseconds are multiplied by 1000.
                var mainTask = ObjectManagerExtension.GetFirstObject<ITaskObject>(SystemInstances.ObjectMgr, this._project.Handle, "MainTask");
                if (mainTask != null)
                {
                    mainTaskInterval = uint.Parse(mainTask.Interval);
                    if (mainTask.IntervalUnit == "ms")
                    {
                        mainTaskInterval *= 1000;
                    }
                }

                this._specialVariablesGvlBase = this._specialVariablesGvl.Replace("\r\n", "\n");
                this._specialVariablesGvlBase = string.Format(CultureInfo.InvariantCulture, this._specialVariablesGvlBase, mainTaskInterval);

                try
                {
                    PreventObjectModification.Suspend(IoConnectorCommon.SpecialVariablesGvlGuid);

                    // Fetched directly, with no creation branch, because the name check above
                    // found the GVL.
                    gvl = PreventObjectModification.ObjectManager.GetObjectToModify(this._project.Handle, IoConnectorCommon.SpecialVariablesGvlGuid).Object as IGVLObject;

                    saveChanges = this.SetVarDeclContent(gvl.Interface);
                }
                finally
                {
                    if (gvl != null)
                    {
                        gvl.MetaObject.Save(saveChanges);
                    }

                    PreventObjectModification.Resume(IoConnectorCommon.SpecialVariablesGvlGuid);
                }
            }
        }
    }
}
