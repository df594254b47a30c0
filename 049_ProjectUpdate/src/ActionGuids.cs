/*
 * Seven constant braced GUID strings, one per update step, kept in one place so that other code
 * can refer to each step by a shared identifier instead of repeating the literal.
 */
namespace ProjectUpdate
{
  internal static class ActionGuids
  {
    public const string ConfirmMissingConnectors = "{672EC32B-23DD-40B8-991D-DBF2D377BA79}";
    public const string ConfirmSafetyDeletion = "{704FAA46-F12C-494D-AAB9-00FB4D635A7F}";
    public const string ConfirmProfibusHeadsVersion = "{EF9921EF-0A76-4D96-8909-5A0265D7A0BF}";
    public const string ExecuteLegacyUpdate = "{16035F8E-E4D4-4386-BFB5-30A1C937468C}";
    public const string ExecutePostUpdateCommands = "{B066172E-9D5F-4279-977F-3FB6563FFCDE}";
    public const string ShowConfirmationMessage = "{8C831D0B-0D43-46BA-9BD5-0FB46000ED3D}";
    public const string UpdateTargetDevice = "{CE0D5003-7B10-49E7-8FE0-D4AFDFDA95C8}";
  }
}
