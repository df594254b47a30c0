// Stand-in for the host platform: makes the elements of an SFC chart.
namespace _3S.ElreVia.SFCObject
{
    public interface ISFCElementFactory
    {
        ISFCElement CreateStep(string stName, bool bInitial);

        ISFCElement CreateTransition(string stCondition);

        ISFCElement CreateJump(string stTargetStep);
    }
}
