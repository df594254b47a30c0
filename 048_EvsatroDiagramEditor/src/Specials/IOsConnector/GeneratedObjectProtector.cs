/*
 * Cancels any attempt to modify the object whose guid is UpdateIoMappings.IntegratedIoGvlGuid by
 * raising an ApplicationException; requests for every other object pass unchanged.
 */
namespace Evsatro.DiagramEditor.Specials.IOsConnector
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;

    [TypeGuid("53EDE313-38F0-44A0-9A4E-92556DE5117B")]
    public class GeneratedObjectProtector : IGeneratedObjectProtector
    {
        #region Public Methods and Operators

        public void CheckPermissionToModify(object editor, MetaObjectCancelEventArgs args)
        {
            if (args.ObjectGuid == UpdateIoMappings.IntegratedIoGvlGuid)
            {
                args.Cancel(new System.ApplicationException());
            }
        }

        #endregion
    }
}
