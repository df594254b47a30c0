// Stand-in for the host platform: the language model manager. It builds no code: a compile\n// tells the before- and after-compile listeners of the application, nothing more.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{53bd10e6-6755-46b8-a23e-2c0f8c93796d}")]
    [SystemInterface("_3S.ElreVia.Core.LanguageModel.ILanguageModelManager")]
    public class LanguageModelManager : ILanguageModelManager
    {
        public event CompileEventHandler BeforeCompile;

        public event CompileEventHandler AfterCompile;

        public void Compile(Guid applicationGuid)
        {
            var e = new CompileEventArgs(applicationGuid);
            BeforeCompile?.Invoke(this, e);
            AfterCompile?.Invoke(this, e);
        }

        /// <summary>The language models the providers put, by the id of each POU they hold.</summary>
        public IDictionary<Guid, string> LanguageModels { get; } = new Dictionary<Guid, string>();

        public void PutLanguageModel(ILanguageModelProvider provider, bool bUpdateNow)
        {
            string languageModel = provider.GetLanguageModel();
            foreach (XElement pou in XElement.Parse(languageModel).Elements("pou"))
            {
                LanguageModels[new Guid((string)pou.Attribute("id"))] = languageModel;
            }
        }

        public void RemoveLanguageModelOfObject(int nProjectHandle, Guid objectGuid)
        {
            LanguageModels.Remove(objectGuid);
        }
    }
}
