namespace CdsObjectsHelper.Verifications
{
    /// <summary>
    /// A check that runs after each compile.
    /// </summary>
    public interface IOnAfterCompileVerifier
    {
        void VerifyAfterCompile(IVerifyContext context);
    }
}
