/*
 * Represents one editable setting of a trace packet in a project-compare tree: a leaf that holds a
 * value and knows which configuration entry it stands for. EqualsFlat and GetString compare and
 * display that value. AssignValue writes a chosen value back onto the packet found through the
 * node's provider. It first resolves which variable or axis the entry touches, then switches on
 * the entry to set the matching property. Subclasses override GetString and Icon to change only
 * how the value is shown.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Diagnostics;

	using PELTELOR.ElreVia.ProjectCompare;
	using PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription;

	using PELTELOR.ElreVia.VisualElem.Trace.Common;

	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Objects;

	internal class EditableDiffNode : AttributedDiffNode, IDiffGenericNodeWithSimpleValue, IDiffGenericNodeWithProvider
	{
		/// <summary>
		/// The provider is later cast to a snippet provider whose parent yields the packet; any
		/// other provider leaves AssignValue with nothing to change.
		/// </summary>
		private IDiffGenericContentProviderBase _provider;
		/// <summary>
		/// Boxed setting value. AssignValue casts its own value argument to the type the
		/// configuration entry expects.
		/// </summary>
		protected object _value;
		protected ConfigurationEntry _eConfigurationEntry;
		/// <summary>
		/// Needed only for per-variable and per-axis entries. It tells which variable index or
		/// which axis to edit, and stays null in the constructors that take no description.
		/// </summary>
		protected readonly IAssignmentDescription _assignmentDescription;
		protected Icon _icon;

		/// <summary>
		/// Attribute names other nodes can attach through AddAttribute; TraceMgrVariableDiffNode
		/// uses the variable-root one.
		/// </summary>
		internal static readonly String ATTRIBUTE_TRIGGER_ENABLED = "TriggerEnabledNode";
		internal static readonly String ATTRIBUTE_VARIABLE_ROOT_NODE = "VariableRootNode";
		internal static readonly String ATTRIBUTE_GRAPH_TYPE = "GraphTypeNode";

		internal EditableDiffNode(IDiffGenericContentProviderBase provider, object value, ConfigurationEntry eConfigurationEntry, IAssignmentDescription assignmentDescription)
		{
			_provider = provider;
			_value = value;
			_eConfigurationEntry = eConfigurationEntry;
			_assignmentDescription = assignmentDescription;
		}

		internal EditableDiffNode(IDiffGenericContentProviderBase provider, object value, ConfigurationEntry eConfigurationEntry, IAssignmentDescription assignmentDescription, Icon icon)
		{
			_provider = provider;
			_value = value;
			_eConfigurationEntry = eConfigurationEntry;
			_assignmentDescription = assignmentDescription;
			_icon = icon;
		}

		internal EditableDiffNode(IDiffGenericContentProviderBase provider, object value, ConfigurationEntry eConfigurationEntry)
		{
			_provider = provider;
			_value = value;
			_eConfigurationEntry = eConfigurationEntry;
		}

		internal EditableDiffNode(IDiffGenericContentProviderBase provider, object value, ConfigurationEntry eConfigurationEntry, Icon icon)
		{
			_provider = provider;
			_value = value;
			_eConfigurationEntry = eConfigurationEntry;
			_icon = icon;
		}

		#region IDiffGenerciNodeWithProvider Members

		public IDiffGenericContentProviderBase Provider
		{
			get
			{
				return _provider;
			}
		}

		#endregion

		#region IDiffGenericNode Members

		/// <summary>
		/// Leaf node: a new empty array is returned on each call.
		/// </summary>
		public virtual IList<IDiffGenericNode> ChildNodes
		{
			get
			{
				return new IDiffGenericNode[0];
			}
		}

		/// <summary>
		/// Only another EditableDiffNode (or subclass) can match, and only by value. Two null
		/// values match, and a null never matches a non-null. For example, boxed true equals boxed
		/// true, but boxed 1 and 1.0 do not, because Equals checks the type.
		/// </summary>
		public virtual bool EqualsFlat(IDiffGenericNode other)
		{
			EditableDiffNode editableDiffNodeOther = other as EditableDiffNode;

			if (editableDiffNodeOther == null)
			{
				return false;
			}

			if (_value == null)
			{
				return (editableDiffNodeOther._value == null);
			}

			return _value.Equals(editableDiffNodeOther._value);
		}

		public virtual Icon Icon
		{
			get
			{
				return _icon;
			}
		}

		public virtual String GetString()
		{
			if (_value == null)
			{
				return String.Empty;
			}

			return _value.ToString();
		}

		#endregion

		#region IDiffGenericNodeWithSimpleValue Members

		public object Value
		{
			get
			{
				return _value;
			}
		}

		/// <summary>
		/// Works in three passes. First it finds the target variable for per-variable entries, then
		/// the target axis for per-axis entries, and then it applies the value to the packet, the
		/// variable or the axis. A value of the wrong boxed type makes the cast throw
		/// InvalidCastException.
		/// </summary>
		public virtual void AssignValue(IObject modifiableObject, object value)
		{
			ITraceMgrPacket packetToModify = GetPacketToModify(modifiableObject);

			ITraceMgrVariable variableToModify = null;
			ITraceMgrVariable3 traceMgrVariableTempl3 = null;
			ITraceMgrVariable5 traceMgrVariableTempl5 = null;

			IAxisSettings axisSettingsToModify = null;
			IAxisSettings2 axisSettingsToModify2 = null;

			// Null when the node was built without a description or with one that is not
			// per-variable; variable entries are then skipped.
			ITraceMgrVariableAssignmentDescription traceMgrVariableAssignmentDescription = _assignmentDescription as ITraceMgrVariableAssignmentDescription;

			// get the ITraceMgrVariable that we need to modify
			switch (_eConfigurationEntry)
			{
				case ConfigurationEntry.PointType:
				case ConfigurationEntry.LineType:
				case ConfigurationEntry.MaxWarningArea:
				case ConfigurationEntry.ActivateMaxWarning:
				case ConfigurationEntry.MinWarningArea:
				case ConfigurationEntry.ActivateMinWarning:
				case ConfigurationEntry.VisibilityVariableName:
					// The variable index comes from the assignment description and is used
					// directly against the packet's current array. It must still be in range when
					// the value is assigned.
					if (traceMgrVariableAssignmentDescription != null && packetToModify != null)
					{
						variableToModify = packetToModify.Variables[traceMgrVariableAssignmentDescription.Index];
						// The extended variable interfaces are optional. If the variable does not
						// implement them, the related entries are quietly skipped.
						traceMgrVariableTempl3 = variableToModify as ITraceMgrVariable3;
					}
					break;
				case ConfigurationEntry.LineStyle:
				case ConfigurationEntry.LineWidth:
					if (traceMgrVariableAssignmentDescription != null && packetToModify != null)
					{
						variableToModify = packetToModify.Variables[traceMgrVariableAssignmentDescription.Index];
						traceMgrVariableTempl5 = variableToModify as ITraceMgrVariable5;
					}
					break;
			}

			// get the ITraceMgrAxisSettings that we need to modify
			switch (_eConfigurationEntry)
			{
				case ConfigurationEntry.Mode:
				case ConfigurationEntry.MinVal:
				case ConfigurationEntry.MaxVal:
				case ConfigurationEntry.Range:
				case ConfigurationEntry.DrawDescription:
				case ConfigurationEntry.Description:
				case ConfigurationEntry.Color:
				case ConfigurationEntry.Font:
				case ConfigurationEntry.DrawGrid:
				case ConfigurationEntry.GridColor:
				case ConfigurationEntry.TickMarkFixedSpacing:
				case ConfigurationEntry.TickMarkFixedDistance:
				case ConfigurationEntry.TickMarkFixedSubdivisions:
				case ConfigurationEntry.GridStyleColor:
				case ConfigurationEntry.StyleFont:
					// Per-axis entries pick the time axis or the shared Y-axis settings, based on
					// the flag in the description.
					IAxisSettingsAssignmentDescription axisSettingsAssignmentDescriptionTemp = _assignmentDescription as IAxisSettingsAssignmentDescription;

					if (axisSettingsAssignmentDescriptionTemp != null && packetToModify != null)
					{
						if (axisSettingsAssignmentDescriptionTemp.TimeAxis)
						{
							axisSettingsToModify = packetToModify.Appearance.TimeAxis;
						}
						else
						{
							axisSettingsToModify = packetToModify.Appearance.YAxisCommon;
						}

						axisSettingsToModify2 = axisSettingsToModify as IAxisSettings2;
					}

					break;
			}

			// Without a packet nothing is changed, whatever the entry.
			if (packetToModify != null)
			{
				switch (_eConfigurationEntry)
				{
					case ConfigurationEntry.Comment:
						packetToModify.Comment = (string)value;
						break;
					case ConfigurationEntry.TaskName:
						packetToModify.TaskName = (string)value;
						break;
					case ConfigurationEntry.TriggerVariable:
						packetToModify.TriggerVariable = (string)value;
						break;
					case ConfigurationEntry.TriggerLevel:
						packetToModify.TriggerLevel = (string)value;
						break;
					case ConfigurationEntry.TriggerEdge:
						// The enum and uint casts are unboxing casts, so the boxed value must be
						// exactly that type. For example, a boxed int passed for
						// PostTriggerSamples throws.
						packetToModify.TriggerEdge = (TriggerEdge)value;
						break;
					case ConfigurationEntry.PostTriggerSamples:
						packetToModify.PostTriggerSamples = (uint)value;
						break;
					case ConfigurationEntry.Condition:
						packetToModify.Condition = (string)value;
						break;
					case ConfigurationEntry.EveryNCycles:
						packetToModify.EveryNCycles = (uint)value;
						break;
					case ConfigurationEntry.Autostart:
						// Autostart and Microseconds are bits in the packet flags, so they go
						// through ModifyPacketFlag to leave the other bits intact.
						ModifyPacketFlag(packetToModify, PacketFlags.TriggerActivated, (bool)value);
						break;
					case ConfigurationEntry.Microseconds:
						ModifyPacketFlag(packetToModify, PacketFlags.Microseconds, (bool)value);
						break;
					// Like the other optional interfaces below, this setting is applied only when
					// the packet or diagram supports the newer interface, and is otherwise
					// ignored.
					case ConfigurationEntry.AdditionalRuntimeBufferForNMilliseconds:
						ITraceMgrPacket2 packet2 = packetToModify as ITraceMgrPacket2;

						if (packet2 != null)
						{
							packet2.AdditionalRuntimeBufferForNMilliseconds = (uint)value;
						}
						break;
					case ConfigurationEntry.UseBgColor:
						IDiagramSettings2 diagramSettings2 = packetToModify.Appearance.Diagram as IDiagramSettings2;

						if (diagramSettings2 != null)
						{
							diagramSettings2.UseBgColor = (bool)value;
						}
						break;
					case ConfigurationEntry.DrawBackground:
						IDiagramSettings4 diagramSettings4 = packetToModify.Appearance.Diagram as IDiagramSettings4;

						if (diagramSettings4 != null)
						{
							diagramSettings4.DrawBackground = (EDiagramBackground)value;
						}
						break;
					case ConfigurationEntry.TriggerEnabled:
						// no need to do anything here
						break;
				}

				// Runs after the packet-level switch; only one of the three switches matches a
				// given entry.
				if (variableToModify != null)
				{
					switch (_eConfigurationEntry)
					{
						case ConfigurationEntry.PointType:
						case ConfigurationEntry.LineType:
							variableToModify.GraphType = (EGraphType)value;
							break;
						case ConfigurationEntry.ActivateMaxWarning:
							variableToModify.ActivateMaxWarning = (bool)value;
							break;
						case ConfigurationEntry.ActivateMinWarning:
							variableToModify.ActivateMinWarning = (bool)value;
							break;
						case ConfigurationEntry.MaxWarningArea:
							variableToModify.MaxWarningArea = (Single)value;
							break;
						case ConfigurationEntry.MinWarningArea:
							variableToModify.MinWarningArea = (Single)value;
							break;

						case ConfigurationEntry.VisibilityVariableName:
							if (traceMgrVariableTempl3 != null)
							{
								traceMgrVariableTempl3.VisibilityVariableName = (String)value;
							}
							break;
						case ConfigurationEntry.LineStyle:
							if (traceMgrVariableTempl5 != null)
							{
								traceMgrVariableTempl5.LineStyle = (EPenStyle)value;
							}
							break;
						case ConfigurationEntry.LineWidth:
							if (traceMgrVariableTempl5 != null)
							{
								traceMgrVariableTempl5.LineWidth = (byte)value;
							}
							break;
					}
				}

				if (axisSettingsToModify != null)
				{
					switch (_eConfigurationEntry)
					{
						case ConfigurationEntry.Mode:
							axisSettingsToModify.Mode = (EAxisScaleMode)value;
							break;
						case ConfigurationEntry.MinVal:
							axisSettingsToModify.MinVal = (Double)value;
							break;
						case ConfigurationEntry.MaxVal:
							axisSettingsToModify.MaxVal = (Double)value;
							break;
						case ConfigurationEntry.Range:
							axisSettingsToModify.Range = (Double)value;
							break;
						case ConfigurationEntry.DrawDescription:
							axisSettingsToModify.DrawDescription = (Boolean)value;
							break;
						case ConfigurationEntry.Description:
							axisSettingsToModify.Description = (String)value;
							break;
						case ConfigurationEntry.Color:
							axisSettingsToModify.Color = (Color)value;
							break;
						case ConfigurationEntry.Font:
						case ConfigurationEntry.GridColor:
							break;
						case ConfigurationEntry.DrawGrid:
							axisSettingsToModify.DrawGrid = (Boolean)value;
							break;
						case ConfigurationEntry.TickMarkFixedSpacing:
							// Tick-mark settings need IAxisSettings2 and are dropped for axes that
							// only implement IAxisSettings.
							if (axisSettingsToModify2 != null)
							{
								axisSettingsToModify2.TickMarkFixedSpacing = (Boolean)value;
							}
							break;
						case ConfigurationEntry.TickMarkFixedDistance:
							if (axisSettingsToModify2 != null)
							{
								axisSettingsToModify2.TickMarkFixedDistance = (Double)value;
							}
							break;
						case ConfigurationEntry.TickMarkFixedSubdivisions:
							if (axisSettingsToModify2 != null)
							{
								axisSettingsToModify2.TickMarkFixedSubdivisions = (int)value;
							}
							break;
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Read-modify-write of the flags: with TriggerActivated and Microseconds both set,
		/// clearing Microseconds leaves just TriggerActivated, and setting a bit that is already
		/// set changes nothing.
		/// </summary>
		private void ModifyPacketFlag(ITraceMgrPacket packet, PacketFlags ePacketFlag, bool bFlagSet)
		{
			PacketFlags ePacketFlags = packet.PacketFlags;

			if (bFlagSet)
			{
				ePacketFlags |= ePacketFlag;
			}
			else
			{
				ePacketFlags &= ~ePacketFlag;
			}

			packet.PacketFlags = ePacketFlags;
		}

		/// <summary>
		/// Returns null unless the provider is a snippet provider whose parent is a packet content
		/// provider. The parent then locates the packet inside the given object.
		/// </summary>
		protected ITraceMgrPacket GetPacketToModify(IObject modifiableObject)
		{
			ITraceMgrPacket packetToModify = null;

			IDiffGenericSnippetProvider providerSnippet = _provider as IDiffGenericSnippetProvider;

			if (providerSnippet != null)
			{
				ITraceMgrPacketDiffGenericContentProvider provider = providerSnippet.Parent as ITraceMgrPacketDiffGenericContentProvider;

				if (provider != null)
				{
					packetToModify = provider.GetPacket(modifiableObject);
				}
			}

			return packetToModify;
		}
	}
}
