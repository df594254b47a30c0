namespace NextoSystem.LanguageModel.Actions
{
    /// <summary>
    /// A step run for a Nexto-system target before the project is compiled.
    /// </summary>
    public interface IBeforeCompileNextoSystemAction
    {
        void Execute();
    }
}
