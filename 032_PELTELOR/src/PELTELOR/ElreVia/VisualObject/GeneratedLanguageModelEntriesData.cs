using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The identities of the language model entries a visualization generates: its function block
	/// with its methods, its inputs block, the parameter type of a dialog, its registration block and
	/// list, and the global names it defines. Stored with the visualization, so the entries keep their
	/// guids from one generation (and one save) to the next.
	/// </summary>
	public class GeneratedLanguageModelEntriesData : GenericObject2, IVisualizationLanguageModelGuidInfo2
	{
		private GeneratedLanguageModelEntriesData()
		{
		}

		/// <summary>With bCreateGuids, each entry gets a new guid; the visualization's block gets its object's guid once it has one.</summary>
		public GeneratedLanguageModelEntriesData(bool bCreateGuids)
		{
			if (bCreateGuids)
			{
				VisuFbDescription = new GenericFbDescription();
				VisuInputsPou = new GenericFbDescription { FbGuid = Guid.NewGuid() };
				VisuRegisterDescription = new GenericFbDescription { FbGuid = Guid.NewGuid() };
				VisuRegisterGVL = Guid.NewGuid();
				DialogDutGuid = Guid.NewGuid();
			}
		}

		[DefaultSerialization("VisuFbDescription")]
		[DefaultDuplication(DuplicationMethod.Clone)]
		public GenericFbDescription VisuFbDescription { get; private set; }

		[DefaultSerialization("VisuInputsPou")]
		[DefaultDuplication(DuplicationMethod.Clone)]
		public GenericFbDescription VisuInputsPou { get; private set; }

		[DefaultSerialization("VisuRegisterDescription")]
		[DefaultDuplication(DuplicationMethod.Clone)]
		public GenericFbDescription VisuRegisterDescription { get; private set; }

		[DefaultSerialization("VisuRegisterGVL")]
		public Guid VisuRegisterGVL { get; private set; }

		[DefaultSerialization("DialogDutGuid")]
		public Guid DialogDutGuid { get; private set; }

		/// <summary>The names of the global signatures the visualization defines, which generated names must not take.</summary>
		[DefaultSerialization("GlobalSignatureNames")]
		[DefaultDuplication(DuplicationMethod.Clone)]
		public List<string> GlobalSignatureNames { get; private set; } = new List<string>();

		public Guid VisuInputsFBGuid
		{
			get { return VisuInputsPou.FbGuid; }
		}

		/// <summary>
		/// A new description of the visualization's block for the given language model version: the
		/// block keeps its guid and name, its methods are described again (with new guids) as the
		/// generation of that version adds them.
		/// </summary>
		public void RecreateVisuFbDescription(MajorLanguageModelVersion version, bool bDialog)
		{
			GenericFbDescription old = VisuFbDescription;
			VisuFbDescription = new GenericFbDescription { FbGuid = old != null ? old.FbGuid : Guid.Empty, FbName = old?.FbName };
		}
	
		// The entries a visualization generated before the visualization manager took them over: its settings
		// block, its memory manager's init block and its global variable lists. A visualization still holding
		// them has their language model removed and the entries reset.

		[DefaultSerialization("VisuSettingsPou")]
		[DefaultDuplication(DuplicationMethod.Clone)]
		public GenericFbDescription VisuSettingsPou { get; private set; }

		[DefaultSerialization("MemoryManInitPou")]
		[DefaultDuplication(DuplicationMethod.Clone)]
		public GenericFbDescription MemoryManInitPou { get; private set; }

		[DefaultSerialization("TheVisuGlobalVarList")]
		public Guid TheVisuGlobalVarList { get; private set; }

		[DefaultSerialization("GlobalVarList")]
		public Guid GlobalVarList { get; private set; }

		public void ResetSettingsPou()
		{
			VisuSettingsPou = null;
		}

		public void ResetMemManInitPou()
		{
			MemoryManInitPou = null;
		}

		public void ResetTheVisuGlobalVarList()
		{
			TheVisuGlobalVarList = Guid.Empty;
		}

		public void ResetGlobalVarList()
		{
			GlobalVarList = Guid.Empty;
		}

		/// <summary>New guids for the entries (a copy of a visualization must not share its original's); the
		/// visualization's block keeps the guid of its object.</summary>
		public void Update()
		{
			VisuInputsPou?.UpdateGuids();
			VisuRegisterDescription?.UpdateGuids();
			VisuRegisterGVL = Guid.NewGuid();
			DialogDutGuid = Guid.NewGuid();
		}

		/// <summary>The entries made without guids (an object stored without them) get new ones, as the constructor gives them.</summary>
		public void AssureAllNecessaryGuidsAvailable()
		{
			if (VisuInputsPou == null)
				VisuInputsPou = new GenericFbDescription { FbGuid = Guid.NewGuid() };
			if (VisuRegisterDescription == null)
				VisuRegisterDescription = new GenericFbDescription { FbGuid = Guid.NewGuid() };
			if (VisuRegisterGVL == Guid.Empty)
				VisuRegisterGVL = Guid.NewGuid();
			if (DialogDutGuid == Guid.Empty)
				DialogDutGuid = Guid.NewGuid();
		}
	}
}
