namespace CdsObjectsHelper.Verifications
{
    /// <summary>
    /// A check that runs before each compile.
    /// </summary>
    public interface IOnBeforeCompileVerifier
    {
        void VerifyBeforeCompile(IVerifyContext context);
    }
}
