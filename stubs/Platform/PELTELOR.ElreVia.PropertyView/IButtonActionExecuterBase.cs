// Stand-in for the host platform: what a button cell of the property view runs when it is clicked.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IButtonActionExecuterBase
    {
    }

    public interface IButtonActionExecuterSimple : IButtonActionExecuterBase
    {
        void Execute();
    }
}
