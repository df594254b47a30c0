// Stand-in for the host platform: tells which compiler version the project uses.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ICompilerVersionManager
    {
        Version CompilerVersionToUse();
    }
}
