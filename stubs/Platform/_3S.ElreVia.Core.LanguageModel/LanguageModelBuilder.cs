// Stand-in for the host platform: the structured language model builder the language model manager
// hands a structured provider. It parses nothing: a snippet keeps its text, and a model is written
// as the language model XML the manager keeps for the other providers (POUs with interface and
// body, global variable lists as global interfaces).
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace _3S.ElreVia.Core.LanguageModel
{
    public class LanguageModelBuilder : ILanguageModelBuilder6, ILanguageModelBuilder3
    {
        public ILanguageModel CreateLanguageModel(Guid applicationGuid, Guid deviceGuid)
        {
            return new Model(applicationGuid);
        }

        ISequenceStatement ILanguageModelBuilder3.ParseInterfaceSnippet(string text, bool mergeVars)
        {
            return new Snippet(text);
        }

        public ILanguageModel CreateLanguageModel(Guid applicationGuid, Guid deviceGuid, Guid objectGuid, string name)
        {
            return new Model(applicationGuid);
        }

        public ILMPOU CreatePou(string name, Guid objectGuid)
        {
            return new Pou { Name = name, ObjectGuid = objectGuid };
        }

        public ILMGlobVarlist CreateGlobVarlist(string name, Guid objectGuid)
        {
            return new Pou { Name = name, ObjectGuid = objectGuid };
        }

        public IStatement ParseInterfaceSnippet(string text, bool isImplicit)
        {
            return new Snippet(text);
        }

        public ISequenceStatement ParseSTSnippet(string text, bool isImplicit)
        {
            return new Snippet(text);
        }

        /// <summary>A model of one application; as a provider it gives its XML.</summary>
        internal sealed class Model : ILanguageModel, ILanguageModelProvider
        {
            private readonly Guid _applicationGuid;
            private readonly List<XElement> _elements = new List<XElement>();

            internal Model(Guid applicationGuid)
            {
                _applicationGuid = applicationGuid;
            }

            public void AddPou(ILMPOU pou)
            {
                var p = (Pou)pou;
                _elements.Add(new XElement("pou", new XAttribute("id", p.ObjectGuid), new XAttribute("name", p.Name),
                    p.ParentObjectGuid == Guid.Empty ? null : new XAttribute("parent-id", p.ParentObjectGuid),
                    new XElement("interface", p.Interface?.Text), new XElement("body", p.Body?.Text)));
            }

            public void AddGlobalVariableList(ILMGlobVarlist gvl)
            {
                var p = (Pou)gvl;
                _elements.Add(new XElement("global-interface", new XAttribute("id", p.ObjectGuid), new XAttribute("name", p.Name),
                    new XElement("interface", p.Interface?.Text)));
            }

            public IScanner CreateScanner(string stText, bool bVerbatimPragmas, bool bVerbatimComments, bool bVerbatimWhitespaces, bool bEnableIncrementalCompile)
            {
                return Components.ComponentManager.Singleton.GetSystemInstance<ILanguageModelManager>().CreateScanner(stText, bVerbatimPragmas, bVerbatimComments, bVerbatimWhitespaces, bEnableIncrementalCompile);
            }

            public string GetLanguageModel()
            {
                return new XElement("language-model", new XAttribute("application-id", _applicationGuid), _elements).ToString();
            }
        }

        private sealed class Pou : ILMPOU, ILMGlobVarlist
        {
            internal string Name;
            internal Guid ObjectGuid;

            public Guid ParentObjectGuid { get; set; }

            public IStatement Interface { get; set; }

            public ISequenceStatement Body { get; set; }
        }

        private sealed class Snippet : ISequenceStatement
        {
            internal Snippet(string text)
            {
                Text = text;
            }

            public string Text { get; }
        }
    }
}
