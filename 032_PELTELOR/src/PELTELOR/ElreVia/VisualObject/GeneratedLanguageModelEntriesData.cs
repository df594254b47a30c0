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
	public class GeneratedLanguageModelEntriesData : GenericObject2, IVisualizationLanguageModelGuidInfo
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
	}
}
