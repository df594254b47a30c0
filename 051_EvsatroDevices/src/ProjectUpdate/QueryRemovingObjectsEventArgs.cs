using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ProjectUpdate
{
    /// <summary>
    /// <see cref="System.EventArgs"/> used by the event <see cref="IProjectUpdating.QueryRemovingObjects"/>.
    /// It allows to pass a list of <see cref="CodeObject.ObjectRef"/> objects that should be deleted.
    /// </summary>
    public class QueryRemovingObjectsEventArgs : ProjectUpdatingEventArgs
    {
        /// <summary>
        /// Duplicates are kept, in the order handlers add them.
        /// </summary>
        private readonly List<CodeObject.ObjectRef> removeObjects = new List<CodeObject.ObjectRef>();
        
        public QueryRemovingObjectsEventArgs(IMetaObjectStub plcDeviceStub) : base(plcDeviceStub) { }
        
        public void Add(IMetaObjectStub removeObject) => 
            Add(CodeObject.ObjectRef.ToObjectRef(removeObject));

        public void Add(CodeObject.ObjectRef removeObject)
        {
            removeObjects.Add(removeObject);
        }
        
        public void AddRange(IEnumerable<CodeObject.ObjectRef> removeObjects) => 
            this.removeObjects.AddRange(removeObjects);

        public IList<CodeObject.ObjectRef> GetObjects()
        {
            // Returns a copy, so changing the result does not change the collected list.
            return removeObjects.ToArray();
        }
    }
}
