/*
 * Page id strings for the target wizard; the class has no access modifier, so it is internal, and
 * const values are compiled into each place that uses them.
 */
namespace Evsatro.DiagramEditor.Wizard.TargetPages
{
    static class TargetPageIds
    {
        public const string IoConfiguration = "IoConfig";
        public const string RackAndPower = "Rack";
        public const string NetworkExpansion = "Network";
    }
}
