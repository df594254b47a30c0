/*
 * Shared string constants used by undo-related code.
 */
namespace CodeBase.Undo
{
    public static class UndoConstants
    {
        public const string TargetWizard = "TargetWizard";
    }
}
