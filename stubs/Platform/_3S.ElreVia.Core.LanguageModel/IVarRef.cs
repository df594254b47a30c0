// Stand-in for the host platform: a reference to a variable of an application, by its watch expression.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IVarRef
    {
        Guid ApplicationGuid { get; }

        IExpression WatchExpression { get; }
    }
}
