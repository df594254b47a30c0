using System.Reflection;

/// <summary>
/// The product, version and stage the running program was built as: the product is the program's
/// own, the version and stage those of <see cref="Versions"/>.
/// </summary>
internal static class AssembliesCommonInfo
{
    public static string AssemblyProduct => (Assembly.GetEntryAssembly() ?? typeof(AssembliesCommonInfo).Assembly).GetCustomAttribute<AssemblyProductAttribute>()?.Product;

    public static string AssemblyVersion => Versions.CurrentVersion;

    public static string AssemblyStage => Versions.CurrentStage;
}
