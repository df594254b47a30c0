/*
 * Turns the DevicesConstraints section of an OEM customization XML into device constraints and
 * target constraints, using factories reached through AP.Deps. LoadFromOemXml first registers
 * named library filters, include filters and selectors in dictionaries, and only then reads
 * DeviceConstraints elements, because those refer to the earlier entries by name. A lookup of a
 * name that is not registered throws InvalidOperationException, so the declaration order in the
 * XML matters too. The named dictionaries keep their contents between loads, while the two result
 * lists are replaced on each load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using CdsObjectsHelper;
using CdsObjectsHelper.Devices;
using DeviceService;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.DevicesConstraints
{
    public class OemDeviceConstraintsXmlLoader
    {
        /// <summary>
        /// Replaced with new lists at the start of every LoadFromOemXml call; the public properties
        /// expose them read-only.
        /// </summary>
        private List<IDeviceConstraints> _devicesConstraints = new List<IDeviceConstraints>();
        private List<TargetConstraints> _targetsConstraints = new List<TargetConstraints>();

        /// <summary>
        /// Lookup tables filled by the public Load methods; Dictionary.Add throws on a null name or
        /// on a name already present, including one registered by an earlier load.
        /// </summary>
        private Dictionary<string, MatchDeviceCriteria> _selectorsByName = new Dictionary<string, MatchDeviceCriteria>();
        private Dictionary<string, ILibraryFilter> _libraryFiltersByName = new Dictionary<string, ILibraryFilter>();
        private Dictionary<string, IDeviceFilter> _includeFiltersByName = new Dictionary<string, IDeviceFilter>();
        /// <summary>
        /// A Target whose Compiler attribute equals this value builds its TargetConstraints without
        /// a compiler string.
        /// </summary>
        private const string AllVersions = "*";

        #region Properties

        public IReadOnlyCollection<IDeviceConstraints> DevicesConstraints
            => _devicesConstraints;

        public IReadOnlyCollection<TargetConstraints> TargetsConstraints
            => _targetsConstraints;

        #endregion /Properties

        #region Public methods

        /// <summary>
        /// The sections are read in a fixed order: LibraryFilter, IncludeFilter,
        /// Selectors/Selector, then DeviceConstraints. This order lets the later sections import or
        /// reference names that the earlier ones registered.
        /// </summary>
        public void LoadFromOemXml(string xmlPath)
        {
            _devicesConstraints = new List<IDeviceConstraints>();
            _targetsConstraints = new List<TargetConstraints>();
            // The lists are reset before this check, so when the option is set both results are
            // empty and the file is never opened.
            if (ConfigurationOptions.NotDeviceConstraints.Value)
            {
                return;
            }
            var oemXmlDoc = XDocument.Load(xmlPath);
            // When the DevicesConstraints section is absent, the load finishes with empty results.
            var oemCustomizationElements = oemXmlDoc.Root.XPathSelectElement("/OEMCustomization/DevicesConstraints");

            if (oemCustomizationElements != null)
            {
                foreach (var libraryFilterElement in oemCustomizationElements.XPathSelectElements("./LibraryFilter"))
                {
                    LoadFromXmlLibraryConstraintsElement(libraryFilterElement);
                }

                foreach (var includeFilterElement in oemCustomizationElements.XPathSelectElements("./IncludeFilter"))
                {
                    LoadFromXmlIncludeFilterConstraintsElement(includeFilterElement);
                }

                foreach (var selectorElement in oemCustomizationElements.XPathSelectElements("./Selectors/Selector"))
                {
                    LoadFromXmlSelectorElement(selectorElement);
                }

                foreach (var deviceConstraintsElement in oemCustomizationElements.XPathSelectElements("./DeviceConstraints"))
                {
                    LoadFromXmlDeviceConstraintsElement(deviceConstraintsElement);
                }
            }
        }

        public void LoadFromXmlIncludeFilterConstraintsElement(XElement includeFilterElement)
        {
            if (includeFilterElement== null)
            {
                throw new ArgumentNullException(nameof(includeFilterElement));
            }

            var name = GetStringValueOrNull(includeFilterElement, "Name");
            var filter = CreateFilter(includeFilterElement);
            // The Name attribute is optional in the read, but a missing one gives a null key, and
            // Add then throws.
            _includeFiltersByName.Add(name, filter);
        }

        public void LoadFromXmlLibraryConstraintsElement(XElement libraryConstraintsElement)
        {
            if (libraryConstraintsElement == null)
            {
                throw new ArgumentNullException(nameof(libraryConstraintsElement));
            }

            var name = GetStringValueOrNull(libraryConstraintsElement, "Name");
            var libraryFilter = CreateLibraryFilter(libraryConstraintsElement);
            _libraryFiltersByName.Add(name, libraryFilter);
        }

        /// <summary>
        /// Name is required here, because GetStringValue dereferences the attribute. A SelectDevice
        /// may reference a selector by name, but only one registered earlier.
        /// </summary>
        public void LoadFromXmlSelectorElement(XElement selectorElement)
        {
            if (selectorElement == null)
            {
                throw new ArgumentNullException(nameof(selectorElement));
            }

            var name = GetStringValue(selectorElement, "Name");
            // ToArray builds all criteria now, so an unknown selector reference throws during this
            // call.
            var selectDevices = CreateAnyCriteria(selectorElement.XPathSelectElements("./SelectDevice")
                .Select(s => GetSelectorOrCreateMatchDevice(s))
                .ToArray());

            _selectorsByName.Add(name, selectDevices);
        }

        /// <summary>
        /// Combines target criteria, device and connector relationships, a library relationship and
        /// an object relationship into one IDeviceConstraints. The method appends that result to
        /// the list.
        /// </summary>
        public void LoadFromXmlDeviceConstraintsElement(XElement deviceConstraintsElement)
        {
            if (deviceConstraintsElement == null)
            {
                throw new ArgumentNullException(nameof(deviceConstraintsElement));
            }

            // ToArray runs the callbacks immediately, so every Target adds its TargetConstraints
            // to the list before the device constraints are built, even if a later step throws.
            var matchTargetCriteria = CreateAnyCriteria(deviceConstraintsElement.XPathSelectElements("./Targets/Target")
                .Select(t => CreateMatchTargetDevice(t, targetConstraints => _targetsConstraints.Add(targetConstraints)))
                .ToArray());

            var deviceElements = deviceConstraintsElement.XPathSelectElements("./Devices/Device");
            var connectorElements = deviceConstraintsElement.XPathSelectElements("./Devices/Connector");

            // Device and connector relationships stay deferred LINQ queries, so their criteria,
            // filters and any unknown-name exceptions are produced only when CreateConstraints or
            // later code enumerates them.
            var deviceRelationships = deviceElements
                .Select(deviceElement => new { deviceElement, matchDevice = GetSelectorOrCreateMatchDevice(deviceElement) })
                .Select(a => new { a.deviceElement, a.matchDevice, filter = CreateFilter(a.deviceElement.XPathSelectElement("./Filters")) })
                .Select(a => new { a.deviceElement, a.matchDevice, a.filter, relationship = AP.Deps.DeviceConstraintsFactory.CreateRelationship(a.matchDevice, a.filter) })
                .Select(a => a.relationship);

            var connectorRelationships = connectorElements
                .Select(connectorElement => new { connectorElement, matchConnector = CreateMatchConnector(connectorElement) })
                .Select(a => new { a.connectorElement, a.matchConnector, filter = CreateFilter(a.connectorElement.XPathSelectElement("./Filters")) })
                .Select(a => new { a.connectorElement, a.matchConnector, a.filter, relationship = AP.Deps.DeviceConstraintsFactory.CreateConnectorRelationship(a.matchConnector, a.filter) })
                .Select(a => a.relationship);

            // A missing LibraryFilter or ObjectFilter child yields a null filter, which is passed
            // on to the relationship factory as is.
            var libraryFilter = CreateLibraryFilter(deviceConstraintsElement.XPathSelectElement("./LibraryFilter"));
            var libraryRelationship = AP.Deps.LibraryConstraintsFactory.CreateRelationship(libraryFilter);

            var objectFilter = CreateObjectFilter(deviceConstraintsElement.XPathSelectElement("./ObjectFilter"));
            var objectRelationship = AP.Deps.ObjectConstraintsFactory.CreateRelationship(objectFilter);

            var deviceContraints = AP.Deps.DeviceConstraintsFactory.CreateConstraints(matchTargetCriteria, deviceRelationships, connectorRelationships, libraryRelationship, objectRelationship);
            _devicesConstraints.Add(deviceContraints);
        }

        #endregion /Public methods

        #region Private methods

        /// <summary>
        /// The moduleType attribute is required and must parse as an int; otherwise a
        /// NullReferenceException or FormatException is thrown.
        /// </summary>
        private static MatchConnectorCriteria CreateMatchConnector(XElement element)
        {
            var moduleType = GetIntegerValue(element, "moduleType");
            return AP.Deps.MatchConnectorFactory.Create(moduleType);
        }

        private static MatchDeviceCriteria CreateMatchDevice(XElement element)
        {
            return AP.Deps.CreateMatchDeviceCriteria.Execute(element);
        }

        private static MatchDeviceCriteria CreateAnyCriteria(IEnumerable<MatchDeviceCriteria> matches)
        {
            return AP.Deps.MatchDeviceFactory.CreateAny(matches);
        }

        /// <summary>
        /// The attribute must exist; a missing one throws NullReferenceException.
        /// </summary>
        private static string GetStringValue(XElement element, string attributName)
        {
            return element.Attribute(attributName).Value;
        }

        /// <summary>
        /// Returns null for a missing attribute, and also for a null element, since the attribute
        /// is read without a null check only on the value.
        /// </summary>
        private static string GetStringValueOrNull(XElement element, string attributName)
        {
            return element.Attribute(attributName)?.Value;
        }

        /// <summary>
        /// Throws when the attribute is missing or is not a valid GUID string.
        /// </summary>
        private static Guid GetGuidValue(XElement element, string attributName)
        {
            return Guid.Parse(element.Attribute(attributName).Value);
        }

        /// <summary>
        /// Tolerates a null element, a missing attribute or unparseable text, and returns
        /// Guid.Empty in all three cases.
        /// </summary>
        private static Guid GetGuidValueOrEmpty(XElement element, string attributName)
        {
            if (Guid.TryParse(element?.Attribute(attributName)?.Value, out var guid))
            {
                return guid;
            }

            return Guid.Empty;
        }

        private static int GetIntegerValue(XElement element, string attributName)
        {
            return int.Parse(GetStringValue(element, attributName));
        }

        /// <summary>
        /// A missing attribute gives null; a present but non-numeric value still throws
        /// FormatException. For example, MaxCount="4" gives 4.
        /// </summary>
        private static int? GetIntegerValueOrNull(XElement element, string attributName)
        {
            var intValue = GetStringValueOrNull(element, attributName);

            if (intValue != null)
            {
                return int.Parse(intValue);
            }

            return null;
        }

        /// <summary>
        /// A Name attribute marks a device include: its match criteria come from the element
        /// itself, with optional MaxCount and any Interfaces children. Without Name, the element is
        /// read as a connector include keyed by moduleType.
        /// </summary>
        private static IDeviceInclude CreateInclude(XElement includeElement)
        {
            if (GetStringValueOrNull(includeElement,"Name") != null)
            {
                var matchD = CreateMatchDevice(includeElement);
                var maxC = GetIntegerValueOrNull(includeElement, "MaxCount");
                var interfacesEl = includeElement.XPathSelectElements("./Interfaces");

                if (interfacesEl != null && interfacesEl.Count() > 0)
                {
                    return AP.Deps.DeviceConstraintsFactory.CreateInclude(interfacesEl, matchD, maxC);
                }

                // With no Interfaces children, the factory receives an empty sequence instead of
                // an empty query.
                return AP.Deps.DeviceConstraintsFactory.CreateInclude(XElement.EmptySequence, matchD, maxC);
            }

            var matchC = CreateMatchConnector(includeElement);
            return AP.Deps.DeviceConstraintsFactory.CreateInclude(matchC);
        }

        /// <summary>
        /// The resulting exclude set is the element's own Exclude entries unioned with the Excludes
        /// of every imported named filter. Duplicates are removed by default equality.
        /// </summary>
        private ILibraryFilter CreateLibraryFilter(XElement libraryFilterElement)
        {
            if (libraryFilterElement == null)
            {
                return null;
            }
            var libraryFilters = ImportLibraryFilters(libraryFilterElement.XPathSelectElements("./ImportLibraryFilter"));
            var excludes = CreateLibraryExcludes(libraryFilterElement.XPathSelectElements("./Exclude"));

            // ImportLibraryFilters is an iterator, so an unknown import name throws only when this
            // union is enumerated, not inside this method.
            var importLibraryFilters = libraryFilters.SelectMany(i => i.Excludes);
            var librariesExcludes = excludes.Union(importLibraryFilters);

            return AP.Deps.LibraryConstraintsFactory.CreateFilter(librariesExcludes);
        }

        /// <summary>
        /// Yields the registered filters in document order and throws at the first name that is not
        /// in the dictionary.
        /// </summary>
        private IEnumerable<ILibraryFilter> ImportLibraryFilters(IEnumerable<XElement> importElements)
        {
            foreach (var importElement in importElements)
            {
                var name = GetStringValueOrNull(importElement, "Name");
                if (_libraryFiltersByName.TryGetValue(name, out var libraryFilter))
                {
                    yield return libraryFilter;
                }
                else
                {
                    throw new InvalidOperationException($"The library filter name '{name}' doesn't exist.");
                }
            }
        }

        /// <summary>
        /// Returns null for a missing element; otherwise wraps the resolved object factories in a
        /// filter.
        /// </summary>
        private IObjectFilter CreateObjectFilter(XElement objectFilterElement)
        {
            if (objectFilterElement == null)
            {
                return null;
            }

            var excludes = CreateObjectExcludes(objectFilterElement.XPathSelectElements("./Exclude"));
            return AP.Deps.ObjectConstraintsFactory.CreateFilter(excludes);
        }

        /// <summary>
        /// Exclude elements whose Company is missing, empty or whitespace are skipped silently. The
        /// others pair the company match with the LibName values of their Except children.
        /// </summary>
        private IEnumerable<ILibraryExclude> CreateLibraryExcludes(IEnumerable<XElement> excludeElements)
        {
            foreach (var excludeElement in excludeElements)
            {
                var libraryName = GetStringValueOrNull(excludeElement, "Company");
                if (!string.IsNullOrWhiteSpace(libraryName))
                {
                    var excludeLibraries = GetExceptLibraries(excludeElement.XPathSelectElements("./Except"));
                    var library = AP.Deps.MatchLibraryFactory.Create(libraryName);
                    var libraryExclude = AP.Deps.LibraryConstraintsFactory.CreateExclude(library, excludeLibraries);
                    yield return libraryExclude;
                }
            }
        }

        /// <summary>
        /// Each Except child needs a LibName attribute; the null check only guards a null sequence
        /// argument.
        /// </summary>
        private IEnumerable<string> GetExceptLibraries(IEnumerable<XElement> excludeElements)
        {
            if (excludeElements != null)
            {
                foreach (var excludeElement in excludeElements)
                {
                    yield return GetStringValue(excludeElement, "LibName");
                }
            }
        }

        /// <summary>
        /// ObjectFactoryGuid is required and must parse. A GUID for which GetFactory returns null
        /// is dropped without error.
        /// </summary>
        private IEnumerable<IObjectFactory> CreateObjectExcludes(IEnumerable<XElement> excludeElements)
        {
            var objectFactoryMgr = AP.ObjectManager.ObjectFactoryManager;
            foreach (var excludeElement in excludeElements)
            {
                var objFactoryGuid = GetGuidValue(excludeElement, "ObjectFactoryGuid");
                var objectFactory = objectFactoryMgr.GetFactory(objFactoryGuid);

                if (objectFactory != null)
                {
                    yield return objectFactory;
                }
            }
        }
  
        /// <summary>
        /// Builds the target's device criteria and reports a TargetConstraints for it through the
        /// callback. The Compiler attribute is dereferenced whenever a callback is given, so it
        /// must be present in that case.
        /// </summary>
        private MatchDeviceCriteria CreateMatchTargetDevice(XElement targetElement, Action<TargetConstraints> addTargetConstraints)
        {
            var matchD = GetSelectorOrCreateMatchDevice(targetElement);
            var compiler = GetStringValueOrNull(targetElement, "Compiler");

            if (addTargetConstraints != null)
            {
                if (compiler.Equals(AllVersions, StringComparison.InvariantCulture))
                {
                    var targetConstraints = new TargetConstraints(matchD);
                    addTargetConstraints(targetConstraints);
                }
                else
                {
                    var targetConstraints = new TargetConstraints(matchD, compiler);
                    addTargetConstraints(targetConstraints);
                }
                
            }
            return matchD;
        }

        /// <summary>
        /// A Selector attribute resolves to a previously registered selector; otherwise criteria
        /// are built from the element's own attributes. A selector name that is not registered
        /// throws at once.
        /// </summary>
        private MatchDeviceCriteria GetSelectorOrCreateMatchDevice(XElement element)
        {
            var selectorName = GetStringValueOrNull(element, "Selector");
            if (selectorName != null)
            {
                if (_selectorsByName.TryGetValue(selectorName, out var selectDevices))
                {
                    return selectDevices;
                }
                throw new InvalidOperationException($"The selector name '{selectorName}' doesn't exist.");
            }
            return CreateMatchDevice(element);
        }

        /// <summary>
        /// Returns null for a missing Filters element. MaxChildrenCount is optional and stays null
        /// when absent.
        /// </summary>
        private IDeviceFilter CreateFilter(XElement filterElement)
        {
            if (filterElement == null)
            {
                return null;
            }

            var maxChildrenCount = GetIntegerValueOrNull(filterElement, "MaxChildrenCount");

            // Beta-only includes are removed before anything is built, so they never reach the
            // factory.
            var includesElements = filterElement.XPathSelectElements("./Include").ToArray();
            includesElements = BetaElementRemover(includesElements);
            // Null, not an empty sequence, marks "no local includes"; the branches below depend on
            // that. The Select is deferred, so CreateInclude runs when the factory enumerates it.
            var filtersIncludes = includesElements.Length == 0 ? null : includesElements.Select(i => CreateInclude(i));

            // Imports are resolved lazily, and an unknown name throws only if a branch that uses
            // imported enumerates it.
            var imported = ImportIncludeFilters(filterElement.XPathSelectElements("./IncludeFilter/ImportIncludes"))
                .SelectMany(i => i.Includes);
            var nameFilter = GetStringValueOrNull(filterElement, "Name");
            // With no Name and no local includes, the filter is made only of imported includes.
            if (nameFilter == null && filtersIncludes == null)
            {
                return AP.Deps.DeviceConstraintsFactory.CreateFilter(imported, maxChildrenCount);
            }

            // Without a Name, local and imported includes are merged. For example, imports {A, B}
            // and locals {B, C} give {A, B, C}.
            if (nameFilter == null && filtersIncludes != null)
            {
                var includes = imported.Union(filtersIncludes);
                return AP.Deps.DeviceConstraintsFactory.CreateFilter(includes, maxChildrenCount);
            }
            // With a Name, imports are ignored and only the local includes are used. That is null
            // when the filter had no Include children.
            return AP.Deps.DeviceConstraintsFactory.CreateFilter(filtersIncludes, maxChildrenCount);
        }

        /// <summary>
        /// Drops Include elements marked OnlyBetaVersion="true" when the running build number is
        /// 200 or more. For example, [A, B(beta true), C] at build 210 becomes [A, C], while at
        /// build 150 all three stay.
        /// </summary>
        private static XElement[] BetaElementRemover(XElement[] includesElements)
        {   
            // foreach evaluates the array once, so reassigning includesElements inside the loop
            // does not disturb the iteration.
            foreach (var includElement in includesElements)
            {
                var betaVersion = GetStringValueOrNull(includElement, "OnlyBetaVersion");
                // bool.Parse accepts only "true" or "false" (any case), and throws FormatException
                // for other text.
                if (betaVersion != null && bool.Parse(betaVersion) && Key.SoftwareInformation.CurrentVersion.Version.Build >= 200)
                {
                    var x = includesElements.ToList();
                    x.Remove(includElement);
                    includesElements = x.ToArray();
                }
            }
            return includesElements;
        }

        /// <summary>
        /// Resolves each ImportIncludes name against the registered include filters in order, and
        /// throws at the first name that is missing.
        /// </summary>
        private IEnumerable<IDeviceFilter> ImportIncludeFilters(IEnumerable<XElement> importElements)
        {
            foreach (var importElement in importElements)
            {
                var name = GetStringValueOrNull(importElement, "Name");
                if (_includeFiltersByName.TryGetValue(name, out var includeFilter))
                {
                    yield return includeFilter;
                }
                else
                {
                    throw new InvalidOperationException($"The include filter name '{name}' doesn't exist.");
                }
            }
        }

        #endregion /Private methods
    }
}
