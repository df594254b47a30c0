/*
 * Network type choices; the members take int values from zero in declaration order, so reordering
 * them changes their stored values.
 */
namespace Evsatro.DiagramEditor.Wizard
{
    public enum NetworkType
    {
        Single,
        SingleFailureDisable,
        SingleFailureEnable,
        Redundant,
        RedundantFailureDisable,
        RedundantFailureEnable,
        Blank
    }
}
