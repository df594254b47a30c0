/*
 * Supplies scripting extensions for a base object. A script project gets only a
 * ScriptProjectDeviceExtension. A script object is looked up by handle and guid for its meta
 * object type: a device type yields a ScriptDeviceObject and an explicit connector type yields a
 * ScriptExplicitConnectorObjects, so one object can yield both or neither. Any other object yields
 * nothing, and since this is an iterator, nothing runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>
    /// Extends script projects with `add` (a device), and script objects that are devices or
    /// explicit connectors with their scripting API.
    /// </summary>
    [TypeGuid("{7C3E9A51-2D84-4B6F-9E10-5A4B3C2D1E0F}")]
    public class ScriptDeviceObjectExtensions : IScriptObjectExtensionProvider
    {
        public IEnumerable<object> GetExtensions(object baseObject)
        {
            var project = baseObject as IScriptProject;
            if (project != null)
            {
                yield return new ScriptProjectDeviceExtension(project);
                // A project gets no further checks, even if it also implements IScriptObject.
                yield break;
            }
            var scriptObject = baseObject as IScriptObject;
            if (scriptObject == null)
                yield break;
            Type objectType = APEnvironment.ObjectMgr.GetMetaObjectStub(scriptObject.handle, scriptObject.guid).ObjectType;
            // IsAssignableFrom accepts the interface itself and any type implementing it, so
            // derived device types also match.
            if (typeof(IDeviceObject2).IsAssignableFrom(objectType))
                yield return new ScriptDeviceObject(scriptObject);
            if (typeof(IExplicitConnector).IsAssignableFrom(objectType))
                yield return new ScriptExplicitConnectorObjects(scriptObject);
        }
    }
}
