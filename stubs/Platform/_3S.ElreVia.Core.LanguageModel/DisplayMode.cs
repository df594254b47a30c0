// Stand-in for the host platform: the number base a converter writes integers in.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum DisplayMode
    {
        Binary,
        Decimal,
        Hexadecimal,
        Hex = Hexadecimal,
        Hexadezimal = Hexadecimal,
        NumberDec = Decimal,
        /// <summary>The mode the user's options give; the stand-in's converter writes it in decimal.</summary>
        SystemDefault,
        /// <summary>The literal forms of the extended IL; the stand-in's converter writes it in decimal.</summary>
        ExtenedIl
    }
}
