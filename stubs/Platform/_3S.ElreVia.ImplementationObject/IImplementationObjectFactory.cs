// Stand-in for the host platform: creates the implementation of one language.
namespace _3S.ElreVia.ImplementationObject
{
    public interface IImplementationObjectFactory
    {
        IImplementationObject Create();

        /// <summary>The language's name, as the wizard lists it.</summary>
        string Name { get; }
    }
}
