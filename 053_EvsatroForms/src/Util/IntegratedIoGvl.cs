/*
 * Builds and maintains an IntegratedIO global variable list (GVL) for the project's CPU device,
 * together with the default I/O mapping bindings that its direct tags come from. InsertDefaultData
 * picks binding types from the CPU's device identification. It then fills default mappings for
 * each I/O kind, taken from the connector's host parameters or from generated names, and saves
 * them as device bindings when the connector has none yet. The six-argument constructor takes such
 * bindings and collects one structure variable per connector parameter into _declarationsGvl;
 * Declare then adds one reference tag per binding and formats every entry into aligned text lines
 * in _contentGvl. Create writes that text into the GVL object, creating the object under the
 * SystemGVLs folder when it is missing and saving only when the text changed. Create and
 * GetAllVariables rely on state that only the six-argument constructor fills.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.TextDocument;
using _3S.ElreVia.VarDeclObject;
using CodeBase;
using CodeBase.Extensions;
using CodeBase.Helper;
using DeviceBinding;
using CodeBase.DeviceBinding;
using CodeBase.DeviceBinding.ParameterBinding;
using Protocols.PreventModification;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.DataloggerPlcs;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Forms.Util
{
	/// <summary>
	/// Class IntegratedIoGvl.
	/// </summary>
	[TypeGuid("AD9D6A28-767A-11E9-8F9E-2A86E4085A59")]
	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "TODO: Fix and remove this when possible.")]
	public class IntegratedIoGvl
	{
		#region Class Mappings Default Values
		/// <summary>
		/// Default values for one I/O channel, read from a connector parameter's sub-elements or
		/// generated from its position; the strings start empty and Index starts at zero.
		/// </summary>
		private class MappingsDefaultValues
		{
			private int _index;
			public int Index
			{
				get { return _index; }
				set { _index = value; }
			}

			private string _variableName = string.Empty;
			public string VariableName
			{
				get { return _variableName; }
				set { _variableName = value; }
			}

			private string _channelName = string.Empty;
			public string ChannelName
			{
				get { return _channelName; }
				set { _channelName = value; }
			}

			private string _description = string.Empty;
			public string Description
			{
				get { return _description; }
				set { _description = value; }
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// Name given to a newly created GVL; IsIntegratedIoGvl also matches on it when the
		/// protection rule checks objects.
		/// </summary>
		private const string IntegratedIoGvlName = "IntegratedIO";
		/// <summary>
		/// Create places a new GVL in the first folder of the active application that has exactly
		/// this name, or in the application node itself when no such folder exists.
		/// </summary>
		private const string SystemGvlsFolderName = "SystemGVLs";
		/// <summary>
		/// Fixed object guid used to look up, create, read and protect the GVL, so every Create
		/// call finds the same object again.
		/// </summary>
		private readonly Guid _integratedIoGvlGuid = IoConnectorCommon.IntegratedIoGvlGuid;
		/// <summary>
		/// StartGvl and FinishGvl are the first and last lines Declare writes to _contentGvl,
		/// wrapping every declaration between them.
		/// </summary>
		private const string StartGvl = "VAR_GLOBAL";
		private const string FinishGvl = "END_VAR";
		private IProject _project;
		/// <summary>
		/// Each I/O kind (digital inputs, digital outputs, analog inputs, analog outputs, RTD
		/// inputs) has the same five fields: the bindings passed to the constructor and read by
		/// Declare, the binding type chosen by InsertDefaultData, the bindings loaded or created by
		/// the matching Update function, the channel count from the parameters list header, and the
		/// default mappings built by the matching LoadDefault function.
		/// </summary>
		private IEnumerable<IDeviceBinding> _deviceBindingsDigitalInputs;
		private Type _digitalInputsType;
		private IList<IDeviceBinding> _deviceBindingsDigitalInputsQuery;
		private int _maxCountDigitalInputs;
		private IList<MappingsDefaultValues> _digitalInputs;
		private IEnumerable<IDeviceBinding> _deviceBindingsDigitalOutputs;
		private Type _digitalOutputsType;
		private IList<IDeviceBinding> _deviceBindingsDigitalOutputsQuery;
		private int _maxCountDigitalOutputs;
		private IList<MappingsDefaultValues> _digitalOutputs;
		private IEnumerable<IDeviceBinding> _deviceBindingsAnalogInputs;
		private Type _analogInputsType;
		private IList<IDeviceBinding> _deviceBindingsAnalogInputsQuery;
		private int _maxCountAnalogInputs;
		private IList<MappingsDefaultValues> _analogInputs;
		private IEnumerable<IDeviceBinding> _deviceBindingsAnalogOutputs;
		private Type _analogOutputsType;
		private IList<IDeviceBinding> _deviceBindingsAnalogOutputsQuery;
		private int _maxCountAnalogOutputs;
		private IList<MappingsDefaultValues> _analogOutputs;
		private IEnumerable<IDeviceBinding> _deviceBindingsRtdInputs;
		private Type _rtdInputsType;
		private IList<IDeviceBinding> _deviceBindingsRtdInputsQuery;
		private int _maxCountRtdInputs;
		private IList<MappingsDefaultValues> _rtdInputs;
		/// <summary>
		/// Declaration entries in output order: one-element arrays are comment or blank lines,
		/// four-element arrays hold the name, the type, " := value" or empty, and " // comment" or
		/// empty, as AddVariable builds them.
		/// </summary>
		private IList<string[]> _declarationsGvl;
		/// <summary>
		/// Final text lines that Declare builds from _declarationsGvl and Create joins; the
		/// one-argument constructor leaves this null.
		/// </summary>
		private IList<string> _contentGvl;
		#region Parameter Id
		/// <summary>
		/// Lower bound of the parameter ids LoadDefaultDigitalInputs reads. Each LoadDefault
		/// function pairs its First constant with an exclusive upper bound written inline; digital
		/// inputs, for example, accept ids from this value up to but not including 0x80000780.
		/// </summary>
		private const long DigitalInputsFirstParameterId = 0x80000702;
		private const long DigitalOutputsFirstParameterId = 0x80000782;
		private const long AnalogInputsFirstParameterId = 0x80000802;
		private const long AnalogOutputsFirstParameterId = 0x80000882;
		private const long RtdInputsFirstParameterId = 0x80000902;
		/// <summary>
		/// Element count of a variable entry in _declarationsGvl; Declare and GetAllVariables treat
		/// only arrays of this length as variables.
		/// </summary>
		private const int VariablePartsLength = 4;
		private const int DistinctionBetweenParameters = 0x7E;
		#endregion
		/// <summary>
		/// When true, generated default indices are written using their octal digits;
		/// InsertDefaultData clears it only for the NX3003 device.
		/// </summary>
		private bool _isNextoExpress = true;
		/// <summary>
		/// Cleared by InsertDefaultData when the CPU matches none of the known devices; read from
		/// outside through ShouldCreateDirectTags.
		/// </summary>
		private bool _shouldCreateDirectTags = true;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="IntegratedIoGvl" /> class.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="deviceBindingsDigitalInputs">The device bindings digital inputs.</param>
		/// <param name="deviceBindingsDigitalOutputs">The device bindings digital outputs.</param>
		/// <param name="deviceBindingsAnalogInputs">The device bindings analog inputs.</param>
		/// <param name="deviceBindingsAnalogOutputs">The device bindings analog outputs.</param>
		/// <param name="deviceBindingsRtdInputs">The device bindings rtd inputs.</param>
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
		[Obsolete("MULTI-TARGET.")]
		public IntegratedIoGvl(IProject project,
			IEnumerable<IDeviceBinding> deviceBindingsDigitalInputs,
			IEnumerable<IDeviceBinding> deviceBindingsDigitalOutputs,
			IEnumerable<IDeviceBinding> deviceBindingsAnalogInputs,
			IEnumerable<IDeviceBinding> deviceBindingsAnalogOutputs,
			IEnumerable<IDeviceBinding> deviceBindingsRtdInputs)
		{
			#region Assignments
			// Stored for Declare, which reads each list only when a matching structure type is
			// found; a null list makes Declare skip that kind.
			_project = project;
			_deviceBindingsDigitalInputs = deviceBindingsDigitalInputs;
			_deviceBindingsDigitalOutputs = deviceBindingsDigitalOutputs;
			_deviceBindingsAnalogInputs = deviceBindingsAnalogInputs;
			_deviceBindingsAnalogOutputs = deviceBindingsAnalogOutputs;
			_deviceBindingsRtdInputs = deviceBindingsRtdInputs;
			#endregion

			#region Declaration Local Variables
			// The first explicit connector that GetExplicitConnectors returns for 60005 on the CPU
			// device supplies the parameters for the structure variables.
			var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(_project.Handle);
			var explicitConnector = ParameterHelper.GetExplicitConnectors(cpuDevice, 60005).FirstOrDefault();
			#endregion

			#region Local Functions
			// Declares one structure variable for the connector parameter with the given id.
			// Parameters the connector lacks are skipped, so only the structures that exist on
			// this connector appear in the GVL.
			void AddParameterDeclarationsBlock(long parameterId, string commentary)
			{
				var parameter = ParameterHelper.GetConnectorParameter(parameterId, explicitConnector);
				if (parameter != null)
				{
					AddDeclarationsBlock((IParameter10)parameter, commentary);
				}
			}
			#endregion

			#region List Initialization
			// Must exist before the helpers below run, because AddNewLine, AddCommentary and
			// AddVariable all append to it.
			_declarationsGvl = new List<string[]>();
			#endregion

			try
			{
				#region Generation Of The Direct Variables Of The I/O Points.
				// Resulting order: a blank line, the heading comment, one structure variable per
				// parameter found, and then the direct tags that Declare adds.
				AddNewLine();
				AddCommentary("Structured tags for I/O points");

				#region Digital Inputs
				// Each call passes a fixed parameter id and the comment written after its
				// structure variable; these ids differ from the First...ParameterId constants,
				// which select the default mapping parameters in InsertDefaultData.
				AddParameterDeclarationsBlock(2147483648, "Digital Inputs structure");
				#endregion

				#region Digital Outputs
				AddParameterDeclarationsBlock(2147483904, "Digital Outputs structure");
				#endregion

				#region Fast Inputs
				AddParameterDeclarationsBlock(2147484160, "Fast Inputs structure");
				#endregion

				#region Fast Outputs
				AddParameterDeclarationsBlock(2147484416, "Fast Outputs structure");
				#endregion

				#region Analog Inputs
				AddParameterDeclarationsBlock(2147484672, "Analog Inputs structure");
				#endregion

				#region Analog Outputs
				AddParameterDeclarationsBlock(2147484928, "Analog Outputs structure");
				#endregion

				#region RTD Inputs
				AddParameterDeclarationsBlock(2147485184, "RTD Inputs structure");
				#endregion

				// Runs only after all structure variables are collected, because Declare scans
				// them to decide which direct-tag blocks to emit.
				Declare();
				#endregion
			}
			catch
			{
				// Rethrows the original exception with its stack trace, so construction fails as a
				// whole.
				throw;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IntegratedIoGvl" /> class.
		/// </summary>
		/// <param name="project">The project.</param>
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1614:ElementParameterDocumentationMustHaveText", Justification = "TODO: Fix and remove this when possible.")]
		[Obsolete("MULTI-TARGET.")]
		public IntegratedIoGvl(IProject project)
		{
			#region Assignment Fields
			// Stores only the project. This is enough for InsertDefaultData, but Create and
			// GetAllVariables need the lists that the other constructor builds.
			_project = project;
			#endregion
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets a value indicating whether the direct tags should be created.
		/// </summary>
		public bool ShouldCreateDirectTags
		{
			// True unless InsertDefaultData found a CPU device it has no binding types for.
			get { return _shouldCreateDirectTags; }
		}

		/// <summary>
		/// Gets the device binding type of the digital inputs.
		/// </summary>
		public Type DigitalInputsType
		{
			// Null until InsertDefaultData runs, and stays null for kinds the detected device
			// lacks; the other type properties behave the same way.
			get { return _digitalInputsType; }
		}

		/// <summary>
		/// Gets the device binding type of the digital outputs.
		/// </summary>
		public Type DigitalOutputsType
		{
			get { return _digitalOutputsType; }
		}

		/// <summary>
		/// Gets the device binding type of the analog inputs.
		/// </summary>
		public Type AnalogInputsType
		{
			get { return _analogInputsType; }
		}

		/// <summary>
		/// Gets the device binding type of the analog outputs.
		/// </summary>
		public Type AnalogOutputsType
		{
			get { return _analogOutputsType; }
		}

		/// <summary>
		/// Gets the device binding type of the rtd inputs.
		/// </summary>
		public Type RtdInputsType
		{
			get { return _rtdInputsType; }
		}

		/// <summary>
		/// Gets the device bindings of the digital inputs.
		/// </summary>
		public IList<IDeviceBinding> DeviceBindingsDigitalInputsQuery
		{
			// Filled inside InsertDefaultData by the matching Update function with the bindings
			// found or created for the connector; the other Query properties behave the same way.
			get { return _deviceBindingsDigitalInputsQuery; }
		}

		/// <summary>
		/// Gets the device bindings of the digital outputs.
		/// </summary>
		public IList<IDeviceBinding> DeviceBindingsDigitalOutputsQuery
		{
			get { return _deviceBindingsDigitalOutputsQuery; }
		}

		/// <summary>
		/// Gets the device bindings of the analog inputs.
		/// </summary>
		public IList<IDeviceBinding> DeviceBindingsAnalogInputsQuery
		{
			get { return _deviceBindingsAnalogInputsQuery; }
		}

		/// <summary>
		/// Gets the device bindings of the analog outputs.
		/// </summary>
		public IList<IDeviceBinding> DeviceBindingsAnalogOutputsQuery
		{
			get { return _deviceBindingsAnalogOutputsQuery; }
		}

		/// <summary>
		/// Gets the device bindings of the rtd inputs.
		/// </summary>
		public IList<IDeviceBinding> DeviceBindingsRtdInputsQuery
		{
			get { return _deviceBindingsRtdInputsQuery; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Creates this instance.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
		public void Create()
		{
			#region Declarations Local Variable
			// Stays null if an exception occurs before the GVL object is obtained; the finally
			// block checks for that before saving.
			IGVLObject integratedIoGvl = null;
			bool modifies = false;
			#endregion

			// Lines are joined with LF and any CRLF inside an entry is turned into LF, so the
			// comparison and the stored text use one line-ending form. _contentGvl must already
			// have been built by the six-argument constructor, because string.Join throws
			// ArgumentNullException on a null list.
			const string newLineWindowsFormat = "\r\n";
			const string newLineUnixFormat = "\n";
			var content = string.Join(newLineUnixFormat, _contentGvl);
			content = content.Replace(newLineWindowsFormat, newLineUnixFormat);

			try
			{
				// Protection for this guid is suspended while the GVL is created and written, and
				// resumed in the finally block even when a step throws.
				AP.PreventObjectModification.Suspend(_integratedIoGvlGuid);

				#region Create IntegratedIO GVL
				// A missing GVL is created; an existing one is first opened for reading and
				// reopened for modification only when its text differs.
				if (!AP.Deps.ObjectMgr.ExistsObject(_project.Handle, _integratedIoGvlGuid))
				{
					var activeApplication = AP.ObjectManager.GetProjectStructure(_project.Handle).FindNode(_project.ActiveApplication, true);

					// Takes the first direct child node that is a folder named SystemGVLs, falling
					// back to the active application node.
					var systemGvlsFolder = activeApplication.GetNodes().Where(delegate (IPSNode node) { return node.IsFolder && node.GetName(false) == SystemGvlsFolderName; }).FirstOrDefault();
					var parentNode = (systemGvlsFolder ?? activeApplication);

					// Created with the fixed guid and name, so later calls find it through
					// ExistsObject.
					var stub = CodeBase.Gvl.GvlHelper.CreateGvl(_integratedIoGvlGuid, IntegratedIoGvlName, parentNode);

					integratedIoGvl = (IGVLObject)stub.GetObject(true);

					#region Add Prevent Modification Property Of The IntegratedIo GVL
					// The new object gets a property limiting deletion and runtime property
					// changes. A rule is also registered for GVL objects, applying to those that
					// IsIntegratedIoGvl accepts. Both steps happen only in the call that creates
					// the GVL.
					integratedIoGvl.MetaObject.AddProperty(AP.PreventObjectModification.CreateModificationProperty(
						ModificationOption.Delete | ModificationOption.ModifyPropertiesRuntime));

					AP.PreventObjectModification.Add(typeof(IGVLObject),
						ModificationOption.Delete | ModificationOption.ModifyPropertiesRuntime,
						IsIntegratedIoGvl);
					#endregion
				}
				else
				{
					integratedIoGvl = (IGVLObject)AP.ObjectManager.GetObjectToRead(_project.Handle, _integratedIoGvlGuid).Object;

					// The comparison is ordinal, so any difference in case, whitespace or line
					// ending counts as a change.
					if (string.CompareOrdinal(((ITextVarDeclObject)integratedIoGvl.Interface).TextDocument.Text, content) != 0)
					{
						// Reopened for modification only when the text differs, so an unchanged
						// GVL is never opened for writing.
						integratedIoGvl = (IGVLObject)AP.ObjectManager.GetObjectToModify(_project.Handle, _integratedIoGvlGuid).Object;
					}
				}
				#endregion

				#region GVL Content Adjustment
				// When the text already matches, SetVarDeclContent returns false without touching
				// the document, so the object opened only for reading is never written.
				modifies = SetVarDeclContent(integratedIoGvl.Interface, content);
				#endregion
			}
			finally
			{
				#region Save And Resume Configurations
				// Saves only when SetVarDeclContent reported a change and an object was actually
				// obtained.
				if (modifies && integratedIoGvl is not null)
				{
					integratedIoGvl.MetaObject.Save(modifies, null);
				}

				AP.PreventObjectModification.Resume(_integratedIoGvlGuid);
				#endregion
			}
		}

		/// <summary>
		/// Inserts the default data.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "TODO: Fix and remove this when possible.")]
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
		[Obsolete("MULTI-TARGET.")]
		public void InsertDefaultData()
		{
			#region Local Functions
			// Strips at most one leading and one trailing single quote: "'DI_1'" becomes "DI_1", a
			// lone "'" becomes an empty string, and quotes in the middle stay.
			string RemoveSingleQuotes(string content)
			{
				if (!string.IsNullOrEmpty(content) && content.Substring(0, 1) == "'")
				{
					content = content.Substring(1);
				}
				if (!string.IsNullOrEmpty(content) && content.Substring(content.Length - 1, 1) == "'")
				{
					content = content.Substring(0, content.Length - 1);
				}
				return content;
			}
			#endregion

			// Same connector lookup as the six-argument constructor; its host parameter set and
			// meta object feed all five I/O kinds below.
			var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(_project.Handle);
			IExplicitConnector explicitConnector = ParameterHelper.GetExplicitConnectors(cpuDevice, 60005).FirstOrDefault();
			// Used for the analog output and RTD default names. The digital and analog input
			// defaults pass InvariantCulture directly for the variable name but format their
			// resource strings with the current culture.
			CultureInfo cultureInfo = CultureInfo.InvariantCulture;

			#region COMMON
			// Reads the channel count for a binding type from its parameters list header on the
			// connector, or returns 0 when there is no header; with a count of 0 the LoadDefault
			// functions generate no defaults.
			int GetMaxCount(Type deviceBindType)
			{
				IParametersListHeader header = AP.Deps.DeviceAdapterFactory.Create(new[] { deviceBindType }).GetParametersListHeader(deviceBindType, explicitConnector.MetaObject);
				if (header != null)
				{
					return header.MaxCount;
				}
				return 0;
			}
			#endregion

			#region Digital Inputs
			// Builds _digitalInputs first from connector parameters that have sub-elements and
			// whose ids fall in the digital-input range, one entry per parameter. Only when none
			// are found does it generate names for _maxCountDigitalInputs channels. The other
			// LoadDefault functions follow the same steps with their own range, prefix and
			// resource strings.
			void LoadDefaultDigitalInputs(IParameterSet parameterSet)
			{
				// A previous result is dropped so that a second call does not append to it.
				if (_digitalInputs is not null
					&& _digitalInputs.Count > 0)
				{
					_digitalInputs = null;
				}

				if (parameterSet is { })
				{
					foreach (IParameter parameter in parameterSet)
					{
						#region Get Values By Parameter Index Digital Inputs
						// Parameters without sub-elements are skipped, as are ids outside
						// DigitalInputsFirstParameterId up to but not including 0x80000780.
						if (parameter.Id >= DigitalInputsFirstParameterId && parameter.Id < 0x80000780L
							&& parameter.HasSubElements)
						{
							var mappingValues = new MappingsDefaultValues();
							for (int i = 0; i < parameter.SubElements.Count; i++)
							{
								IDataElement element = parameter.SubElements[i];
								// Identifiers are matched case-insensitively through ToUpper;
								// unknown identifiers are ignored and leave the field at its
								// default.
								if (element.Identifier.ToUpper() == "INDEX")
								{
									// Throws FormatException if the value is not an integer, which
									// aborts InsertDefaultData.
									mappingValues.Index = int.Parse(element.Value);
								}
								else if (element.Identifier.ToUpper() == "VARIABLENAME")
								{
									mappingValues.VariableName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "CHANNELNAME")
								{
									mappingValues.ChannelName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "DESCRIPTION")
								{
									mappingValues.Description = RemoveSingleQuotes(element.Value);
								}
							}
							#endregion
							// Created lazily; an existing but empty list is replaced, which has
							// the same effect.
							if (_digitalInputs is null
								|| _digitalInputs.Count == 0)
							{
								_digitalInputs = new List<MappingsDefaultValues>();
							}
							_digitalInputs.Add(mappingValues);
						}
					}
				}
				// Generated defaults apply only when the connector supplied no mapping at all; a
				// partial set read from parameters is kept as it is.
				if (_digitalInputs is null
					|| _digitalInputs.Count == 0)
				{
					for (int i = 0; i < _maxCountDigitalInputs; i++)
					{
						int bits = i;
						if (_isNextoExpress)
						{
							// Writes i in octal and reads those digits back as decimal, so channel
							// 8 becomes 10 and channel 15 becomes 17, while channels 0 to 7 stay
							// unchanged.
							bits = int.Parse(Convert.ToString(i, 8));
						}
						var mappingValues = new MappingsDefaultValues();
						mappingValues.Index = i;
						// D2 pads to two digits: channel 3 gives I03, and with the octal step
						// channel 8 gives I10.
						mappingValues.VariableName = string.Format(CultureInfo.InvariantCulture, "I{0:D2}", bits);
						// The resource formats receive the same converted number as the variable
						// name.
						mappingValues.ChannelName = string.Format(Resources.Strings.IntegratedIoGvl_Input, bits);
						mappingValues.Description = string.Format(Resources.Strings.IntegratedIoGvl_DigitalInput, bits);

						if (_digitalInputs is null
							|| _digitalInputs.Count == 0)
						{
							_digitalInputs = new List<MappingsDefaultValues>();
						}
						_digitalInputs.Add(mappingValues);
					}
				}
			}

			// Makes sure the connector has digital input bindings. Any that already exist are kept
			// in _deviceBindingsDigitalInputsQuery; otherwise bindings are built from
			// _digitalInputs, saved and loaded again. The other Update functions work the same way
			// for their kinds.
			void UpdateDigitalInputs(IMetaObject metaObject)
			{
				IDeviceAdapter deviceAdapter = AP.Deps.DeviceAdapterFactory.Create();
				deviceAdapter.AddDeviceBindType(_digitalInputsType);

				do
				{
					#region Load Devices
					if (_deviceBindingsDigitalInputsQuery is not null)
					{
						_deviceBindingsDigitalInputsQuery = null;
					}
					// Loads all bindings of the registered type in the project, then keeps those
					// whose meta object is the connector's object or a direct child of it.
					var deviceBindings = deviceAdapter.LoadDevices(metaObject.ProjectHandle, true, false).ToList();
					_deviceBindingsDigitalInputsQuery = deviceBindings.Where(device => device.MetaObject.ParentObjectGuid == metaObject.ObjectGuid || device.MetaObject.ObjectGuid == metaObject.ObjectGuid).ToList();
					#endregion

					// Existing bindings win, so defaults are never written over a connector that
					// already has bindings.
					if (_deviceBindingsDigitalInputsQuery is not null
						&& _deviceBindingsDigitalInputsQuery.Any())
					{
						break;
					}

					#region Set New Values In Device Bindings
					// Replaces the empty loaded list with new bindings, one per default mapping; a
					// null _digitalInputs yields none.
					_deviceBindingsDigitalInputsQuery = new List<IDeviceBinding>();
					foreach (var item in _digitalInputs ?? Enumerable.Empty<MappingsDefaultValues>())
					{
						CommonIoMappingsDigitalInputsBinding commonIoMappingsDigitalInputsBinding = new CommonIoMappingsDigitalInputsBinding();
						// Picks the concrete binding class that the chosen type is assignable to;
						// if none matches, the base CommonIoMappingsDigitalInputsBinding instance
						// created above is used.
						if (typeof(NX3003IoMappingsDigitalInputsBinding).IsAssignableFrom(_digitalInputsType))
						{
							commonIoMappingsDigitalInputsBinding = new NX3003IoMappingsDigitalInputsBinding();
						}
						else if (typeof(XP300IoMappingsDigitalInputsBinding).IsAssignableFrom(_digitalInputsType))
						{
							commonIoMappingsDigitalInputsBinding = new XP300IoMappingsDigitalInputsBinding();
						}
						else if (typeof(XP315IoMappingsDigitalInputsBinding).IsAssignableFrom(_digitalInputsType))
						{
							commonIoMappingsDigitalInputsBinding = new XP315IoMappingsDigitalInputsBinding();
						}
						else if (typeof(XP325IoMappingsDigitalInputsBinding).IsAssignableFrom(_digitalInputsType))
						{
							commonIoMappingsDigitalInputsBinding = new XP325IoMappingsDigitalInputsBinding();
						}
						else if (typeof(NL717IoMappingsDigitalInputsBinding).IsAssignableFrom(_digitalInputsType))
						{
							commonIoMappingsDigitalInputsBinding = new NL717IoMappingsDigitalInputsBinding();
						}
						else if (typeof(XP340IoMappingsDigitalInputsBinding).IsAssignableFrom(_digitalInputsType))
						{
							commonIoMappingsDigitalInputsBinding = new XP340IoMappingsDigitalInputsBinding();
						}
						else if (typeof(XP35xIoMappingsDigitalInputsBinding).IsAssignableFrom(_digitalInputsType))
						{
							commonIoMappingsDigitalInputsBinding = new XP35xIoMappingsDigitalInputsBinding();
						}
						// Attaches the binding to the connector's meta object before its fields
						// are filled.
						commonIoMappingsDigitalInputsBinding.SetDeviceBinding(metaObject);
						commonIoMappingsDigitalInputsBinding.ChannelName = item.ChannelName;
						commonIoMappingsDigitalInputsBinding.Description = item.Description;
						commonIoMappingsDigitalInputsBinding.Index = item.Index;
						commonIoMappingsDigitalInputsBinding.VariableName = item.VariableName;
						_deviceBindingsDigitalInputsQuery.Add(commonIoMappingsDigitalInputsBinding);
					}
					#endregion


					// With no defaults there is nothing to save, so the loop ends with an empty
					// query list.
					if (_deviceBindingsDigitalInputsQuery is null
						|| !_deviceBindingsDigitalInputsQuery.Any())
					{
						break;
					}

					#region Save Devices
					// After saving, the loop runs again and reloads, so the query list ends up
					// holding the bindings as loaded from the project rather than the ones built
					// here.
					deviceAdapter.SaveDevices(_deviceBindingsDigitalInputsQuery, SaveMode.CreateNewIfMissing, true);
					#endregion

				} while (_deviceBindingsDigitalInputsQuery is not null && _deviceBindingsDigitalInputsQuery.Any());
			}
			#endregion

			#region Digital Outputs
			// Same steps as LoadDefaultDigitalInputs, reading ids from
			// DigitalOutputsFirstParameterId up to but not including 0x80000800 and generating
			// Q-prefixed names.
			void LoadDefaultDigitalOutputs(IParameterSet parameterSet)
			{
				if (_digitalOutputs is not null
					&& _digitalOutputs.Count > 0)
				{
					_digitalOutputs = null;
				}

				if (parameterSet is { })
				{
					foreach (IParameter parameter in parameterSet)
					{
						#region Get Values By Parameter Index Digital Outputs
						if (parameter.Id >= DigitalOutputsFirstParameterId
							&& parameter.Id < 0x80000800L && parameter.HasSubElements)
						{
							var mappingValues = new MappingsDefaultValues();
							for (int i = 0; i < parameter.SubElements.Count; i++)
							{
								IDataElement element = parameter.SubElements[i];
								if (element.Identifier.ToUpper() == "INDEX")
								{
									mappingValues.Index = int.Parse(element.Value);
								}
								else if (element.Identifier.ToUpper() == "VARIABLENAME")
								{
									mappingValues.VariableName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "CHANNELNAME")
								{
									mappingValues.ChannelName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "DESCRIPTION")
								{
									mappingValues.Description = RemoveSingleQuotes(element.Value);
								}
							}
							#endregion
							if (_digitalOutputs is null
								|| _digitalOutputs.Count == 0)
							{
								_digitalOutputs = new List<MappingsDefaultValues>();
							}
							_digitalOutputs.Add(mappingValues);
						}
					}
				}
				if (_digitalOutputs is null
					|| _digitalOutputs.Count == 0)
				{
					for (int i = 0; i < _maxCountDigitalOutputs; i++)
					{
						int bits = i;
						if (_isNextoExpress)
						{
							bits = int.Parse(Convert.ToString(i, 8));
						}
						var mappingValues = new MappingsDefaultValues();
						mappingValues.Index = i;
						// Outputs use the prefix Q with the same two-digit padding; with the octal
						// step, channel 9 gives Q11.
						mappingValues.VariableName = string.Format(CultureInfo.InvariantCulture, "Q{0:D2}", bits);
						mappingValues.ChannelName = string.Format(Resources.Strings.IntegratedIoGvl_Output, bits);
						mappingValues.Description = string.Format(Resources.Strings.IntegratedIoGvl_DigitalOutput, bits);

						if (_digitalOutputs is null
							|| _digitalOutputs.Count == 0)
						{
							_digitalOutputs = new List<MappingsDefaultValues>();
						}
						_digitalOutputs.Add(mappingValues);
					}
				}
			}

			// Same load, build, save and reload steps as UpdateDigitalInputs; this class list has
			// no NL717 entry, so such a type would use the base binding class.
			void UpdateDigitalOutputs(IMetaObject metaObject)
			{
				IDeviceAdapter deviceAdapter = AP.Deps.DeviceAdapterFactory.Create();
				deviceAdapter.AddDeviceBindType(_digitalOutputsType);

				do
				{
					#region Load Devices
					if (_deviceBindingsDigitalOutputsQuery is not null)
					{
						_deviceBindingsDigitalOutputsQuery = null;
					}
					var deviceBindings = deviceAdapter.LoadDevices(metaObject.ProjectHandle, true, false).ToList();
					_deviceBindingsDigitalOutputsQuery = deviceBindings.Where(device => device.MetaObject.ParentObjectGuid == metaObject.ObjectGuid || device.MetaObject.ObjectGuid == metaObject.ObjectGuid).ToList();
					#endregion

					if (_deviceBindingsDigitalOutputsQuery is not null
						&& _deviceBindingsDigitalOutputsQuery.Any())
					{
						break;
					}

					#region Set New Values In Device Bindings
					_deviceBindingsDigitalOutputsQuery = new List<IDeviceBinding>();
					foreach (var item in _digitalOutputs ?? Enumerable.Empty<MappingsDefaultValues>())
					{
						CommonIoMappingsDigitalOutputsBinding commonIoMappingsDigitalOutputsBinding = new CommonIoMappingsDigitalOutputsBinding();
						if (typeof(NX3003IoMappingsDigitalOutputsBinding).IsAssignableFrom(_digitalOutputsType))
						{
							commonIoMappingsDigitalOutputsBinding = new NX3003IoMappingsDigitalOutputsBinding();
						}
						else if (typeof(XP300IoMappingsDigitalOutputsBinding).IsAssignableFrom(_digitalOutputsType))
						{
							commonIoMappingsDigitalOutputsBinding = new XP300IoMappingsDigitalOutputsBinding();
						}
						else if (typeof(XP315IoMappingsDigitalOutputsBinding).IsAssignableFrom(_digitalOutputsType))
						{
							commonIoMappingsDigitalOutputsBinding = new XP315IoMappingsDigitalOutputsBinding();
						}
						else if (typeof(XP325IoMappingsDigitalOutputsBinding).IsAssignableFrom(_digitalOutputsType))
						{
							commonIoMappingsDigitalOutputsBinding = new XP325IoMappingsDigitalOutputsBinding();
						}
						else if (typeof(XP340IoMappingsDigitalOutputsBinding).IsAssignableFrom(_digitalOutputsType))
						{
							commonIoMappingsDigitalOutputsBinding = new XP340IoMappingsDigitalOutputsBinding();
						}
						else if (typeof(XP35xIoMappingsDigitalOutputsBinding).IsAssignableFrom(_digitalOutputsType))
						{
							commonIoMappingsDigitalOutputsBinding = new XP35xIoMappingsDigitalOutputsBinding();
						}
						commonIoMappingsDigitalOutputsBinding.SetDeviceBinding(metaObject);
						commonIoMappingsDigitalOutputsBinding.ChannelName = item.ChannelName;
						commonIoMappingsDigitalOutputsBinding.Description = item.Description;
						commonIoMappingsDigitalOutputsBinding.Index = item.Index;
						commonIoMappingsDigitalOutputsBinding.VariableName = item.VariableName;
						commonIoMappingsDigitalOutputsBinding.SetDeviceBinding(metaObject);
						_deviceBindingsDigitalOutputsQuery.Add(commonIoMappingsDigitalOutputsBinding);
					}
					#endregion


					if (_deviceBindingsDigitalOutputsQuery is null
						|| !_deviceBindingsDigitalOutputsQuery.Any())
					{
						break;
					}

					#region Save Devices
					deviceAdapter.SaveDevices(_deviceBindingsDigitalOutputsQuery, SaveMode.CreateNewIfMissing, true);
					#endregion

				} while (_deviceBindingsDigitalOutputsQuery is not null && _deviceBindingsDigitalOutputsQuery.Any());
			}
			#endregion

			#region Analog Inputs
			// Analog input variant: ids from AnalogInputsFirstParameterId up to but not including
			// 0x80000880, and names of the form AIn with no zero padding.
			void LoadDefaultAnalogInputs(IParameterSet parameterSet)
			{
				if (_analogInputs is not null
					&& _analogInputs.Count > 0)
				{
					_analogInputs = null;
				}

				if (parameterSet is { })
				{
					foreach (IParameter parameter in parameterSet)
					{
						#region Get Values By Parameter Index Analog Inputs
						if (parameter.Id >= AnalogInputsFirstParameterId
							&& parameter.Id < 0x80000880L && parameter.HasSubElements)
						{
							var mappingValues = new MappingsDefaultValues();
							for (int i = 0; i < parameter.SubElements.Count; i++)
							{
								IDataElement element = parameter.SubElements[i];
								if (element.Identifier.ToUpper() == "INDEX")
								{
									mappingValues.Index = int.Parse(element.Value);
								}
								else if (element.Identifier.ToUpper() == "VARIABLENAME")
								{
									mappingValues.VariableName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "CHANNELNAME")
								{
									mappingValues.ChannelName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "DESCRIPTION")
								{
									mappingValues.Description = RemoveSingleQuotes(element.Value);
								}
							}
							#endregion
							if (_analogInputs is null
								|| _analogInputs.Count == 0)
							{
								_analogInputs = new List<MappingsDefaultValues>();
							}
							_analogInputs.Add(mappingValues);
						}
					}
				}
				if (_analogInputs is null
					|| _analogInputs.Count == 0)
				{
					for (int i = 0; i < _maxCountAnalogInputs; i++)
					{
						int bits = i;
						if (_isNextoExpress)
						{
							bits = int.Parse(Convert.ToString(i, 8));
						}
						var mappingValues = new MappingsDefaultValues();
						mappingValues.Index = i;
						// No padding here: channel 2 gives AI2, and channel 8 gives AI10 when the
						// octal step applies; the channel name and description share one resource
						// format.
						mappingValues.VariableName = string.Format(CultureInfo.InvariantCulture, "AI{0}", bits);
						mappingValues.ChannelName = string.Format(Resources.Strings.IntegratedIoGvl_AnalogInput, bits);
						mappingValues.Description = string.Format(Resources.Strings.IntegratedIoGvl_AnalogInput, bits);

						if (_analogInputs is null
							|| _analogInputs.Count == 0)
						{
							_analogInputs = new List<MappingsDefaultValues>();
						}
						_analogInputs.Add(mappingValues);
					}
				}
			}

			// Unlike the other kinds, no base instance is created here: a type that matches none
			// of the listed classes produces no binding, so the list stays empty and nothing is
			// saved.
			void UpdateAnalogInputs(IMetaObject metaObject)
			{
				IDeviceAdapter deviceAdapter = AP.Deps.DeviceAdapterFactory.Create();
				deviceAdapter.AddDeviceBindType(_analogInputsType);

				do
				{
					#region Load Devices
					if (_deviceBindingsAnalogInputsQuery is not null)
					{
						_deviceBindingsAnalogInputsQuery = null;
					}
					var deviceBindings = deviceAdapter.LoadDevices(metaObject.ProjectHandle, true, false).ToList();
					_deviceBindingsAnalogInputsQuery = deviceBindings.Where(device => device.MetaObject.ParentObjectGuid == metaObject.ObjectGuid || device.MetaObject.ObjectGuid == metaObject.ObjectGuid).ToList();
					#endregion

					if (_deviceBindingsAnalogInputsQuery is not null
						&& _deviceBindingsAnalogInputsQuery.Any())
					{
						break;
					}

					#region Set New Values In Device Bindings
					_deviceBindingsAnalogInputsQuery = new List<IDeviceBinding>();
					foreach (var item in _analogInputs ?? Enumerable.Empty<MappingsDefaultValues>())
					{
						CommonIoMappingsAnalogInputsBinding commonIoMappingsAnalogInputsBinding = null;
						if (typeof(XP315IoMappingsAnalogInputsBinding).IsAssignableFrom(_analogInputsType))
						{
							commonIoMappingsAnalogInputsBinding = new XP315IoMappingsAnalogInputsBinding();
						}
						else if (typeof(XP325IoMappingsAnalogInputsBinding).IsAssignableFrom(_analogInputsType))
						{
							commonIoMappingsAnalogInputsBinding = new XP325IoMappingsAnalogInputsBinding();
						}
						else if (typeof(XP340IoMappingsAnalogInputsBinding).IsAssignableFrom(_analogInputsType))
						{
							commonIoMappingsAnalogInputsBinding = new XP340IoMappingsAnalogInputsBinding();
						}
						else if (typeof(XP35xIoMappingsAnalogInputsBinding).IsAssignableFrom(_analogInputsType))
						{
							commonIoMappingsAnalogInputsBinding = new XP35xIoMappingsAnalogInputsBinding();
						}
						else if (typeof(NL717IoMappingsAnalogInputsBinding).IsAssignableFrom(_analogInputsType))
						{
							commonIoMappingsAnalogInputsBinding = new NL717IoMappingsAnalogInputsBinding();
						}
						if (commonIoMappingsAnalogInputsBinding is not null)
						{
							commonIoMappingsAnalogInputsBinding.SetDeviceBinding(metaObject);
							commonIoMappingsAnalogInputsBinding.ChannelName = item.ChannelName;
							commonIoMappingsAnalogInputsBinding.Description = item.Description;
							commonIoMappingsAnalogInputsBinding.Index = item.Index;
							commonIoMappingsAnalogInputsBinding.VariableName = item.VariableName;
							_deviceBindingsAnalogInputsQuery.Add(commonIoMappingsAnalogInputsBinding);
						}
					}
					#endregion


					if (_deviceBindingsAnalogInputsQuery is null
						|| !_deviceBindingsAnalogInputsQuery.Any())
					{
						break;
					}

					#region Save Devices
					deviceAdapter.SaveDevices(_deviceBindingsAnalogInputsQuery, SaveMode.CreateNewIfMissing, true);
					#endregion

				} while (_deviceBindingsAnalogInputsQuery is not null && _deviceBindingsAnalogInputsQuery.Any());
			}
			#endregion

			#region Analog Outputs
			// Analog output variant: ids from AnalogOutputsFirstParameterId up to but not
			// including 0x80000900, and names of the form AOn formatted with the invariant
			// culture.
			void LoadDefaultAnalogOutputs(IParameterSet parameterSet)
			{
				if (_analogOutputs is not null
					&& _analogOutputs.Count > 0)
				{
					_analogOutputs = null;
				}

				if (parameterSet is { })
				{
					foreach (IParameter parameter in parameterSet)
					{
						#region Get Values By Parameter Index Analog Outputs
						if (parameter.Id >= AnalogOutputsFirstParameterId
							&& parameter.Id < 0x80000900L && parameter.HasSubElements)
						{
							var mappingValues = new MappingsDefaultValues();
							for (int i = 0; i < parameter.SubElements.Count; i++)
							{
								IDataElement element = parameter.SubElements[i];
								if (element.Identifier.ToUpper() == "INDEX")
								{
									mappingValues.Index = int.Parse(element.Value);
								}
								else if (element.Identifier.ToUpper() == "VARIABLENAME")
								{
									mappingValues.VariableName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "CHANNELNAME")
								{
									mappingValues.ChannelName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "DESCRIPTION")
								{
									mappingValues.Description = RemoveSingleQuotes(element.Value);
								}
							}
							#endregion
							if (_analogOutputs is null
								|| _analogOutputs.Count == 0)
							{
								_analogOutputs = new List<MappingsDefaultValues>();
							}
							_analogOutputs.Add(mappingValues);
						}
					}
				}
				if (_analogOutputs is null
					|| _analogOutputs.Count == 0)
				{
					for (int i = 0; i < _maxCountAnalogOutputs; i++)
					{
						int bits = i;
						if (_isNextoExpress)
						{
							bits = int.Parse(Convert.ToString(i, 8));
						}
						var mappingValues = new MappingsDefaultValues();
						mappingValues.Index = i;
						// Channel 1 gives AO1, and channel 8 gives AO10 when the octal step
						// applies.
						mappingValues.VariableName = string.Format(cultureInfo, "AO{0}", bits);
						mappingValues.ChannelName = string.Format(cultureInfo, Resources.Strings.IntegratedIoGvl_AnalogOutput, bits);
						mappingValues.Description = string.Format(cultureInfo, Resources.Strings.IntegratedIoGvl_AnalogOutput, bits);

						if (_analogOutputs is null
							|| _analogOutputs.Count == 0)
						{
							_analogOutputs = new List<MappingsDefaultValues>();
						}
						_analogOutputs.Add(mappingValues);
					}
				}
			}

			// Same load, build, save and reload steps as UpdateDigitalInputs, for the analog
			// output type.
			void UpdateAnalogOutputs(IMetaObject metaObject)
			{
				IDeviceAdapter deviceAdapter = AP.Deps.DeviceAdapterFactory.Create();
				deviceAdapter.AddDeviceBindType(_analogOutputsType);

				do
				{
					#region Load Devices
					if (_deviceBindingsAnalogOutputsQuery is not null)
					{
						_deviceBindingsAnalogOutputsQuery = null;
					}
					var deviceBindings = deviceAdapter.LoadDevices(metaObject.ProjectHandle, true, false).ToList();
					_deviceBindingsAnalogOutputsQuery = deviceBindings.Where(device => device.MetaObject.ParentObjectGuid == metaObject.ObjectGuid || device.MetaObject.ObjectGuid == metaObject.ObjectGuid).ToList();
					#endregion

					if (_deviceBindingsAnalogOutputsQuery is not null
						&& _deviceBindingsAnalogOutputsQuery.Any())
					{
						break;
					}

					#region Set New Values In Device Bindings
					_deviceBindingsAnalogOutputsQuery = new List<IDeviceBinding>();
					foreach (var item in _analogOutputs ?? Enumerable.Empty<MappingsDefaultValues>())
					{
						// Only XP325 and XP340 have dedicated analog output classes; any other
						// type uses the base class created here.
						CommonIoMappingsAnalogOutputsBinding commonIoMappingsAnalogOutputsBinding = new CommonIoMappingsAnalogOutputsBinding();
						if (typeof(XP325IoMappingsAnalogOutputsBinding).IsAssignableFrom(_analogOutputsType))
						{
							commonIoMappingsAnalogOutputsBinding = new XP325IoMappingsAnalogOutputsBinding();
						}
						else if (typeof(XP340IoMappingsAnalogOutputsBinding).IsAssignableFrom(_analogOutputsType))
						{
							commonIoMappingsAnalogOutputsBinding = new XP340IoMappingsAnalogOutputsBinding();
						}
						commonIoMappingsAnalogOutputsBinding.SetDeviceBinding(metaObject);
						commonIoMappingsAnalogOutputsBinding.ChannelName = item.ChannelName;
						commonIoMappingsAnalogOutputsBinding.Description = item.Description;
						commonIoMappingsAnalogOutputsBinding.Index = item.Index;
						commonIoMappingsAnalogOutputsBinding.VariableName = item.VariableName;
						commonIoMappingsAnalogOutputsBinding.SetDeviceBinding(metaObject);
						_deviceBindingsAnalogOutputsQuery.Add(commonIoMappingsAnalogOutputsBinding);
					}
					#endregion


					if (_deviceBindingsAnalogOutputsQuery is null
						|| !_deviceBindingsAnalogOutputsQuery.Any())
					{
						break;
					}

					#region Save Devices
					deviceAdapter.SaveDevices(_deviceBindingsAnalogOutputsQuery, SaveMode.CreateNewIfMissing, true);
					#endregion

				} while (_deviceBindingsAnalogOutputsQuery is not null && _deviceBindingsAnalogOutputsQuery.Any());
			}
			#endregion

			#region Rtd Inputs
			// RTD variant: ids from RtdInputsFirstParameterId up to but not including 0x80000980,
			// and names of the form RIn.
			void LoadDefaultRtdInputs(IParameterSet parameterSet)
			{
				if (_rtdInputs is not null
					&& _rtdInputs.Count > 0)
				{
					_rtdInputs = null;
				}

				if (parameterSet is { })
				{
					foreach (IParameter parameter in parameterSet)
					{
						#region Get Values By Parameter Index Rtd Inputs
						if (parameter.Id >= RtdInputsFirstParameterId
							&& parameter.Id < 0x80000980L && parameter.HasSubElements)
						{
							var mappingValues = new MappingsDefaultValues();
							for (int i = 0; i < parameter.SubElements.Count; i++)
							{
								IDataElement element = parameter.SubElements[i];
								if (element.Identifier.ToUpper() == "INDEX")
								{
									mappingValues.Index = int.Parse(element.Value);
								}
								else if (element.Identifier.ToUpper() == "VARIABLENAME")
								{
									mappingValues.VariableName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "CHANNELNAME")
								{
									mappingValues.ChannelName = RemoveSingleQuotes(element.Value);
								}
								else if (element.Identifier.ToUpper() == "DESCRIPTION")
								{
									mappingValues.Description = RemoveSingleQuotes(element.Value);
								}
							}
							#endregion
							if (_rtdInputs is null
								|| _rtdInputs.Count == 0)
							{
								_rtdInputs = new List<MappingsDefaultValues>();
							}
							_rtdInputs.Add(mappingValues);
						}
					}
				}
				if (_rtdInputs is null
					|| _rtdInputs.Count == 0)
				{
					for (int i = 0; i < _maxCountRtdInputs; i++)
					{
						int bits = i;
						if (_isNextoExpress)
						{
							bits = int.Parse(Convert.ToString(i, 8));
						}
						var mappingValues = new MappingsDefaultValues();
						mappingValues.Index = i;
						// Channel 10 gives RI12 when the octal step applies, and RI10 otherwise.
						mappingValues.VariableName = string.Format(cultureInfo, "RI{0}", bits);
						mappingValues.ChannelName = string.Format(cultureInfo, Resources.Strings.IntegratedIoGvl_RTD, bits);
						mappingValues.Description = string.Format(cultureInfo, Resources.Strings.IntegratedIoGvl_RTD, bits);

						if (_rtdInputs is null
							|| _rtdInputs.Count == 0)
						{
							_rtdInputs = new List<MappingsDefaultValues>();
						}
						_rtdInputs.Add(mappingValues);
					}
				}
			}

			// Same steps for the RTD input type; unmatched types fall back to the base RTD binding
			// class.
			void UpdateRtdInputs(IMetaObject metaObject)
			{
				IDeviceAdapter deviceAdapter = AP.Deps.DeviceAdapterFactory.Create();
				deviceAdapter.AddDeviceBindType(_rtdInputsType);

				do
				{
					#region Load Devices
					if (_deviceBindingsRtdInputsQuery is not null)
					{
						_deviceBindingsRtdInputsQuery = null;
					}
					var deviceBindings = deviceAdapter.LoadDevices(metaObject.ProjectHandle, true, false).ToList();
					_deviceBindingsRtdInputsQuery = deviceBindings.Where(device => device.MetaObject.ParentObjectGuid == metaObject.ObjectGuid || device.MetaObject.ObjectGuid == metaObject.ObjectGuid).ToList();
					#endregion

					if (_deviceBindingsRtdInputsQuery is not null
						&& _deviceBindingsRtdInputsQuery.Any())
					{
						break;
					}

					#region Set New Values In Device Bindings
					_deviceBindingsRtdInputsQuery = new List<IDeviceBinding>();
					foreach (var item in _rtdInputs ?? Enumerable.Empty<MappingsDefaultValues>())
					{
						CommonIoMappingsRtdInputsBinding commonIoMappingsRtdInputsBinding = new CommonIoMappingsRtdInputsBinding();
						if (typeof(XP315IoMappingsRtdInputsBinding).IsAssignableFrom(_rtdInputsType))
						{
							commonIoMappingsRtdInputsBinding = new XP315IoMappingsRtdInputsBinding();
						}
						else if (typeof(XP325IoMappingsRtdInputsBinding).IsAssignableFrom(_rtdInputsType))
						{
							commonIoMappingsRtdInputsBinding = new XP325IoMappingsRtdInputsBinding();
						}
						else if (typeof(XP340IoMappingsRtdInputsBinding).IsAssignableFrom(_rtdInputsType))
						{
							commonIoMappingsRtdInputsBinding = new XP340IoMappingsRtdInputsBinding();
						}
						else if (typeof(XP35xIoMappingsRtdInputsBinding).IsAssignableFrom(_rtdInputsType))
						{
							commonIoMappingsRtdInputsBinding = new XP35xIoMappingsRtdInputsBinding();
						}
						commonIoMappingsRtdInputsBinding.SetDeviceBinding(metaObject);
						commonIoMappingsRtdInputsBinding.ChannelName = item.ChannelName;
						commonIoMappingsRtdInputsBinding.Description = item.Description;
						commonIoMappingsRtdInputsBinding.Index = item.Index;
						commonIoMappingsRtdInputsBinding.VariableName = item.VariableName;
						commonIoMappingsRtdInputsBinding.SetDeviceBinding(metaObject);
						_deviceBindingsRtdInputsQuery.Add(commonIoMappingsRtdInputsBinding);
					}
					#endregion


					if (_deviceBindingsRtdInputsQuery is null
						|| !_deviceBindingsRtdInputsQuery.Any())
					{
						break;
					}

					#region Save Devices
					deviceAdapter.SaveDevices(_deviceBindingsRtdInputsQuery, SaveMode.CreateNewIfMissing, true);
					#endregion

				} while (_deviceBindingsRtdInputsQuery is not null && _deviceBindingsRtdInputsQuery.Any());
			}
			#endregion

			#region Get Referenced Device And Input Output
			// The device identification id chooses the binding types. Kinds a device has no type
			// for stay null and are skipped below: XP300 gets only digital types, and NL717 only
			// digital and analog inputs.
			var id = cpuDevice?.DeviceIdentification.Id;
			if (id == NX3003.DeviceIdentificationId)
			{
				// NX3003 is the only device whose generated default indices stay decimal.
				_isNextoExpress = false;
				_digitalInputsType = typeof(NX3003IoMappingsDigitalInputsBinding);
				_digitalOutputsType = typeof(NX3003IoMappingsDigitalOutputsBinding);
			}
			else if (id == XP300.DeviceIdentificationId)
			{
				_digitalInputsType = typeof(XP300IoMappingsDigitalInputsBinding);
				_digitalOutputsType = typeof(XP300IoMappingsDigitalOutputsBinding);
			}
			else if (id == XP315.DeviceIdentificationId)
			{
				_digitalInputsType = typeof(XP315IoMappingsDigitalInputsBinding);
				_digitalOutputsType = typeof(XP315IoMappingsDigitalOutputsBinding);
				_analogInputsType = typeof(XP315IoMappingsAnalogInputsBinding);
				_rtdInputsType = typeof(XP315IoMappingsRtdInputsBinding);
			}
			else if (id == XP325.DeviceIdentificationId)
			{
				_digitalInputsType = typeof(XP325IoMappingsDigitalInputsBinding);
				_digitalOutputsType = typeof(XP325IoMappingsDigitalOutputsBinding);
				_analogInputsType = typeof(XP325IoMappingsAnalogInputsBinding);
				_analogOutputsType = typeof(XP325IoMappingsAnalogOutputsBinding);
				_rtdInputsType = typeof(XP325IoMappingsRtdInputsBinding);
			}
			else if (id == XP340.DeviceIdentificationId)
			{
				_digitalInputsType = typeof(XP340IoMappingsDigitalInputsBinding);
				_digitalOutputsType = typeof(XP340IoMappingsDigitalOutputsBinding);
				_analogInputsType = typeof(XP340IoMappingsAnalogInputsBinding);
				_analogOutputsType = typeof(XP340IoMappingsAnalogOutputsBinding);
				_rtdInputsType = typeof(XP340IoMappingsRtdInputsBinding);
			}
			else if (XP35xDeviceMatch.IsDevice(id))
			{
				_digitalInputsType = typeof(XP35xIoMappingsDigitalInputsBinding);
				_digitalOutputsType = typeof(XP35xIoMappingsDigitalOutputsBinding);
				_analogInputsType = typeof(XP35xIoMappingsAnalogInputsBinding);
				_rtdInputsType = typeof(XP35xIoMappingsRtdInputsBinding);
			}
			else if (id == NL717.DeviceIdentificationId)
			{
				_digitalInputsType = typeof(NL717IoMappingsDigitalInputsBinding);
				_analogInputsType = typeof(NL717IoMappingsAnalogInputsBinding);
			}
			else
			{
				// No binding types are set, so none of the five blocks below runs.
				_shouldCreateDirectTags = false;
			}

			#endregion

			#region Digital Inputs
			// For each kind that has a type, the channel count is read first because LoadDefault
			// uses it for generated names, and the defaults are built before Update turns them
			// into bindings.
			if (_digitalInputsType != null)
			{
				_maxCountDigitalInputs = GetMaxCount(_digitalInputsType);
				// A null HostParameterSet makes LoadDefault go straight to generated names.
				LoadDefaultDigitalInputs(explicitConnector.HostParameterSet);
				UpdateDigitalInputs(explicitConnector.MetaObject);
			}
			#endregion

			#region Digital Outputs
			if (_digitalOutputsType != null)
			{
				_maxCountDigitalOutputs = GetMaxCount(_digitalOutputsType);
				LoadDefaultDigitalOutputs(explicitConnector.HostParameterSet);
				UpdateDigitalOutputs(explicitConnector.MetaObject);
			}
			#endregion

			#region Analog Inputs
			if (_analogInputsType != null)
			{
				_maxCountAnalogInputs = GetMaxCount(_analogInputsType);
				LoadDefaultAnalogInputs(explicitConnector.HostParameterSet);
				UpdateAnalogInputs(explicitConnector.MetaObject);
			}
			#endregion

			#region Analog Outputs
			if (_analogOutputsType != null)
			{
				_maxCountAnalogOutputs = GetMaxCount(_analogOutputsType);
				LoadDefaultAnalogOutputs(explicitConnector.HostParameterSet);
				UpdateAnalogOutputs(explicitConnector.MetaObject);
			}
			#endregion

			#region Rtd Inputs
			if (_rtdInputsType != null)
			{
				_maxCountRtdInputs = GetMaxCount(_rtdInputsType);
				LoadDefaultRtdInputs(explicitConnector.HostParameterSet);
				UpdateRtdInputs(explicitConnector.MetaObject);
			}
			#endregion
		}

		/// <summary>
		/// Determines whether [is integrated io gvl] [the specified meta object stub].
		/// </summary>
		/// <param name="metaObjectStub">The meta object stub.</param>
		/// <returns><c>true</c> if [is integrated io gvl] [the specified meta object stub]; otherwise, <c>false</c>.</returns>
		private bool IsIntegratedIoGvl(IMetaObjectStub metaObjectStub)
		{
			// Matches by type and name, not by guid, so the registered protection rule covers any
			// GVL object named IntegratedIO.
			return typeof(IGVLObject).IsAssignableFrom(metaObjectStub.ObjectType)
				&& metaObjectStub.Name == IntegratedIoGvlName;
		}

		/// <summary>
		/// Sets the content of the variable declaration.
		/// </summary>
		/// <param name="varDeclObject">The variable declaration object.</param>
		/// <param name="content">The content.</param>
		/// <returns><c>true</c> if there are changes, <c>false</c> otherwise.</returns>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: Fix and remove this when possible.")]
		private bool SetVarDeclContent(IVarDeclObject varDeclObject, string content)
		{
			// The declaration object must also be an ITextVarDeclObject, otherwise the cast throws
			// InvalidCastException.
			var textDocument = ((ITextVarDeclObject)varDeclObject).TextDocument;

			// Returns false and leaves the document alone when the text already matches ordinally,
			// so callers can skip saving.
			if (string.CompareOrdinal(textDocument.Text, content) == 0)
			{
				return false;
			}

			textDocument.Text = content;

			return true;
		}

		/// <summary>
		/// Generates the GVL.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
		[SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
		private void Declare()
		{
			#region Local Functions

			// Appends one reference tag per digital input binding, each pointing at a bit of the
			// structure variable whose name is passed in, then a blank line. The other
			// DeclarationBlock functions do the same for their kinds.
			void DeclarationBlockTDigitalInputs(string variableName)
			{
				#region Digital Inputs
				// Iterates the bindings passed to the constructor, not the Query lists that
				// InsertDefaultData fills.
				foreach (var deviceBinding in _deviceBindingsDigitalInputs)
				{
					// When true, the index goes through its octal digits; only NX3003 bindings set
					// it to false and keep the raw index.
					bool useDecimal = true;
					CommonIoMappingsDigitalInputsBinding commonIoMappingsDigitalInputsBinding = deviceBinding as CommonIoMappingsDigitalInputsBinding;
					if (deviceBinding is NX3003IoMappingsDigitalInputsBinding)
					{
						commonIoMappingsDigitalInputsBinding = deviceBinding as NX3003IoMappingsDigitalInputsBinding;
						useDecimal = false;
					}
					else if (deviceBinding is XP300IoMappingsDigitalInputsBinding)
					{
						commonIoMappingsDigitalInputsBinding = deviceBinding as XP300IoMappingsDigitalInputsBinding;
					}
					else if (deviceBinding is XP315IoMappingsDigitalInputsBinding)
					{
						commonIoMappingsDigitalInputsBinding = deviceBinding as XP315IoMappingsDigitalInputsBinding;
					}
					else if (deviceBinding is XP325IoMappingsDigitalInputsBinding)
					{
						commonIoMappingsDigitalInputsBinding = deviceBinding as XP325IoMappingsDigitalInputsBinding;
					}
					else if (deviceBinding is XP340IoMappingsDigitalInputsBinding)
					{
						commonIoMappingsDigitalInputsBinding = deviceBinding as XP340IoMappingsDigitalInputsBinding;
					}
					else if (deviceBinding is XP35xIoMappingsDigitalInputsBinding)
					{
						commonIoMappingsDigitalInputsBinding = deviceBinding as XP35xIoMappingsDigitalInputsBinding;
					}
					else if (deviceBinding is NL717IoMappingsDigitalInputsBinding)
					{
						commonIoMappingsDigitalInputsBinding = deviceBinding as NL717IoMappingsDigitalInputsBinding;
					}
					#region TYPE
					// The tag type is "REFERENCE TO " followed by the binding's DataType.
					var type = string.Format(CultureInfo.InvariantCulture, "REFERENCE TO {0}", commonIoMappingsDigitalInputsBinding.DataType);
					#endregion
					#region INITIAL_VALUE
					var bit = commonIoMappingsDigitalInputsBinding.Index;
					if (useDecimal)
					{
						// Index 10 becomes 12, so the tag is initialised to "<structure>.I12"; an
						// NX3003 binding with index 10 gives "<structure>.I10".
						bit = int.Parse(Convert.ToString(commonIoMappingsDigitalInputsBinding.Index, 8));
					}
					var initialValue = string.Format(CultureInfo.InvariantCulture, "{0}.I{1:D2}", variableName, bit);
					#endregion
					#region COMMENTARY
					// An empty description gives no comment, and AddVariable then stores an empty
					// comment part.
					string commentary = null;
					if (!string.IsNullOrEmpty(commonIoMappingsDigitalInputsBinding.Description))
					{
						commentary = commonIoMappingsDigitalInputsBinding.Description;
					}
					#endregion
					// AddVariable validates the name and throws on an empty or invalid one, which
					// aborts the whole of Declare.
					AddVariable(commonIoMappingsDigitalInputsBinding.VariableName, type, initialValue, commentary);
				}
				AddNewLine();
				#endregion
			}

			void DeclarationBlockTDigitalOutputs(string variableName)
			{
				#region Digital Outputs
				foreach (var deviceBinding in _deviceBindingsDigitalOutputs)
				{
					bool useDecimal = true;
					// A binding of none of the listed classes leaves this fresh base instance in
					// place, so the instance's own values are written instead of the binding's.
					CommonIoMappingsDigitalOutputsBinding commonIoMappingsDigitalOutputsBinding = new CommonIoMappingsDigitalOutputsBinding();
					if (deviceBinding is NX3003IoMappingsDigitalOutputsBinding)
					{
						commonIoMappingsDigitalOutputsBinding = deviceBinding as NX3003IoMappingsDigitalOutputsBinding;
						useDecimal = false;
					}
					else if (deviceBinding is XP300IoMappingsDigitalOutputsBinding)
					{
						commonIoMappingsDigitalOutputsBinding = deviceBinding as XP300IoMappingsDigitalOutputsBinding;
					}
					else if (deviceBinding is XP315IoMappingsDigitalOutputsBinding)
					{
						commonIoMappingsDigitalOutputsBinding = deviceBinding as XP315IoMappingsDigitalOutputsBinding;
					}
					else if (deviceBinding is XP325IoMappingsDigitalOutputsBinding)
					{
						commonIoMappingsDigitalOutputsBinding = deviceBinding as XP325IoMappingsDigitalOutputsBinding;
					}
					else if (deviceBinding is XP340IoMappingsDigitalOutputsBinding)
					{
						commonIoMappingsDigitalOutputsBinding = deviceBinding as XP340IoMappingsDigitalOutputsBinding;
					}
					else if (deviceBinding is XP35xIoMappingsDigitalOutputsBinding)
					{
						commonIoMappingsDigitalOutputsBinding = deviceBinding as XP35xIoMappingsDigitalOutputsBinding;
					}
					#region TYPE
					var type = string.Format(CultureInfo.InvariantCulture, "REFERENCE TO {0}", commonIoMappingsDigitalOutputsBinding.DataType);
					#endregion
					#region INITIAL_VALUE
					var bit = commonIoMappingsDigitalOutputsBinding.Index;
					if (useDecimal)
					{
						bit = int.Parse(Convert.ToString(commonIoMappingsDigitalOutputsBinding.Index, 8));
					}
					var initialValue = string.Format(CultureInfo.InvariantCulture, "{0}.Q{1:D2}", variableName, bit);
					#endregion
					#region COMMENTARY
					string commentary = null;
					if (!string.IsNullOrEmpty(commonIoMappingsDigitalOutputsBinding.Description))
					{
						commentary = commonIoMappingsDigitalOutputsBinding.Description;
					}
					#endregion
					AddVariable(commonIoMappingsDigitalOutputsBinding.VariableName, type, initialValue, commentary);
				}
				AddNewLine();
				#endregion
			}

			// Analog input tags point at "<structure>.AI<n>". There is no NX3003 case here, so
			// every index goes through the octal step.
			void DeclarationBlockTAnalogInputs(string variableName)
			{
				#region Analog Inputs
				foreach (var deviceBinding in _deviceBindingsAnalogInputs)
				{
					CommonIoMappingsAnalogInputsBinding commonIoMappingsAnalogInputsBinding = new CommonIoMappingsAnalogInputsBinding();
					if (deviceBinding is XP315IoMappingsAnalogInputsBinding)
					{
						commonIoMappingsAnalogInputsBinding = deviceBinding as XP315IoMappingsAnalogInputsBinding;
					}
					else if (deviceBinding is XP325IoMappingsAnalogInputsBinding)
					{
						commonIoMappingsAnalogInputsBinding = deviceBinding as XP325IoMappingsAnalogInputsBinding;
					}
					else if (deviceBinding is XP340IoMappingsAnalogInputsBinding)
					{
						commonIoMappingsAnalogInputsBinding = deviceBinding as XP340IoMappingsAnalogInputsBinding;
					}
					else if (deviceBinding is XP35xIoMappingsAnalogInputsBinding)
					{
						commonIoMappingsAnalogInputsBinding = deviceBinding as XP35xIoMappingsAnalogInputsBinding;
					}
					else if (deviceBinding is NL717IoMappingsAnalogInputsBinding)
					{
						commonIoMappingsAnalogInputsBinding = deviceBinding as NL717IoMappingsAnalogInputsBinding;
					}
					#region TYPE
					var type = string.Format(CultureInfo.InvariantCulture, "REFERENCE TO {0}", commonIoMappingsAnalogInputsBinding.DataType);
					#endregion
					#region INITIAL_VALUE
					// Index 9 gives AI11 and index 3 gives AI3.
					var index = int.Parse(Convert.ToString(commonIoMappingsAnalogInputsBinding.Index, 8));
					var initialValue = string.Format(CultureInfo.InvariantCulture, "{0}.AI{1}", variableName, index);
					#endregion
					#region COMMENTARY
					string commentary = null;
					if (!string.IsNullOrEmpty(commonIoMappingsAnalogInputsBinding.Description))
					{
						commentary = commonIoMappingsAnalogInputsBinding.Description;
					}
					#endregion
					AddVariable(commonIoMappingsAnalogInputsBinding.VariableName, type, initialValue, commentary);
				}
				AddNewLine();
				#endregion
			}

			// Analog output tags point at "<structure>.AO<n>"; index 3 gives AO3 and index 8 gives
			// AO10.
			void DeclarationBlockTAnalogOutputs(string variableName)
			{
				#region Analog Outputs
				foreach (var deviceBinding in _deviceBindingsAnalogOutputs)
				{
					CommonIoMappingsAnalogOutputsBinding commonIoMappingsAnalogOutputsBinding = new CommonIoMappingsAnalogOutputsBinding();
					if (deviceBinding is XP325IoMappingsAnalogOutputsBinding)
					{
						commonIoMappingsAnalogOutputsBinding = deviceBinding as XP325IoMappingsAnalogOutputsBinding;
					}
					else if (deviceBinding is XP340IoMappingsAnalogOutputsBinding)
					{
						commonIoMappingsAnalogOutputsBinding = deviceBinding as XP340IoMappingsAnalogOutputsBinding;
					}
					#region TYPE
					var type = string.Format(CultureInfo.InvariantCulture, "REFERENCE TO {0}", commonIoMappingsAnalogOutputsBinding.DataType);
					#endregion
					#region INITIAL_VALUE
					var index = int.Parse(Convert.ToString(commonIoMappingsAnalogOutputsBinding.Index, 8));
					var initialValue = string.Format(CultureInfo.InvariantCulture, "{0}.AO{1}", variableName, index);
					#endregion
					#region COMMENTARY
					string commentary = null;
					if (!string.IsNullOrEmpty(commonIoMappingsAnalogOutputsBinding.Description))
					{
						commentary = commonIoMappingsAnalogOutputsBinding.Description;
					}
					#endregion
					AddVariable(commonIoMappingsAnalogOutputsBinding.VariableName, type, initialValue, commentary);
				}
				AddNewLine();
				#endregion
			}

			// RTD tags point at "<structure>.RI<n>"; index 8 gives RI10.
			void DeclarationBlockTRtdInputs(string variableName)
			{
				#region RTD Inputs
				foreach (var deviceBinding in _deviceBindingsRtdInputs)
				{
					CommonIoMappingsRtdInputsBinding commonIoMappingsRtdInputsBinding = new CommonIoMappingsRtdInputsBinding();
					if (deviceBinding is XP315IoMappingsRtdInputsBinding)
					{
						commonIoMappingsRtdInputsBinding = deviceBinding as XP315IoMappingsRtdInputsBinding;
					}
					else if (deviceBinding is XP325IoMappingsRtdInputsBinding)
					{
						commonIoMappingsRtdInputsBinding = deviceBinding as XP325IoMappingsRtdInputsBinding;
					}
					else if (deviceBinding is XP340IoMappingsRtdInputsBinding)
					{
						commonIoMappingsRtdInputsBinding = deviceBinding as XP340IoMappingsRtdInputsBinding;
					}
					else if (deviceBinding is XP35xIoMappingsRtdInputsBinding)
					{
						commonIoMappingsRtdInputsBinding = deviceBinding as XP35xIoMappingsRtdInputsBinding;
					}
					#region TYPE
					var type = string.Format(CultureInfo.InvariantCulture, "REFERENCE TO {0}", commonIoMappingsRtdInputsBinding.DataType);
					#endregion
					#region INITIAL_VALUE
					var index = int.Parse(Convert.ToString(commonIoMappingsRtdInputsBinding.Index, 8));
					var initialValue = string.Format(CultureInfo.InvariantCulture, "{0}.RI{1}", variableName, index);
					#endregion
					#region COMMENTARY
					string commentary = null;
					if (!string.IsNullOrEmpty(commonIoMappingsRtdInputsBinding.Description))
					{
						commentary = commonIoMappingsRtdInputsBinding.Description;
					}
					#endregion
					AddVariable(commonIoMappingsRtdInputsBinding.VariableName, type, initialValue, commentary);
				}
				AddNewLine();
				#endregion
			}
			#endregion

			try
			{
				#region Generate Structured Tags
				// The direct-tag section starts after the structure variables with its own blank
				// line and heading.
				AddNewLine();
				AddCommentary("Direct tags for I/O points");

				// Iterates over a snapshot because the DeclarationBlock functions append to
				// _declarationsGvl, and enumerating the live list while adding would throw
				// InvalidOperationException. Only entries present before this loop are scanned,
				// that is, the structure variables and headings.
				foreach (var variablesParts in _declarationsGvl.ToArray())
				{
					if (variablesParts.Length == VariablePartsLength)
					{
						var variableName = variablesParts[0];
						var type = variablesParts[1];

						// The prefix of the structure type chooses the block, and a null binding
						// list skips its kind.
						if (type.StartsWith("T_DIGITAL_INPUTS") && _deviceBindingsDigitalInputs != null)
						{
							DeclarationBlockTDigitalInputs(variableName);
						}
						else if (type.StartsWith("T_DIGITAL_OUTPUTS") && _deviceBindingsDigitalOutputs != null)
						{
							DeclarationBlockTDigitalOutputs(variableName);
						}
						else if (type.StartsWith("T_ANALOG_INPUTS") && _deviceBindingsAnalogInputs != null)
						{
							DeclarationBlockTAnalogInputs(variableName);
						}
						else if (type.StartsWith("T_ANALOG_OUTPUTS") && _deviceBindingsAnalogOutputs != null)
						{
							DeclarationBlockTAnalogOutputs(variableName);
						}
						else if (type.StartsWith("T_RTD_INPUTS") && _deviceBindingsRtdInputs != null)
						{
							DeclarationBlockTRtdInputs(variableName);
						}
					}
				}
				#endregion

				#region Add Tabs And Get The Lengths
				// Column widths: the range covers indices 0 to 2 only, so lengths holds the
				// longest name, type and initial-value parts, while lengths[3] stays 0.
				var lengths = new int[VariablePartsLength];

				foreach (var variablesParts in _declarationsGvl)
				{
					if (variablesParts.Length == VariablePartsLength)
					{
						foreach (var i in Enumerable.Range(0, lengths.Length - 1))
						{
							lengths[i] = Math.Max(lengths[i], variablesParts[i].Length);
						}
					}
				}
				#endregion

				#region Creates The Content Of The GVL
				// Rebuilt from scratch, so repeated runs do not duplicate lines.
				_contentGvl = new List<string>();
				_contentGvl.Add(StartGvl);

				// Entries are written in the order they were added: heading and structure
				// variables first, then the direct-tag heading, and each kind's tags followed by a
				// blank line.
				foreach (var variablesParts in _declarationsGvl)
				{
					if (variablesParts.Length == VariablePartsLength)
					{
						var variableName = variablesParts[0];
						var type = variablesParts[1];
						var initialValue = variablesParts[2];
						var commentary = variablesParts[3];

						bool existsInitialValue = (!string.IsNullOrEmpty(initialValue));

						var firstLength = lengths[0];
						// Without an initial value the type is not padded, so the semicolon
						// follows it directly.
						var secondLength = (existsInitialValue ? lengths[1] : type.Length);

						// Produces "name : type := value;" with the name padded to the widest name
						// and, when a value exists, the type padded to the widest type.
						var content = string.Format(CultureInfo.InvariantCulture, "{0} : {1}{2};", variableName.PadRight(firstLength), type.PadRight(secondLength), initialValue);
						// Always works out to lengths[0] + lengths[1] + lengths[2] + 4 (for " : "
						// and ";"), so every comment starts in the same column. For example,
						// widths 5, 10 and 8 give column 27; "DI" of type "T_X" without a value
						// makes "DI    : T_X;" (12 characters), which is padded to 27 before its "
						// // ..." part.
						var padding = lengths.Take(VariablePartsLength - 1).Sum() + content.Length - firstLength - secondLength - initialValue.Length;
						// Each variable line is indented with a tab, and the comment part already
						// carries its leading " // ".
						var line = string.Format(CultureInfo.InvariantCulture, "\t{0}{1}", content.PadRight(padding), commentary);

						_contentGvl.Add(line);
					}
					else if (variablesParts.Length == 1)
					{
						// Comment and blank entries are written tab-indented, so a blank entry
						// from AddNewLine becomes a line holding a single tab.
						_contentGvl.Add(string.Format(CultureInfo.InvariantCulture, "\t{0}", variablesParts[0]));
					}
					else if (variablesParts.Length == 0)
					{
						_contentGvl.Add(string.Empty);
					}
				}

				// Closes the block after the last entry; once Create joins the lines, the text
				// ends with FinishGvl and has no trailing newline.
				_contentGvl.Add(FinishGvl);
				#endregion
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Generates an empty line in the GVL.
		/// </summary>
		private void AddNewLine()
		{
			#region Add Commentary In The List
			// Stored as a one-element array holding an empty string, which Declare writes as a
			// tab-only line.
			_declarationsGvl.Add(new string[] { string.Empty });
			#endregion
		}

		/// <summary>
		/// Generates an only commentary line in the GVL.
		/// </summary>
		/// <param name="commentary">The commentary.</param>
		private void AddCommentary(string commentary)
		{
			#region Add Commentary In The List
			// A null or empty comment yields the same entry as AddNewLine; otherwise the text gets
			// a "// " prefix.
			_declarationsGvl.Add(new string[] { (commentary != null && !string.IsNullOrEmpty(commentary) ? "// " + commentary : string.Empty) });
			#endregion
		}

		/// <summary>
		/// Generates a simple variable in the GVL.
		/// </summary>
		/// <param name="variableName">Name of the variable.</param>
		/// <param name="type">The variable type.</param>
		/// <param name="initialValue">The initial value.</param>
		/// <param name="commentary">The commentary.</param>
		/// <exception cref="ArgumentNullException">variableName or type is null or empty.</exception>
		/// <exception cref="ArgumentException">
		/// The parameter 'variableName' cannot be empty.<br />
		/// or<br />
		/// The parameter 'variableName' is invalid.<br />
		/// or<br />
		/// The parameter 'variableName' has whitespace.<br />
		/// or<br />
		/// The parameter 'variableName' has special character.<br />
		/// or<br />
		/// The parameter 'type' cannot be empty.
		/// </exception>
		private void AddVariable(string variableName, string type, string initialValue = null, string commentary = null)
		{
			try
			{
				#region Parameters Validation
				// Checks run in order. A null or empty name throws ArgumentNullException, and a
				// whitespace-only name throws ArgumentException. The three UtilIoMapping checks
				// follow, and then the type gets the same null and whitespace checks.
				if (variableName == null
					|| string.IsNullOrEmpty(variableName))
				{
					throw new ArgumentNullException(nameof(variableName));
				}
				if (string.IsNullOrWhiteSpace(variableName))
				{
					throw new ArgumentException("The parameter 'variableName' cannot be empty.", nameof(variableName));
				}
				if (UtilIoMapping.IsInvalidValue(variableName))
				{
					throw new ArgumentException("The parameter 'variableName' is invalid.", nameof(variableName));
				}
				if (UtilIoMapping.HasWhiteSpace(variableName))
				{
					throw new ArgumentException("The parameter 'variableName' has whitespace.", nameof(variableName));
				}
				if (UtilIoMapping.HasSpecialCharacter(variableName))
				{
					throw new ArgumentException("The parameter 'variableName' has special character.", nameof(variableName));
				}
				if (type == null
					|| string.IsNullOrEmpty(type))
				{
					throw new ArgumentNullException(nameof(type));
				}
				if (string.IsNullOrWhiteSpace(type))
				{
					throw new ArgumentException("The parameter 'type' cannot be empty.", nameof(type));
				}
				#endregion

				#region Add Tabs And Generate Definition The Variable
				// The optional parts carry their own separators (" := " and " // ") or are empty,
				// so Declare can concatenate them directly and measure value widths including the
				// separator.
				var variablesParts = new string[]
				{
					variableName,
					type,
					(initialValue != null && !string.IsNullOrEmpty(initialValue) ? " := " + initialValue : string.Empty),
					(commentary != null && !string.IsNullOrEmpty(commentary) ? " // " + commentary : string.Empty)
				};

				#endregion

				#region Add Variable In List
				_declarationsGvl.Add(variablesParts);
				#endregion
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Generates the declarations block parameter in the GVL.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		/// <param name="commentary">The commentary.</param>
		private void AddDeclarationsBlock(IParameter10 parameter, string commentary)
		{
			try
			{
				// Name and type both come from IoConnectorHelper; no initial value is passed, so
				// structure variables get only a name, a type and a comment.
				var variableName = IoConnectorHelper.GetVariableName(parameter);
				var type = IoConnectorHelper.GetVariableType(parameter);

				AddVariable(variableName, type, null, commentary);
			}
			catch
			{
				throw;
			}
		}
		#endregion

		/// <summary>
		/// The names of the variables the GVL declares (its structures and direct tags), in their order.
		/// </summary>
		public IList<string> GetAllVariables()
		{
			// Returns the first part of every four-part entry, skipping comment and blank lines;
			// _declarationsGvl is set only by the six-argument constructor.
			return _declarationsGvl.Where(parts => parts.Length == VariablePartsLength).Select(parts => parts[0]).ToList();
		}

	}
}
