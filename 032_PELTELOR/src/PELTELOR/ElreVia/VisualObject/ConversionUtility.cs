using System;
using System.Xml;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Handed to each ILanguageModelConverter to convert the generated language model of a
	/// visualisation loaded from an older version.
	/// </summary>
	/// <remarks>
	/// Written from its callers, the visual object's conversion and the converters: the stored model
	/// is the language model XML the visual object wrote (a "language-model" element holding the
	/// version comment, then one "pou" element per block with its "interface", "body" and "method"
	/// elements); the converters add and remove methods of the visualisation's block, which the
	/// language model entries (prepared before the first conversion) name and number.
	/// </remarks>
	internal class ConversionUtility
	{
		private const string PouElement = "pou";
		private const string MethodElement = "method";

		private readonly XmlDocument _document = new XmlDocument();

		internal ConversionUtility(string stLanguageModel)
		{
			if (string.IsNullOrEmpty(stLanguageModel))
			{
				throw new ArgumentNullException("stLanguageModel");
			}
			_document.LoadXml(stLanguageModel);
			XmlComment versionComment = VersionComment;
			LanguageModelVersion = versionComment != null ? LanguageModelVersionHelper.GetVersion(versionComment.Value) : 0;
		}

		/// <summary>The version the stored model was written with.</summary>
		internal int LanguageModelVersion { get; private set; }

		/// <summary>Whether the language model entries the converters change are prepared.</summary>
		internal bool ReadyForConversion
		{
			get { return LanguageModelEntries != null; }
		}

		/// <summary>Whether a converter changed the model.</summary>
		internal bool ConversionDone { get; private set; }

		/// <summary>The visualisation's language model entries as the converters leave them.</summary>
		internal GeneratedLanguageModelEntriesData LanguageModelEntries { get; private set; }

		/// <summary>Takes the (copied) language model entries the converters change.</summary>
		internal void Prepare(GeneratedLanguageModelEntriesData entries)
		{
			if (entries == null)
			{
				throw new ArgumentNullException("entries");
			}
			LanguageModelEntries = entries;
		}

		/// <summary>The name of the visualisation's block.</summary>
		internal string VisuFb
		{
			get { return LanguageModelEntries.VisuFbDescription.FbName; }
		}

		/// <summary>Whether the block has a method of that name (IEC names ignore case).</summary>
		internal bool HasMethod(string stFb, string stMethod)
		{
			return FindMethod(FindPou(stFb), stMethod) != null;
		}

		/// <summary>Adds a method with that declaration and an empty body.</summary>
		internal void AddEmptyMethod(string stFb, string stMethod, string stPrototype)
		{
			AddMethod(stFb, stMethod, stPrototype, string.Empty);
		}

		/// <summary>Adds a method with that declaration and body; its id is kept in the block's description.</summary>
		internal void AddMethod(string stFb, string stMethod, string stPrototype, string stBody)
		{
			XmlElement pou = FindPou(stFb);
			if (pou == null)
			{
				throw new InvalidOperationException(string.Format("The language model holds no block {0}.", stFb));
			}
			Guid guid = Guid.NewGuid();
			XmlElement method = _document.CreateElement(MethodElement);
			method.SetAttribute("id", guid.ToString());
			method.SetAttribute("name", stMethod);
			AppendText(method, "interface", stPrototype);
			AppendText(method, "body", stBody);
			pou.AppendChild(method);
			LanguageModelEntries.VisuFbDescription.AddMethod(stMethod, guid);
			ConversionDone = true;
		}

		/// <summary>Removes the block's method of that name, and its id from the block's description.</summary>
		internal void RemoveMethod(string stFb, string stMethod)
		{
			XmlElement method = FindMethod(FindPou(stFb), stMethod);
			if (method != null)
			{
				method.ParentNode.RemoveChild(method);
				LanguageModelEntries.VisuFbDescription.Methods.Remove(stMethod);
				ConversionDone = true;
			}
		}

		/// <summary>The model, its version comment telling the version it is converted to.</summary>
		internal XmlDocument WriteXml(int nVersion)
		{
			XmlComment versionComment = VersionComment;
			string stComment = LanguageModelVersionHelper.GetVersionComment(nVersion);
			if (versionComment != null)
			{
				versionComment.Value = stComment;
			}
			else
			{
				_document.DocumentElement.PrependChild(_document.CreateComment(stComment));
			}
			return _document;
		}

		/// <summary>The comment the model starts with, or null.</summary>
		private XmlComment VersionComment
		{
			get
			{
				foreach (XmlNode node in _document.DocumentElement.ChildNodes)
				{
					if (node is XmlComment)
					{
						return (XmlComment)node;
					}
					if (node is XmlElement)
					{
						break;
					}
				}
				return null;
			}
		}

		private XmlElement FindPou(string stName)
		{
			return FindChild(_document.DocumentElement, PouElement, stName);
		}

		private static XmlElement FindMethod(XmlElement pou, string stName)
		{
			return pou != null ? FindChild(pou, MethodElement, stName) : null;
		}

		private static XmlElement FindChild(XmlElement parent, string stElement, string stName)
		{
			foreach (XmlNode node in parent.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == stElement
					&& string.Equals(element.GetAttribute("name"), stName, StringComparison.OrdinalIgnoreCase))
				{
					return element;
				}
			}
			return null;
		}

		private void AppendText(XmlElement parent, string stElement, string stText)
		{
			XmlElement element = _document.CreateElement(stElement);
			element.InnerText = stText ?? string.Empty;
			parent.AppendChild(element);
		}
	}
}
