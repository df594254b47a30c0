// Stand-in for the host platform: an expression of the language model and its type.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ICompiledType
    {
        TypeClass Class { get; }
    }

    public interface IExpression
    {
        ICompiledType Type { get; }
    }
}
