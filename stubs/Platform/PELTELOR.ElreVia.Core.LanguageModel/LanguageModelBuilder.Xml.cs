// Stand-in for the host platform: a structured language model read from language model XML (the POUs and global
// variable lists a generator wrote as text, with the attributes they carry), and the global variable lists and data
// types a structured language model holds besides its POUs.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial interface ILanguageModelBuilder3
    {
        /// <summary>The model the XML describes: each pou (id, name, interface, body) and global-interface (id, name, interface).</summary>
        ILanguageModel CreateLanguageModelOfXml(string stXml);
    }

    /// <summary>A global variable list of a structured language model.</summary>
    public interface ILMGlobVarlist
    {
    }

    /// <summary>A data type of a structured language model.</summary>
    public interface ILMDataType
    {
    }

    public partial class LanguageModelBuilder
    {
        public ILanguageModel CreateLanguageModelOfXml(string stXml)
        {
            XElement root = XElement.Parse(stXml);
            System.Guid applicationGuid;
            System.Guid.TryParse((string)root.Attribute("application-id"), out applicationGuid);
            Model model = new Model(applicationGuid);
            foreach (XElement element in root.Elements("pou"))
            {
                Pou pou = new Pou((string)element.Attribute("name"), System.Guid.Parse((string)element.Attribute("id")));
                System.Guid parentGuid;
                if (System.Guid.TryParse((string)element.Attribute("parent-id"), out parentGuid))
                    pou.ParentObjectGuid = parentGuid;
                pou.FurtherAttributes.AddRange(element.Attributes().Where(a => a.Name != "id" && a.Name != "name" && a.Name != "parent-id").Select(a => new XAttribute(a)));
                pou.Interface = ParseInterfaceSnippet((string)element.Element("interface") ?? string.Empty, false);
                pou.Body = ParseSTSnippet((string)element.Element("body") ?? string.Empty, false);
                model.AddPou(pou);
            }
            foreach (XElement element in root.Elements("global-interface"))
                model.AddGlobalVariableList(new GlobVarlist(new XElement(element)));
            return model;
        }

        private sealed partial class Model
        {
            private readonly List<GlobVarlist> _globalVariableLists = new List<GlobVarlist>();
            private readonly List<ILMDataType> _dataTypes = new List<ILMDataType>();

            public IEnumerable<ILMPOU> Pous
            {
                get { return _pous.ToArray(); }
            }

            public IEnumerable<ILMGlobVarlist> GlobalVariableLists
            {
                get { return _globalVariableLists.ToArray(); }
            }

            public void AddGlobalVariableList(ILMGlobVarlist globalVariableList)
            {
                _globalVariableLists.Add((GlobVarlist)globalVariableList);
            }

            public IEnumerable<ILMDataType> DataTypes
            {
                get { return _dataTypes.ToArray(); }
            }

            public void AddDataType(ILMDataType dataType)
            {
                _dataTypes.Add(dataType);
            }
        }

        private sealed partial class Pou
        {
            /// <summary>The attributes of the POU's element besides id, name and parent (an online change slot, ...).</summary>
            internal readonly List<XAttribute> FurtherAttributes = new List<XAttribute>();
        }

        /// <summary>A global variable list as its element in the language model XML.</summary>
        private sealed class GlobVarlist : ILMGlobVarlist
        {
            private readonly XElement _element;

            internal GlobVarlist(XElement element)
            {
                _element = element;
            }

            internal XElement ToXml()
            {
                return new XElement(_element);
            }
        }
    }
}
