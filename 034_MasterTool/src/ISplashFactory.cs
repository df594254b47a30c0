namespace MasterTool
{
    /// <summary>
    /// Makes the splash window of a product's user interface.
    /// </summary>
    public interface ISplashFactory
    {
        ISplash CreateSplash();
    }
}
