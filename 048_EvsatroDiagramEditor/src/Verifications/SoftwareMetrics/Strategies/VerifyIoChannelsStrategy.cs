/*
 * Counts the IO channels mapped to the IO application of the PLC controller and compares them with
 * the OEM limit. GetUsedCount walks the controller's task mappings and counts each mapped data
 * element through the recursive CountDataElements. Components of the same bit field are counted
 * only once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CdsObjectsHelper.Objects;
using CodeObject;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Utilities;
using Evsatro.DiagramEditor.OemSettings;

using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strategies
{
    internal class VerifyIoChannelsStrategy : ISoftwareMetricVerificationStrategy
    {
        private readonly IFinder finder;
        private readonly IOemCommonFeatures oemCommonFeatures;

        public VerifyIoChannelsStrategy(
            IFinder finder,
            IOemCommonFeatures oemCommonFeatures)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(oemCommonFeatures, nameof(oemCommonFeatures));

            this.finder = finder;
            this.oemCommonFeatures = oemCommonFeatures;
        }

        public string ErrorMessage => Strings.VerifyIoChannelsError;

        public string InfoMessage => Strings.VerifyIoChannelsInfo;

        public int GetMaxCount() => this.oemCommonFeatures.GetSoftwareMetricsMaxIoChannelsCount(this.finder.PlcDeviceIdentification);

        public int GetUsedCount()
        {
            ObjectRef deviceRef = this.finder.PlcDeviceRef;

            IDeviceObject10 controller = Deps.ObjectMgr.GetObjectToRead(deviceRef.ProjectHandle, deviceRef.ObjectGuid)?.Object as IDeviceObject10;

            // A missing controller, or one that does not implement the expected interface, gives
            // 0.
            if (controller == null)
                return 0;

            List<IIOTaskUsage> userMapping = controller.GetTaskMappings((((IDeviceObject2)controller).DriverInfo as IDriverInfo2).IoApplication);
            // Missing mappings give -1, which VerifySoftwareMetrics reports as within any
            // non-negative limit.
            if (userMapping == null)
                return -1;

            ulong noOfChannels = 0;
            LList<object> visitedBitFields = new LList<object>();
            foreach (IDataElement taskmap in userMapping.Select(taskmap => taskmap.DataElement))
            {
                // Bit-field components are recognized by runtime type name. Only the first mapped
                // component of each parent is counted, so three mapped bits of one parent add what
                // one of them adds.
                if (taskmap.GetType().Name.Equals("DataElementBitFieldComponent"))
                {
                    object parent = taskmap.GetType().GetProperty("Parent")?.GetValue(taskmap);
                    if (parent != null)
                    {
                        if (visitedBitFields.Contains(parent))
                            continue;

                        visitedBitFields.Add(parent);
                    }
                }

                noOfChannels += CountDataElements(taskmap as IDataElement6);
            }

            return (int)noOfChannels;
        }

        /// <summary>
        /// Counts the leaf elements reachable from the element. An element whose access right is
        /// None adds 0, one with a base type adds 1, and any other adds the sum over its
        /// sub-elements.
        /// </summary>
        private ulong CountDataElements(IDataElement6 dataElement)
        {
            // For a runtime type named DataElementBase, the access right comes from the parent
            // when the parent is an IParameter whose reflected IsParameter property is true;
            // otherwise it comes from the element itself.
            object parent = dataElement.GetType().Name.Equals("DataElementBase") ? dataElement.GetType().GetProperty("Parent")?.GetValue(dataElement) : null;
            bool isParameter = false;
            PropertyInfo propertyInfo = parent?.GetType().GetProperty("IsParameter");
            if (propertyInfo != null)
            {
                isParameter = (bool)propertyInfo.GetValue(parent);
            }

            AccessRight accessRight = (parent is IParameter) && isParameter ? (parent as IParameter).GetAccessRight(false) : dataElement.GetAccessRight(false);
            if (dataElement == null || accessRight == AccessRight.None)
            {
                return 0;
            }

            if (dataElement.HasBaseType)
            {
                return 1;
            }

            ulong noOfChannels = 0;
            IEnumerator elemts = dataElement.SubElements.GetEnumerator();
            while (elemts.MoveNext())
            {
                noOfChannels += CountDataElements(elemts.Current as IDataElement6);
            }

            return noOfChannels;
        }
    }
}
