// Stand-in for the host platform: the initial values of an array, one expression each (a repeated
// value as count(value)).
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IArrayInitialization : IExpression
    {
        IExpression[] Initialisations { get; }
    }
}
