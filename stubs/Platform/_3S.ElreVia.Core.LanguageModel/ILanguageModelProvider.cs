// Stand-in for the host platform: a part that hands the language model manager generated code as language model XML.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelProvider
    {
        string GetLanguageModel();
    }
}
