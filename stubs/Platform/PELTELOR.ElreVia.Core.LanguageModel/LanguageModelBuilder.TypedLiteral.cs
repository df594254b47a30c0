// Stand-in for the host platform: typed integer literals of the language model builder.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial interface ILanguageModelBuilder3
    {
        /// <summary>An integer literal of the type class: TYPE#value, or the plain number for TypeClass.Data.</summary>
        IExpression CreateLiteralExpression(ISourcePosition position, long value, TypeClass type);
    }

    public partial class LanguageModelBuilder
    {
        public IExpression CreateLiteralExpression(ISourcePosition position, long value, TypeClass type)
        {
            string stValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return new Text(position, type == TypeClass.Data ? stValue : IecTypeName(type) + "#" + stValue);
        }
    }
}
