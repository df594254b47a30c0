namespace Evsatro.DiagramEditor.Objects
{
    using global::_3S.ElreVia.Core.Objects;

    /// <summary>
    /// Extension point for Nexto visual studio implementation (Pous, GVLs, ...) check,
    /// which overrides project structure possibility given by CxM. 
    /// </summary>
    public interface INextoObjectRelationshipCheckProvider
    {
        /// <summary>
        /// Checks if a <paramref name="childObjectType"/> can be added within a <paramref name="parentObject"/>
        /// or <paramref name="parentObject"/> is not valid for <paramref name="childObjectType"/>.
        /// </summary>
        /// <param name="childObjectType">To be inserted child type.</param>
        /// <param name="embeddedChildObjectTypes">Already inserted child types.</param>
        /// <param name="parentObject">Target parent stub.</param>
        /// <param name="index">Index in parent object where the stub should be moved.</param>
        /// <param name="handled">
        /// True if a rule was found for the <paramref name="childObjectType"/> and <paramref name="parentObject"/>,
        /// so the rule is applicable. False otherwise.
        /// </param>
        /// <param name="acceptable">
        /// True if the operation is accepted. False if an exception occurred.
        /// This parameter has no matter if <paramref name="handled"/> is false.
        /// </param>
        void CheckParentObjectAcceptance(int projectHandle, System.Type childObjectType, System.Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable);
    }
}
