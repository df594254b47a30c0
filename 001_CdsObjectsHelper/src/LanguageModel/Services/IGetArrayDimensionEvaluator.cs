namespace CdsObjectsHelper.LanguageModel.Services
{
    /// <summary>
    /// Service the part injects; no caller asks anything of it yet.
    /// </summary>
    public interface IGetArrayDimensionEvaluator
    {
    }
}
