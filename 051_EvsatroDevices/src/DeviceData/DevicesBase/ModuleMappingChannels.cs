namespace Evsatro.Devices.DeviceData.DevicesBase
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using _3S.ElreVia.Core;
	using _3S.ElreVia.DeviceObject;
	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.Resources;

	/// <summary>
	/// Class to provide module mapping channels for given device.
	/// </summary>
	public class ModuleMappingChannels
	{
		/// <summary>
		/// Index of TAG describing Module name.
		/// </summary>
		private const int ModuleTagDescIndex = 192;

		/// <summary>
		/// Defines the name of the Module tag node.
		/// </summary>
		private const string TagsModuleNodeName = "module";

		/// <summary>
		/// Defines the attribute name for Module instance.
		/// </summary>
		private const string TagsInstanceAttName = "instance";

		/// <summary>
		/// Defines the attribute name for Module producer.
		/// </summary>
		private const string TagsProducerAttName = "producer";

		/// <summary>
		/// Defines the name of the Module channel node.
		/// </summary>
		private const string TagsChannelNodeName = "channel";

		/// <summary>
		/// Defines the attribute name for channel number.
		/// </summary>
		private const string TagsChannelNumberAttName = "number";

		/// <summary>
		/// Defines the name of the channel Tag node.
		/// </summary>
		private const string TagsChannelTagNodeName = "tag";

		/// <summary>
		/// Defines the name of the channel Description node.
		/// </summary>
		private const string TagsChannelDescriptionNodeName = "description";

		/// <summary>
		/// Xml document for Module channel.
		/// </summary>
		private XmlDocument moduleChannels;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleMappingChannels"/> class.
		/// </summary>
		/// <param name="device">The module device.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA3075:InsecureDTDProcessing", Justification = "TODO: Fix and remove this when possible.")]
		public ModuleMappingChannels(IDeviceObject device)
		{
			// The xml doc.
			this.moduleChannels = new XmlDocument();

			// The root "module" element is created before the device lookup, so GetModuleChannels
			// always returns an element, even when the lookup below fails.
			this.moduleChannels.AppendChild(this.moduleChannels.CreateElement(ModuleMappingChannels.TagsModuleNodeName));

			// The xml root node.
			XmlElement root = this.moduleChannels.DocumentElement;

			// Determine module iamge
			DeviceDataBase deviceData = Configuration.FindDevice(device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle);

			// Checking device data is available or not.
			if (deviceData == null)
			{
				// Without device data the root stays bare: no producer, no instance and no channel
				// entries.
				return;
			}

			// Append producer id.
			root.Attributes.Append(this.moduleChannels.CreateAttribute(ModuleMappingChannels.TagsProducerAttName));
			// InvariantCulture keeps the numbers in the XML free of culture-specific formatting.
			root.Attributes[ModuleMappingChannels.TagsProducerAttName].Value = deviceData.ProducerID.ToString(
				System.Globalization.CultureInfo.InvariantCulture);

			// Append instance id.
			root.Attributes.Append(this.moduleChannels.CreateAttribute(ModuleMappingChannels.TagsInstanceAttName));
			root.Attributes[ModuleMappingChannels.TagsInstanceAttName].Value = deviceData.InstanceId.ToString(
				System.Globalization.CultureInfo.InvariantCulture);

			// Determine io mappings
			IConnector ioConnector = device.Connectors.Count > 0 ? device.Connectors[0] : null;

			// Get module tag and description.
			string moduleNameTagValue = device.MetaObject.Name.Length > 24 ? device.MetaObject.Name.Substring(0, 24) : device.MetaObject.Name;
			// The module name is cut to 24 characters and its description to 48, the same limits
			// BuildTagAndDescriptionValue applies to channel tags and descriptions.
			string descTag = GetModuleNameTag(ref device);

			// The module name entry uses the fixed number ModuleTagDescIndex, so it does not
			// consume a value of the running channel counter.
			this.AppendModuleChannel(moduleNameTagValue, descTag, ModuleTagDescIndex);

			var inputParameters = new List<IParameter>();
			var outputParameters = new List<IParameter>();

			// If the connecter is available.
			if (ioConnector != null)
			{
				// One counter is shared by inputs and then outputs, so outputs continue after the
				// last input: with 3 input channels numbered 0 to 2, the first output gets 3.
				int number = 0;

				// Collecting into two lists numbers every input before any output, whatever their
				// order in HostParameterSet; other channel types get no entry.
				foreach (IParameter parameter in ioConnector.HostParameterSet)
				{
					if (parameter.ChannelType == ChannelType.InputChannel)
					{
						inputParameters.Add(parameter);
					}
					else if (parameter.ChannelType == ChannelType.OutputChannel)
					{
						outputParameters.Add(parameter);
					}
				}

				foreach (IParameter parameter in inputParameters)
				{
					this.VerifyCustomItemsAndAppendModuleChannel(parameter, ref number);
				}

				foreach (IParameter parameter in outputParameters)
				{
					this.VerifyCustomItemsAndAppendModuleChannel(parameter, ref number);
				}
			}
		}

		/// <summary>
		/// Gets the list of Module channels in XmlDocument format.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:Microsoft.Design", Justification = "Its a module channel parser class to xml document.")]
		public XmlNode GetModuleChannels
		{
			// This returns the root element of the internal document, not a copy.
			get
			{
				// Returns the list of module channels in XmlDocument format.
				return this.moduleChannels.DocumentElement;
			}
		}

		/// <summary>
		/// To verify custom items and append module channel.
		/// </summary>
		/// <param name="parameter">The device parameter.</param>
		/// <param name="number">Number param.</param>
		[Obsolete("MULTI-TARGET.")]
		private void VerifyCustomItemsAndAppendModuleChannel(IParameter parameter, ref int number)
		{
			// Checking parameter have custom items and parameter is tag or not while creating channel.
			if (parameter.CustomItems.Count > 0 && ParameterHelper.IsTag(parameter))
			{
				// A composite gets one numbered channel per sub element; a composite without sub
				// elements gets a single channel built from the parameter itself.
				if (ParameterHelper.IsComposite(parameter))
				{
					// Project Handle.
					int projectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;

					if (parameter.SubElements.Count > 0)
					{
						foreach (IDataElement dataElement in parameter.SubElements)
						{
							this.BuildTagAndDescriptionValue(projectHandle, dataElement.IoMapping.VariableMappings,
								dataElement.Description, ref number);
						}
					}
					else
					{
						this.BuildTagAndDescriptionValue(projectHandle, parameter.IoMapping.VariableMappings,
								parameter.Description, ref number);
					}
				}
				else
				{
					// On this path the tag and description are written as they are, with no
					// application prefix removal and no length limits.
					this.AppendModuleChannel(parameter, number);

					number++;
				}
			}
		}

		/// <summary>
		/// To Build tag and description value.
		/// </summary>
		/// <param name="projectHandle">The project handle.</param>
		/// <param name="variableMappings">The variable mappings[0] object.</param>
		/// <param name="description">The description.</param>
		/// <param name="number">Number param.</param>
		[Obsolete("MULTI-TARGET.")]
		private void BuildTagAndDescriptionValue(int projectHandle, IVariableMappingCollection variableMappings, string description, ref int number)
		{
			string applicationName = CodeBase.Helper.ProjectHelper.GetApplicationName(projectHandle);
			// Only the first variable mapping is used; with no mapping the tag is empty.
			string tagValue = variableMappings.Count > 0 ? variableMappings[0].Variable : string.Empty;

			// The application name and one following separator character are removed: "App.GVL.x"
			// with application "App" becomes "GVL.x".
			tagValue = tagValue.StartsWith(applicationName, StringComparison.Ordinal) ? tagValue.Substring(applicationName.Length + 1) : tagValue;
			// The cut to 24 characters happens after the prefix is removed, so the limit counts
			// only the remaining name.
			tagValue = tagValue.Length > 24 ? tagValue.Substring(0, 24) : tagValue;

			string descValue = description.Length > 48 ? description.Substring(0, 48) : description;

			this.AppendModuleChannel(tagValue, descValue, number);

			// Update counter
			number = number + 1;
		}

		/// <summary>
		/// To Append Module channel node and attributes to xml document.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		/// <param name="number">The module channel number.</param>
		private void AppendModuleChannel(IParameter parameter, int number)
		{
			// Only the first variable mapping is used; with no mapping the tag is empty.
			string tagValue = parameter.IoMapping.VariableMappings.Count > 0 ? parameter.IoMapping.VariableMappings[0].Variable : string.Empty;

			// Append module channel node and attributes.
			this.AppendModuleChannel(tagValue, parameter.Description, number);
		}

		/// <summary>
		/// To append module channel node.
		/// </summary>
		/// <param name="tagValue">The channel tag value.</param>
		/// <param name="descValue">The channel description value.</param>
		/// <param name="number">The module channel number.</param>
		private void AppendModuleChannel(string tagValue, string descValue, int number)
		{
			// Append Module channel node.
			XmlElement node = this.moduleChannels.CreateElement(ModuleMappingChannels.TagsChannelNodeName);

			// Create number attribute.
			XmlAttribute numberAttr = this.moduleChannels.CreateAttribute(ModuleMappingChannels.TagsChannelNumberAttName);

			// Assign number attribute value.
			numberAttr.Value = number.ToString(
				System.Globalization.CultureInfo.InvariantCulture);

			// Append number attribute to xml node.
			node.Attributes.Append(numberAttr);

			// Append tag node.
			XmlNode innerNode = this.moduleChannels.CreateElement(ModuleMappingChannels.TagsChannelTagNodeName);

			// Inner text value.
			innerNode.InnerText = tagValue;

			// Append tag node to xml node.
			node.AppendChild(innerNode);

			// Append description node.
			innerNode = this.moduleChannels.CreateElement(ModuleMappingChannels.TagsChannelDescriptionNodeName);
			innerNode.InnerText = descValue;

			// Append description node to xml node.
			node.AppendChild(innerNode);

			// Append xml node tree to document.
			this.moduleChannels.DocumentElement.AppendChild(node);
		}

		/// <summary>
		/// To Get the module name tag.
		/// </summary>
		/// <param name="device">The module device.</param>
		/// <returns>module description or module name</returns>
		private static string GetModuleNameTag(ref IDeviceObject device)
		{
			// A null description gives an empty tag instead of an exception.
			string nodeText = AP.Deps.NextoModuleDescriptionService.GetDescription(device);

			if (nodeText == null)
			{
				return string.Empty;
			}

			// Math.Min keeps Substring in range for descriptions shorter than 48 characters.
			int strLenght = Math.Min(nodeText.Length, 48);
			return nodeText.Substring(0, strLenght);
		}
	}
}
