/*
 * Declares one call that updates NX5001 data for an object, given a project handle and the
 * object's Guid.
 */
namespace Evsatro.DiagramEditor
{
    using System;

    public interface IProfibusRedundancy
    {
        void UpdateNX5001(int projectHandle, Guid objectGuid);
    }
}
