namespace NextoSystem.LanguageModel.Actions
{
    /// <summary>
    /// A step run for a Nexto-system target after the code of the project is generated.
    /// </summary>
    public interface IAfterGenerateCodeNextoSystemAction
    {
        void Execute();
    }
}
