/*
 * Declares the contract for plug-ins that read their own addData entries while a PLCopen XML file
 * is imported. Each method receives the addData entries found at one kind of place in the file,
 * the object or declaration text being built there, and the reporter for messages. The ref
 * parameter lets a reader change the object or string in place, or replace it with another.
 * Methods are named after the element whose addData they handle. Overloads that take a string act
 * on declaration text instead of a project object.
 */
using _3S.ElreVia.ActionObject;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DutObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.InterfaceObject;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.MethodObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.PropertyObject;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.TransitionObject;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Extension point: a plug-in that reads its own addData entries into the imported objects or
    /// declaration texts. Every registered reader is called in turn.
    /// </summary>
    public interface IPLCopenXMLAddDataReader
    {
        void ReadAddDataAccessor(IData[] data, ref IPropertyAccessorObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataAction(IData[] data, ref IActionObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataBody(IData[] data, ref IImplementationObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataConfiguration(IData[] data, ref IDeviceObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataDataType(IData[] data, ref IDUTObject obj, IPLCopenXMLImportReporter reporter);

        /// <summary>
        /// Works on the text of a derived type name, which the reader may rewrite.
        /// </summary>
        void ReadAddDataDerived(IData[] data, ref string stTypeName, IPLCopenXMLImportReporter reporter);

        void ReadAddDataGlobalVars(IData[] data, ref IGVLObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataInterface(IData[] data, ref IInterfaceObject obj, IPLCopenXMLImportReporter reporter);

        /// <summary>
        /// Acts on the interface's declaration text, whereas the other overload acts on the
        /// interface object.
        /// </summary>
        void ReadAddDataInterface(IData[] data, ref string stDeclaration, IPLCopenXMLImportReporter reporter);

        void ReadAddDataInterfaceMethod(IData[] data, ref IInterfaceMethodObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataInterfaceProperty(IData[] data, ref IInterfacePropertyObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataLibraries(IData[] data, ref ILibManObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataPOU(IData[] data, ref IPOUObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataPOUMethod(IData[] data, ref IPOUMethodObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataProperty(IData[] data, ref IPropertyObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataResource(IData[] data, ref IApplicationObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataTask(IData[] data, ref ITaskObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataTransition(IData[] data, ref ITransitionObject obj, IPLCopenXMLImportReporter reporter);

        void ReadAddDataUnion(IData[] data, ref IDUTObject obj, IPLCopenXMLImportReporter reporter);

        /// <summary>
        /// stVarListKind identifies the kind of variable list, and the reader may rewrite the
        /// list's declaration text.
        /// </summary>
        void ReadAddDataVarList(IData[] data, string stVarListKind, ref string stVarList, IPLCopenXMLImportReporter reporter);

        /// <summary>
        /// Like ReadAddDataVarList, but for one variable's declaration text within a list of the
        /// given kind.
        /// </summary>
        void ReadAddDataVariable(IData[] data, string stVarListKind, ref string stVariable, IPLCopenXMLImportReporter reporter);
    }
}
