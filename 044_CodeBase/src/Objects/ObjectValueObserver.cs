using System;
using _3S.ElreVia.Core.Objects;

namespace CodeBase.Objects
{
    /// <summary>
    /// Keeps the value of one object, computed from the object's stub by the function given to the
    /// constructor.
    /// </summary>
    public class ObjectValueObserver<T>
    {
        private readonly Func<IMetaObjectStub, T> _compute;

        public ObjectValueObserver(Func<IMetaObjectStub, T> compute)
        {
            _compute = compute;
        }

        /// <summary>The value last computed.</summary>
        public T Value { get; private set; }

        /// <summary>Computes the value of the object again, keeps it and returns it.</summary>
        public T UpdateValue(IMetaObjectStub stub)
        {
            Value = _compute(stub);
            return Value;
        }
    }
}
