/*
 * Answers lookups about the project object a finder was created for: its application, its PLC
 * device, and their children such as tasks, GVLs, DUTs and POUs. The reference is held as an
 * optional ObjectRef. The reference stub, application stub, PLC device stub and device
 * identification are resolved from it on first use and cached in fields. Most lookups delegate to
 * static CodeObject.Finder helpers starting from ApplicationStub or PlcDeviceStub, so they need a
 * resolvable reference.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using CodeObject;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Messages;

namespace CdsObjectsHelper.Objects
{
    internal class Finder : IFinder
    {
        /// <summary>
        /// These fields are not readonly because GetField fills them through ref parameters.
        /// </summary>
        private IDeviceIdentification plcDeviceIdentification;
        private IMetaObjectStub plcDeviceStub, applicationStub, referenceStub;

        public Finder()
        {
        }

        public Finder(IMetaObjectStub referenceStub)
        {
            // A null stub leaves ReferenceRef null, which gives the same finder as the
            // parameterless constructor.
            if (referenceStub is null)
                return;
            ReferenceRef = CodeObject.ObjectRef.ToObjectRef(referenceStub);
            // Keeping the given stub spares ReferenceStub a later conversion from the reference.
            this.referenceStub = referenceStub;
        }

        public Finder(CodeObject.ObjectRef? referenceRef)
        {
            ReferenceRef = referenceRef;
        }

        public CodeObject.ObjectRef? ReferenceRef { get; }

        public int ProjectHandle => ReferenceRef?.ProjectHandle ?? -1;

        /// <summary>
        /// This is a lifted comparison: a null ReferenceRef gives null &gt;= 0, which is false, so
        /// a finder without a reference has no project.
        /// </summary>
        public bool HasProject => ReferenceRef?.ProjectHandle >= 0;

        /// <summary>
        /// Without a project the finder counts as empty. ReferenceRef!.Value is only read after
        /// HasProject has shown it is non-null.
        /// </summary>
        public bool IsEmpty => HasProject ? ReferenceRef!.Value.IsEmpty : true;

        /// <summary>
        /// With no reference, ReferenceRef!.Value throws InvalidOperationException, so every member
        /// built on ReferenceStub needs a reference.
        /// </summary>
        public IMetaObjectStub ReferenceStub => GetField(ref referenceStub, () => CodeObject.Stubber.ToStub(ReferenceRef!.Value));

        public IDeviceIdentification PlcDeviceIdentification => GetField(ref plcDeviceIdentification, CodeObject.Finder.GetPlcDeviceIdentificationFrom);

        public IMetaObjectStub PlcDeviceStub => GetField(ref plcDeviceStub, CodeObject.Finder.GetPlcDeviceFrom);

        public IMetaObjectStub ApplicationStub => GetField(ref applicationStub, CodeObject.Finder.GetApplicationFrom);

        public IMetaObjectStub GetApplicationChild(Func<IMetaObjectStub, bool> match) => CodeObject.Finder.GetApplicationChildFrom(ApplicationStub, match);

        public IMetaObjectStub GetApplicationChild<TObject>() => CodeObject.Finder.GetApplicationChildFrom<TObject>(ApplicationStub);

        public IEnumerable<IMetaObjectStub> GetApplicationChildren(Func<IMetaObjectStub, bool> match)
        {
            // Only this overload checks its match argument; the other GetApplicationChildren
            // overloads take none.
            Guard.IsNotNull(match, nameof(match));
            return ApplicationStub.GetChildren<IObject>(match);
        }

        public IEnumerable<IMetaObjectStub> GetApplicationChildren<TObject>() => ApplicationStub.GetChildren<TObject>();

        public IEnumerable<IMetaObjectStub> GetApplicationChildren() => ApplicationStub.GetChildren<IObject>();

        public IMetaObjectStub GetLibMan() => CodeObject.Finder.GetLibManFrom(ApplicationStub);

        public IMetaObjectStub GetTaskConfig() => CodeObject.Finder.GetTaskConfigFrom(ApplicationStub);

        public IMetaObjectStub GetTask(string taskName) => CodeObject.Finder.GetTaskFrom(ApplicationStub, taskName);

        public bool ExistsTask(string taskName) => CodeObject.Finder.ExistsTaskFrom(ApplicationStub, taskName);

        public IMetaObjectStub GetGvl(string gvlName) => CodeObject.Finder.GetGvlFrom(ApplicationStub, gvlName);

        public bool ExistsGvl(string gvlName) => CodeObject.Finder.ExistsGvlFrom(ApplicationStub, gvlName);

        public IMetaObjectStub GetDut(string dutName) => CodeObject.Finder.GetDutFrom(ApplicationStub, dutName);

        public bool ExistsDut(string dutName) => CodeObject.Finder.ExistsDutFrom(ApplicationStub, dutName);

        public IMetaObjectStub GetPou(string pouName) => CodeObject.Finder.GetPouFrom(ApplicationStub, pouName);

        public bool ExistsPou(string pouName) => CodeObject.Finder.ExistsPouFrom(ApplicationStub, pouName);

        public IEnumerable<IMetaObjectStub> GetAllDevices() => CodeObject.Finder.GetPlcDevicesFrom(PlcDeviceStub);

        public IEnumerable<IMetaObjectStub> GetAllDevicesAndConnectors() => CodeObject.Finder.GetPlcDeviceableObjectsFrom(PlcDeviceStub);

        /// <summary>
        /// This is the only lookup that ignores the reference.
        /// </summary>
        public IEnumerable<IMetaObjectStub> GetAllPlcsDevices() => CodeObject.Finder.GetAllPlcsDevices();

        public IEnumerable<IMetaObjectStub> GetPlcObjects() => CodeObject.Finder.GetPlcObjectsFrom(PlcDeviceStub);

        private TField GetField<TField>(ref TField field, Func<TField> initField)
            where TField: class
        {
            // Only a non-null result is cached. If the initializer returns null, the lookup runs
            // again on the next access.
            field ??= initField();
            return field;
        }

        /// <summary>
        /// Passes the resolved ReferenceStub into the initializer, so the application, the PLC
        /// device and the device identification are all derived from the reference object.
        /// </summary>
        private TField GetField<TField>(ref TField field, Func<IMetaObjectStub, TField> initField)
            where TField: class
            => GetField(ref field, () => initField(ReferenceStub));

        /// <summary>
        /// Not cached: each read converts the cached stub into a new ObjectRef.
        /// </summary>
        public CodeObject.ObjectRef PlcDeviceRef => CodeObject.ObjectRef.ToObjectRef(PlcDeviceStub);

        public CodeObject.ObjectRef ApplicationRef => CodeObject.ObjectRef.ToObjectRef(ApplicationStub);
    }
}
