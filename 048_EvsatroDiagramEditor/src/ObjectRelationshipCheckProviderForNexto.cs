/*
 * Routes parent-acceptance checks to the registered Nexto-specific providers, but only in projects
 * that contain a Nexto PLC device. Each provider is asked in turn, and the first one that marks
 * the request handled fixes the answer. With no Nexto device, no providers, or none handling the
 * request, both flags end false.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices;
using static Evsatro.DiagramEditor.AP;


namespace Evsatro.DiagramEditor
{
    [TypeGuid("{f4b35e78-de05-4eb3-99e9-2f45436cc692}")]
    public class ObjectRelationshipCheckProviderForNexto : IObjectRelationshipCheckProvider
    {
        public void CheckParentObjectAcceptance(
            int projectHandle,
            IObject obj,
            IObject parentObject,
            out bool handled,
            out bool acceptable)
        {
            // Forwards the object's runtime type, with no embedded types and index -1, to the
            // type-based overload.
            CheckParentObjectAcceptance(
                projectHandle,
                obj.GetType(),
                null,
                parentObject,
                -1,
                out handled,
                out acceptable);
        }

        public void CheckParentObjectAcceptance(
            int projectHandle,
            Type childObjectType,
            Type[] embeddedChildObjectTypes,
            IObject parentObject,
            int index,
            out bool handled,
            out bool acceptable)
        {
            handled = false;
            acceptable = false;

            // Without a Nexto PLC device no provider is consulted and the defaults stand.
            if (CoDeSysDeviceHelper.HasNextoPlcDevice(projectHandle))
            {
                // Each call overwrites both flags, so the final values come either from the first
                // handling provider or from the last one asked.
                foreach (var provider in Deps.NextoObjectRelationshipCheckProviders)
                {
                    provider.CheckParentObjectAcceptance(
                        projectHandle,
                        childObjectType,
                        embeddedChildObjectTypes,
                        parentObject,
                        index,
                        out handled,
                        out acceptable);

                    // Stopping here keeps later providers from overriding an earlier verdict.
                    if (handled)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Never handles relationship checks, so the result stays 0.
        /// </summary>
        public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
        {
            handled = false;
            result = 0;
        }
    }
}
