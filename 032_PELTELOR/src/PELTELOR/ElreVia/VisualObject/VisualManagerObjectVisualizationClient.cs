/*
 * Partial VisualManagerObject code that writes one hidden after-global-init PROGRAM as a "pou"
 * element into a language-model XML stream, with a body made only of conditional-compilation
 * checks picked by compiler and visualization-profile version flags. LanguageModelMixture holds
 * that XML stream and, in helper mode, parses it once and merges its POUs, global variable lists
 * and data types into an existing language model. TimeMeasurement reports step and total times as
 * information messages, and InstantiationHelperTable keeps instantiation objects unique by
 * case-insensitive name and splits them into image pools and text lists. The rest lazily creates
 * and exposes settings objects, passes find/replace to the hotkeys object and creates
 * visualization files.
 */
#region Using directives

using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.UserManagement;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;
using PELTELOR.ElreVia.VisualObject.FontSettings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

#endregion

namespace PELTELOR.ElreVia.VisualObject
{
	#region VisualizationManager

	public partial class VisualManagerObject : GenericObject2, IVisualManagerObject10
	{
		/// <summary>
		/// Static, so shared by every instance: WriteAfterInitPou clears it once it has taken the
		/// default-dialog warnings, so those warnings reach only one generated POU per time the
		/// flag is set.
		/// </summary>
		internal static bool _bAddWarningDefaultDialogs = false;
		private static readonly Guid MyPluginGuid = new Guid("{AFCD5446-4914-4fe7-BB78-9BFFEB70FD17}");

