using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.IoMappings
{
    /// <summary>A variable mapped onto an I/O channel of a device, with the channel's position for messages.</summary>
    public class IoMapping
    {
        public IoMapping(string variableName, long positionId)
        {
            VariableName = variableName;
            PositionId = positionId;
        }

        public string VariableName { get; }

        public long PositionId { get; }
    }

    /// <summary>Reads the I/O mappings of a project's devices.</summary>
    public static class IoMappingProvider
    {
        /// <summary>
        /// Each device of the project that has a variable mapped onto a channel of its connectors
        /// (a parameter or one of its sub-elements), with those mappings.
        /// </summary>
        public static Dictionary<IMetaObject, List<IoMapping>> GetIoMappings(int projectHandle)
        {
            var objectMgr = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            var result = new Dictionary<IMetaObject, List<IoMapping>>();
            foreach (var objectGuid in objectMgr.GetAllObjects(projectHandle))
            {
                IMetaObject metaObject = objectMgr.GetObjectToRead(projectHandle, objectGuid);
                if (!(metaObject.Object is IDeviceObject device))
                    continue;
                var mappings = device.Connectors.Cast<IConnector>()
                    .SelectMany(connector => connector.HostParameterSet.Cast<IDataElement>())
                    .SelectMany(Mappings)
                    .ToList();
                if (mappings.Count > 0)
                    result.Add(metaObject, mappings);
            }
            return result;
        }

        private static IEnumerable<IoMapping> Mappings(IDataElement element)
        {
            if (element.IoMapping != null)
            {
                foreach (IVariableMapping mapping in element.IoMapping.VariableMappings)
                {
                    if (!string.IsNullOrEmpty(mapping.Variable))
                        yield return new IoMapping(mapping.Variable, (element as IDataElement2)?.LanguageModelPositionId ?? -1);
                }
            }
            if (element.HasSubElements)
            {
                foreach (IDataElement subElement in element.SubElements)
                {
                    foreach (IoMapping mapping in Mappings(subElement))
                        yield return mapping;
                }
            }
        }
    }
}