		#region Private calls used methods
		/// <summary>
		/// Writes one "pou" element (id, name, optional online-change slot, "interface" header,
		/// "body" of checks) into the mixture's writer and closes only that element, so the caller
		/// must already have an open parent element. The asserts check arguments only in debug
		/// builds.
		/// </summary>
		private void WriteAfterInitPou(LanguageModelMixture lmmMixture, string stName, Guid gdPou,
			ClientsCollection clients, ILibraryIdentifiers idents)
		{
			Debug.Assert(lmmMixture != null, "lmmMixture != null");
			Debug.Assert(gdPou != Guid.Empty, "gdPou != Guid.Empty");
			Debug.Assert(stName != null, "stName != null");
			Debug.Assert(clients != null, "clients != null");
			Debug.Assert(idents != null, "idents != null");
			XmlWriter xmlWriter = lmmMixture.XmlWriter;
			xmlWriter.WriteStartElement("pou");
			xmlWriter.WriteAttributeString("id", gdPou.ToString());
			xmlWriter.WriteAttributeString("name", stName);

			//Online Change Slot kleiner als in VisualManagerObject.CreateAfterInitPou, damit vor dem Visualisierungs-Tasks
			if (!_features.OnlineChangeWithFullInit)
				xmlWriter.WriteAttributeString("online_change_slot", "61000");	//std-VMs: 61000-95000; old-VMs: -61000

			// Built by OR-ing flags; if neither condition holds it stays 0, no attribute text is
			// made, and placeholder {1} in the header becomes an empty line.
			SignatureFlag vsSignatureFlag = 0;
			if (_features.OnlineChangeWithFullInit)
				vsSignatureFlag |= SignatureFlag.InvisibleToOnlineChangeIfNotExists; //new flags: 0x40000000, values of old flags are hidden but not converted 

			if (CompilerVersions.GE_V35_6)
				vsSignatureFlag |= SignatureFlag.VisuExecute | SignatureFlag.ImplicitVisu; //new flags: 0x100

			string stAttrSignatureFlags = String.Empty;
			if (vsSignatureFlag != 0)
				stAttrSignatureFlags = string.Format("{{attribute '{0}' := '{1}'}}", CompileAttributes.ATTRIBUTE_SIGNATURE_FLAG, (long)vsSignatureFlag);

			// {0} is the PROGRAM name and {1} the signature-flag attribute or an empty string; the
			// PROGRAM declares no variables.
			string headerText = string.Format(
@"
{{attribute 'hide'}}
{{attribute 'call_after_global_init_slot':='500'}}
{1}
{{implicit on}}
PROGRAM {0}
VAR
END_VAR
", stName, stAttrSignatureFlags);

			xmlWriter.WriteElementString("interface", headerText);

			// 300 is only the starting capacity; the builder grows as checks are appended.
			StringBuilder checkCode = new StringBuilder(300);
			// The GE_V35_7 branch and the else branch exclude each other; the GE_V35_8 block
			// further down is appended after whichever of them ran.
			if (CompilerVersions.GE_V35_7)
			{
				if (!_features.OnlineChangeWithFullInit)
				{
					// The profile version chooses between the datasource and the data-server
					// assignment; the IF defined guard means the assignment is compiled only when
					// both variables exist.
					if(VisualizationProfileVersions.GE_V35_10)
						checkCode.AppendLine(string.Format(
@"
{{IF defined(variable:g_Datasources) AND defined(variable:{0}.OptionalDatasources)}}
	{0}.OptionalDatasources := g_Datasources;
{{END_IF}}", idents.Visu_OtherComponents));
					else
						checkCode.AppendLine(string.Format(
@"
{{IF defined(variable:g_DataServer) AND defined(variable:{0}.OptionalDataServer)}}
	{0}.OptionalDataServer := g_DataServer;
{{END_IF}}", idents.Visu_OtherComponents));
				}

				if (_ViewSettings.VisualizationStyle != null)	// Visualsystem in VisuManager vorhanden --> Handling 355-->365
				{
					var pos = new VisualSourcePosition();
					pos.IsVisuManagerGeneralPosition = true;
					pos.VisuManagerGeneralPosition = (UInt16)VisuMgrGeneralPositions.EventtaskConstructorVisuReady;
					checkCode.AppendLine(pos.PositionPragma);
					checkCode.AppendLine(string.Format(
@"{{IF NOT defined(variable:{0})}}
{{error '{1}' show_compile}}
{{END_IF}}", idents.VersionIdentifiers.VisuElemBase_3_4_4_0, Strings.VisualStylesNotSupportedByLibs));
				}

				foreach (WebVisuClientInfo clientInfo in clients.GetWebVisus())
				{
					if (!clientInfo.ClientWebVisu)
						checkCode.AppendLine(VisuStartVisuHelper.GenerateLanguageModelForErrorMessages(clientInfo.StartVisu, Utilities.GetMessageGuidPragma(clientInfo.ClientObjectGuid), idents, _metaObject.ProjectHandle, this.ApplicationGuid));
				}

				if (CompilerVersions.GE_V35_11)	// /11: "StartVisualization"-check for RemoteTargetVisu
				{
					HMIClientInfo hmiClientInfo = clients.GetRemoteTargetVisu();
					string stStartVisu;
					// The assignment inside the condition runs only when hmiClientInfo is not
					// null; a null or empty StartVisu skips the check. AppendFormat adds no line
					// break after END_IF, unlike the AppendLine calls.
					if (hmiClientInfo != null && !string.IsNullOrEmpty(stStartVisu = hmiClientInfo.StartVisu))
					{
						string newPluginBody = String.Format(Strings.StartVisuNotExistingPattern, stStartVisu);
						checkCode.AppendFormat(
@"{{IF NOT defined(pou:{0})}}
{1}{{p {2}}}{{error '{3}' show_compile}}
{{END_IF}}",
							Common.GetVisuTypename(stStartVisu), Utilities.GetMessageGuidPragma(hmiClientInfo.ClientObjectGuid), (int)VisuMessagesPos.VisuManagerStartVisuExists, newPluginBody);
					}
				}


				if(_ViewSettings.TouchHandlingActive)	// Touch-Handling in VisuManager aktiv --> Handling 355-->365
				{
					checkCode.AppendLine(Utilities.GetMessageGuidPragma(_metaObject.ObjectGuid));
					checkCode.AppendLine(string.Format(
@"
{{IF NOT defined(variable:{0})}}
	{{warning '{1}' show_compile}}
{{END_IF}}", idents.TouchHandlingFlag, Strings.TouchHandlingRequires355Device));
				}
				
				// Reads and clears the shared flag; it is cleared even when _stWarningDialogs is
				// null, so those warnings are then dropped.
				if(VisualManagerObject._bAddWarningDefaultDialogs)//current default-dialog-shs was trained on -->  Handling 355-->365
				{
					VisualManagerObject._bAddWarningDefaultDialogs = false;
					if(this._stWarningDialogs != null)
					{
						bool bFirst = true;
						string stText;
						for(int i = 0; i < 6; i++)
						{
							if(this._stWarningDialogs[i] != null)
							{
								if (bFirst && CompilerVersions.GE_V35_8)
								{
									bFirst = false;
									checkCode.AppendLine(Utilities.GetMessageGuidPragma(_metaObject.ObjectGuid));
									VisualSourcePosition pos = new VisualSourcePosition();
									pos.IsInstantiationPosition = true;
									checkCode.AppendLine(pos.PositionPragma);
								}

								stText = string.Format(Strings.Warning_MissingDialog, this._stWarningDialogs[i]);
								checkCode.AppendLine(string.Format("{{warning '{0}' show_compile}}", stText));
							}
						}
					}
				}

				// Appended on every run of this branch, whatever the view settings.
				checkCode.AppendLine(string.Format(
@"
{{IF defined(variable:Visu__VisualManager__GVL__0.g__VisuStyle__Key__VisuProfileVersionDontMatch)}}
	{{warning '{0}' show_compile}}
{{END_IF}}", Strings.Warning_StyleAndVisuProfilMismatch));

				// LMHelp is null when the mixture was built from an existing XmlWriter, so this
				// branch needs a mixture made with a LanguageModelHelper.
				Debug.Assert(lmmMixture.LMHelp != null, "lmmMixture.LMHelp != null");
				checkCode.AppendLine(CompilerVersionVisuProfileBinding.GetCompilerVersionBindingString(idents, lmmMixture.LMHelp, _metaObject.ObjectGuid));

				if (CompilerVersions.GE_V35_10)
					if (Utilities.HMIVisuObjectExists(this))
						checkCode.AppendLine(string.Format("{{warning '{0}' show_compile}}", Strings.HMIVisuObject_Warning));
			}
			else
			{
				// Below GE_V35_7 each check has its own version guard, so checks add up: with
				// GE_V34_2 and GE_V35_4 both true, both profile-version errors are appended.
				if (CompilerVersions.GE_V32_1_1 && !_features.OnlineChangeWithFullInit)	//DataServerCheck VM->VisualApplicationBase
					checkCode.AppendLine(string.Format(
@"
{{IF defined(variable:g_DataServer) AND defined(variable:{0}.OptionalDataServer)}}
	{0}.OptionalDataServer := g_DataServer;
{{END_IF}}", idents.Visu_OtherComponents));
				// This warning is emitted only for compilers from V33 up to, but not including,
				// V35.
				if (CompilerVersions.GE_V33 && CompilerVersions.LT_V35) //VisuServerCheck VM->CmpVisuHandler (35:CmpVisuHandler always included to support vishLogin)
					checkCode.AppendLine(string.Format(
@"
{{IF defined(pou:VishSetClientData)}}
	{{warning '{0}' show_compile}}
{{END_IF}}", Strings.DoNotIncludeCmpVisuHandler));
				if (CompilerVersions.GE_V34_2)	//VisuProfile-Version-CheckPragma
					checkCode.AppendLine(string.Format(
@"
{{IF NOT defined(variable:{0})}}
	{{error '{1}' show_compile}}
{{END_IF}}", idents.VersionIdentifiers.VisuElemBase_3_4_2_0, Strings.VisuProfileTooOldOrCompilerTooNew));
				if (CompilerVersions.GE_V34_4 && _ViewSettings.VisualizationStyle != null) //only if VisuElemStyle is assigned  -->  Handling 355-->365
				{
					VisualSourcePosition pos = new VisualSourcePosition();
					pos.IsVisuManagerGeneralPosition = true;
					pos.VisuManagerGeneralPosition = (UInt16)VisuMgrGeneralPositions.EventtaskConstructorVisuReady;
					checkCode.AppendLine(pos.PositionPragma);
					checkCode.AppendLine(string.Format(
@"{{IF NOT defined(variable:{0})}}
	{{error '{1}' show_compile}}
{{END_IF}}", idents.VersionIdentifiers.VisuElemBase_3_4_4_0, Strings.VisualStylesNotSupportedByLibs));
				}


				if (CompilerVersions.GE_V35)
				{
					foreach (WebVisuClientInfo clientInfo in clients.GetWebVisus())
					{
						if (!clientInfo.ClientWebVisu)
							checkCode.AppendLine(VisuStartVisuHelper.GenerateLanguageModelForErrorMessages(clientInfo.StartVisu, Utilities.GetMessageGuidPragma(clientInfo.ClientObjectGuid), idents, _metaObject.ProjectHandle, this.ApplicationGuid));
					}
				}

				if (CompilerVersions.GE_V35_4)	//VisuProfile-Version-CheckPragma
					checkCode.AppendLine(string.Format(
@"
{{IF NOT defined(variable:{0})}}
	{{error '{1}' show_compile}}
{{END_IF}}", idents.VersionIdentifiers.VisuElemBase_3_5_4_0, Strings.VisuProfileTooOldOrCompilerTooNew));


				if (CompilerVersions.GE_V35_5)	//Handling 33-->34
				{
					checkCode.AppendLine(Utilities.GetMessageGuidPragma(_metaObject.ObjectGuid));
					checkCode.AppendLine(string.Format(
@"
{{IF NOT defined(variable:{0})}}
	{{error '{1}' show_compile}}
{{END_IF}}", idents.VersionIdentifiers.VisuElemBase_3_5_5_0, Strings.VisuProfileTooOldOrCompilerTooNew));
				}

				if(_ViewSettings.TouchHandlingActive)	// Touch-Handling in VisuManager aktiv  -->  Handling 355-->365
				{
					checkCode.AppendLine(Utilities.GetMessageGuidPragma(_metaObject.ObjectGuid));
					checkCode.AppendLine(string.Format(
@"
{{IF NOT defined(variable:{0})}}
	{{warning '{1}' show_compile}}
{{END_IF}}", idents.TouchHandlingFlag, Strings.TouchHandlingRequires355Device));
					// Only in this older branch can touch handling be active while the compiler is
					// below 35_5, which earns an extra warning.
					if(!CompilerVersions.GE_V35_5)
					{
						checkCode.AppendLine(string.Format("{{warning '{0}' show_compile}}", Strings.TouchHandlingRequires355Compiler));
					}
				}
				
				// Here the shared flag is cleared only when GE_V35_4 holds; otherwise it stays set
				// for a later call.
				if(VisualManagerObject._bAddWarningDefaultDialogs && CompilerVersions.GE_V35_4)//current default-dialog-shs was trained on
				{
					VisualManagerObject._bAddWarningDefaultDialogs = false;
					if(this._stWarningDialogs != null)
					{
						string stText;
						for(int i = 0; i < 6; i++)
						{
							if(this._stWarningDialogs[i] != null)
							{
								stText = string.Format(Strings.Warning_MissingDialog, this._stWarningDialogs[i]);
								checkCode.AppendLine(string.Format("{{warning '{0}' show_compile}}", stText));
							}
						}
					}
				}


				if (CompilerVersions.GE_V35_6)
				{
					checkCode.AppendLine(string.Format(
@"
{{IF NOT defined(variable:{0})}}
	{{error '{1}' show_compile}}
{{END_IF}}", idents.VersionIdentifiers.VisuElemBase_3_5_6_0, Strings.VisuProfileTooOldOrCompilerTooNew));
					checkCode.AppendLine(string.Format(
@"
{{IF defined(variable:Visu__NamedStyles.g__VisuStyle__Key__VisuProfileVersionDontMatch)}}
	{{warning '{0}' show_compile}}
{{END_IF}}", Strings.Warning_StyleAndVisuProfilMismatch));
				}
			}


			// Applied after either branch. The property-support option and the
			// VISU_USEPROPERTYINFO define must agree, or a compile error is raised in either
			// direction.
			if (CompilerVersions.GE_V35_8)
			{
				checkCode.AppendLine(Utilities.GetMessageGuidPragma(new Guid("{6470A90F-B7CB-43ac-9AE5-94B2338B4573}"))); // --> Handling 35-->36

				if (VisualOptionsWatcher.Singleton.GeneralPropertySupport)
					checkCode.AppendLine(string.Format(
@"
{{IF NOT defined(VISU_USEPROPERTYINFO)}}
    {{error '{0}' show_compile}}
{{END_IF}}", Strings.Error_GeneralPropertySupportSet_VisuUsePropertyInfoNotDefined));
				else
					checkCode.AppendLine(string.Format(
@"
{{IF defined(VISU_USEPROPERTYINFO)}}
    {{error '{0}' show_compile}}
{{END_IF}}", Strings.Error_GeneralPropertySupportUnset_VisuUsePropertyInfoDefined));

				checkCode.AppendLine(MessageGuidPragma);
				checkCode.AppendLine(string.Format(
@"
{{IF NOT defined(variable:{0})}}
	{{error '{1}' show_compile}}
{{END_IF}}", idents.VersionIdentifiers.VisuElemBase_3_5_8_0, Strings.VisuProfileTooOldOrCompilerTooNew));
			}


			// The body is the whole accumulated check text; it is an empty string when no
			// condition matched.
			xmlWriter.WriteElementString("body", checkCode.ToString());

			xmlWriter.WriteEndElement();
		}
		#endregion Private calls used methods

		#region Merger

		/// <summary>
		/// A merger is returned only for VisualManagerObject instances; null and any other object
		/// type give null.
		/// </summary>
		public IObjectMerger CreateMerger(IObject obj)
		{
			if (obj != null && obj is VisualManagerObject)
				return new VisualManagerMerger();

			return null;
		}
		#endregion Merger

		#region FindReplace

		// Suchfunktion, die in Hotkeys_Obj Aufgerufen wird (dessen SearchableTextBlocks enthalten den von VisuManager zurueckgelieferten SearchableTextBlock).
		public SearchableTextBlock[] GetSearchableTextBlocks()
		{
			// Returns an empty array instead of null when there are no hotkeys or they do not
			// implement IFindReplace.
			IFindReplace hotkeysFr = _hotkeys as IFindReplace;
			if (hotkeysFr != null)
				return hotkeysFr.GetSearchableTextBlocks();
			return new SearchableTextBlock[0];
		}

		public void Replace(long nPosition, int nLength, string stReplacement)
		{
			// The position is decoded only to test whether it lies in the hotkey range; any other
			// position is ignored without notice.
			VisualSourcePosition pos = new VisualSourcePosition(nPosition);
			if (pos.HotkeyPosition)
			{
				IFindReplace hotkeysFr = _hotkeys as IFindReplace;
				if (hotkeysFr != null)
					hotkeysFr.Replace(nPosition, nLength, stReplacement);
			}
		}
		#endregion FindReplace



		#region LanguageModelMixture

		/// <summary>
		/// Two modes. Helper mode owns a StringWriter and XmlTextWriter, opens the "language-model"
		/// root, and later parses and merges the result. Writer mode only wraps a caller's writer;
		/// it has no helper, so LMHelp is null, LMBuilder throws NullReferenceException and
		/// GetResultingLanguageModel throws.
		/// </summary>
		private class LanguageModelMixture
		{
			StringWriter _sw;
			XmlWriter _xmlWriter;
			LanguageModelHelper _lmHelp;
			bool _resultCalled;

			internal LanguageModelMixture(LanguageModelHelper lmHelp)
			{
				_sw = new StringWriter();
				_xmlWriter = new XmlTextWriter(_sw);
				_xmlWriter.WriteStartElement("language-model");
				_lmHelp = lmHelp;
			}

			internal LanguageModelMixture(XmlWriter xmlWriter)
			{
				_sw = null;
				_xmlWriter = xmlWriter;
				_lmHelp = null;
			}

			internal LanguageModelHelper LMHelp
			{
				get { return _lmHelp; }
			}

			internal ILanguageModelBuilder3 LMBuilder
			{
				get { return _lmHelp.Builder; }
			}

			internal XmlWriter XmlWriter
			{
				get { return _xmlWriter; }
			}

			/// <summary>
			/// Single use: it closes the root element and the writer, so nothing more can be
			/// written; a second call or a writer-mode call throws InvalidOperationException,
			/// checked in that order.
			/// </summary>
			internal ILanguageModel GetResultingLanguageModel()
			{
				if (_resultCalled)
				{
					Debug.Fail("LanguageModelMixture.GetResultingLanguageModel must be called only once");
					throw new InvalidOperationException("LanguageModelMixture.GetResultingLanguageModel must be called only once");
				}

				if (_lmHelp == null)
				{
					Debug.Fail("LanguageModelMixture.GetResultingLanguageModel must be called only when generating structured languagemodel");
					throw new InvalidOperationException("LanguageModelMixture.GetResultingLanguageModel must be called only when generating structured languagemodel");
				}

				_xmlWriter.WriteEndElement();
				_xmlWriter.Close();
				// The XML text written so far is parsed into a separate model whose POUs, global
				// variable lists and data types are then added to the helper's own model, which is
				// returned.
				ILanguageModel lmOldFashioned = LMBuilder.CreateLanguageModelOfXml(_sw.ToString());
				Debug.Assert(lmOldFashioned != null, "lmOldFashioned != null");

				foreach (ILMPOU pou in lmOldFashioned.Pous)
					LMHelp.LanguageModel.AddPou(pou);

				foreach (ILMGlobVarlist globalVariableList in lmOldFashioned.GlobalVariableLists)
					LMHelp.LanguageModel.AddGlobalVariableList(globalVariableList);

				foreach (ILMDataType dataType in lmOldFashioned.DataTypes)
					LMHelp.LanguageModel.AddDataType(dataType);

				// Set only after every merge loop has finished, so an exception during parsing or
				// merging leaves it false.
				_resultCalled = true;

				return LMHelp.LanguageModel;
			}
		}

		#endregion

		#region TimeMeasurement

		/// <summary>
		/// Each MeasureStep reports milliseconds since the previous step and since construction.
		/// Example: a step 120 ms after start reports 120/120, and a step at 200 ms reports 80/200;
		/// integer division truncates fractions.
		/// </summary>
		private class TimeMeasurement
		{
			DateTime _dtStart;
			DateTime _dtLastStep;
			string _stHeader;

			public TimeMeasurement(string stHeader)
			{
				Debug.Assert(stHeader != null);
				_stHeader = stHeader;
				_dtLastStep = _dtStart = DateTime.UtcNow;
			}

			public void MeasureStep(string stText)
			{
				DateTime dtNow = DateTime.UtcNow;
				string stopMsg = String.Format(
					"Time for {0}.{1}: {2}ms; Total time since start: {3}ms",
					_stHeader,
					stText,
					(dtNow.Ticks - _dtLastStep.Ticks) / TimeSpan.TicksPerMillisecond,
					(dtNow.Ticks - _dtStart.Ticks) / TimeSpan.TicksPerMillisecond);
				// Sent as an Information-severity visual message with an empty GUID; the last-step
				// time moves forward only after the message is sent.
				Common.AddVisualMessage(new VisualMessage(Guid.Empty, -1, stopMsg, Severity.Information));
				_dtLastStep = dtNow;
			}
		}
		#endregion TimeMeasurement

		#region InstantiationHelperTable 
		private partial class InstantiationHelperTable
		{
			private IDictionary<string, InstantiationObject> _table;

			/// <summary>
			/// Keys compare ordinal and case-insensitive. From GE_V35_1 the sorted dictionary makes
			/// both iterator properties enumerate in name order; the plain Dictionary gives no
			/// defined order.
			/// </summary>
			internal InstantiationHelperTable()
			{
				if (CompilerVersions.GE_V35_1)
					_table = new SortedDictionary<string, InstantiationObject>(StringComparer.OrdinalIgnoreCase);
				else	// bisher: Dictionary
					_table = new Dictionary<string, InstantiationObject>(StringComparer.OrdinalIgnoreCase);
			}

			public void Add(Guid appGuid, Guid deviceGuid, InstantiationObjectInfoBase objInfo, VisualManagerViewSettings viewSettings)
			{
				InstantiationObject newInstObj = new InstantiationObject(appGuid, deviceGuid, objInfo, String.Empty, viewSettings);
				// With a duplicate name, the entry is replaced only when the stored one has an
				// empty parent GUID and the new object is a root; otherwise the first entry stays.
				// Because of case-insensitive keys, "Pool" and "POOL" are the same entry.
				if (_table.ContainsKey(newInstObj.Name))
				{
					if (_table[newInstObj.Name].MetaObjectStub.ParentObjectGuid == Guid.Empty && objInfo.IsRootObject)
						//I want to instantiate an root object, so overwrite the current one (root objects have to be visu managers)
						//but I want not to overwrite root imagepools etc (in AddPlaceholderForImagePool a placeholder is allready added)
						_table[newInstObj.Name] = newInstObj;
				}
				else
					_table.Add(newInstObj.Name, newInstObj);
			}

			/// <summary>
			/// Lazy iterators read the table each time they are enumerated; they split entries by
			/// ImagePool, so each entry shows up in exactly one of the two properties.
			/// </summary>
			internal IEnumerable<InstantiationObject> ImagePoolsToInstantiate
			{
				get
				{
					foreach (InstantiationObject instObj in _table.Values)
					{
						if (instObj.ImagePool)
							yield return instObj;
					}
				}
			}

			internal IEnumerable<InstantiationObject> TextListsToInstantiate
			{
				get
				{
					foreach (InstantiationObject instObj in _table.Values)
					{
						if (!instObj.ImagePool)
							yield return instObj;
					}
				}
			}
		}
		#endregion InstantiationHelperTable


		//--> 'VisualManagerObjectVisuAppConfig.cs'
		#region IVisualizationClientInstantiationStorage Members

		public IVisualizationClientInstantiationStorage VisualizationInstantiationStorage
		{
			get { return _instantiationStorage; }
		}

		/// <summary>
		/// Created once, with the instantiation position range from VisualSourcePosition; later
		/// calls return the same instance, while the property getter returns null until then.
		/// </summary>
		public IVisualizationClientInstantiationStorage CreateVisualizationInstantiationStorage()
		{
			if (_instantiationStorage == null)
			{
				long beginPos;
				long endPos;
				VisualSourcePosition.GetVisuInstantiationRange(out beginPos, out endPos);
				_instantiationStorage = new VisualizationInstantiationStorage(beginPos, endPos, this);
			}
			return _instantiationStorage;
		}

		public bool CreateVisualizationFiles(string stPath, bool bWithSubDirectory)
		{
			// The download object is disposed when the block ends; its third argument is true
			// exactly when the device supports synchronized file transfer.
			using (VisuDownload download = new VisuDownload(this, false))	// VisuManger ist Target Visu der Root-Visu, die erstellt werden soll.
			{
				if (!SyncDownload.DownloadTransferHelper.SupportsSynchronizedFileTransfer(download.DeviceGuid))
					return download.CreateVisualizationFiles(stPath, bWithSubDirectory, false);
				return download.CreateVisualizationFiles(stPath, bWithSubDirectory, true);
			}
		}

		#endregion

		//--> 'VisualManagerObjectUserManagement.cs'
		#region IVisualizationClientUserManagement Members

		public IVisuUserManagement VisuUserMgmt
		{
			get { return _VisuUserMgmt; }
			set { _VisuUserMgmt = value; }
		}

		public IVisuUserManagement CreateVisuUserManagement()
		{
			// Created only when none exists; after RemoveVisuUserManagement a later call builds a
			// fresh one.
			if (_VisuUserMgmt == null)
			{
				_VisuUserMgmt = new VisualUserManagement.VisuUserManagement();
			}
			return _VisuUserMgmt;
		}

		public void RemoveVisuUserManagement()
		{
			_VisuUserMgmt = null;
		}

		public bool UseLocalUserMgmt
		{
			get { return _bUseLocalUserMgmt; }
			set { _bUseLocalUserMgmt = value; }
		}

		public bool UseUserMgmtInPlc
		{
			get { return _bUseUserMgmtInPlc; }
			set { _bUseUserMgmtInPlc = value; }
		}

		public string RemoteUserMgmtPath
		{
			get { return _stRemoteUserMgmtPath; }
			set { _stRemoteUserMgmtPath = value; }
		}

		public void InsertVisuUserManagement(IVisuUserManagement insertUserMgmt)
		{
			// Replaces the current object without any check; passing null has the same effect as
			// RemoveVisuUserManagement.
			_VisuUserMgmt = insertUserMgmt;
		}

		#endregion

		//--> 'VisualManagerObjectFontSettings.cs'
		#region Fonts and language settings

		public ILanguageFontsConfiguration LanguageFontsConfig
		{
			get
			{
				return _FontsConfig;
			}
			set
			{
				// Null is ignored, so this setter cannot clear an existing configuration.
				if (value != null)
				{
					_FontsConfig = value;
				}
			}
		}

		public void CreateLanguageFontsConfigWithTempData(ILanguageFontsConfiguration tempData)
		{
			// Does nothing if a configuration already exists, even when tempData is given;
			// otherwise the new configuration gets each language from tempData, or stays empty
			// when tempData is null.
			if (_FontsConfig == null)
			{
				_FontsConfig = new LanguageFontsConfiguration();
				if (tempData != null)
				{
					foreach (ISingleLanguageFont singleLang in tempData.Configuration)
					{
						_FontsConfig.AddLanguage(singleLang);	//_FontsConfig ignoriert die beiden im temporären LanguageObjekt gesetzten Properties ("VendorTableUsageEnabled" und "FontVendor")
					}
				}
			}
		}

		public IFontDownloadConfig FontDownloadConfig
		{
			get
			{
				return _FontDownloadConfig;
			}
		}

		public void CreateEmptyFontDownloadConfig()
		{
			// Repeated calls keep the first instance, which is never reset here.
			if (_FontDownloadConfig == null)
			{
				_FontDownloadConfig = new FontDownloadConfiguration();
			}
		}

		public string VisuInitializationCode
		{
			get
			{
				return _stVisuInitializationCode;
			}
			set
			{
				_stVisuInitializationCode = value;
			}
		}

		public IVisualManagerFontSettings FontSettings
		{
			get { return _fontSettings; }
		}

		public void CreateFontSettings()
		{
			// Created only once; FontSettings returns null until this has been called.
			if (_fontSettings == null)
			{
				_fontSettings = new VisualManagerFontSettings();
			}
		}
		#endregion Fonts and language settings
	}

	#endregion VisualizationManager
}
