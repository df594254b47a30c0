// Stand-in for the host platform: a script object as scripts get it: the members of its base object
// and then those of the extensions the drivers add to it, found by name when a script uses them.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using PELTELOR.ElreVia.ScriptEngine;

namespace PELTELOR.ElreVia.ScriptDriverProjects
{
    public class ExtendedObject<T> : DynamicObject, IExtendedObject<T>
    {
        private readonly object[] _targets;

        public ExtendedObject(T baseObject, IEnumerable<object> extensions)
        {
            BaseObject = baseObject;
            _targets = new object[] { baseObject }.Concat(extensions).ToArray();
        }

        public T BaseObject { get; }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return _targets.SelectMany(t => t.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
                .Where(m => m is PropertyInfo || (m is MethodInfo mi && !mi.IsSpecialName))
                .Select(m => m.Name).Distinct();
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            foreach (object target in _targets)
            {
                PropertyInfo property = target.GetType().GetProperty(binder.Name, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    result = property.GetValue(target);
                    return true;
                }
                if (target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Any(m => m.Name == binder.Name))
                {
                    result = new BoundMethods(target, binder.Name);
                    return true;
                }
            }
            result = null;
            return false;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            foreach (object target in _targets)
            {
                PropertyInfo property = target.GetType().GetProperty(binder.Name, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, BoundMethods.Convert(value, property.PropertyType));
                    return true;
                }
            }
            return false;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            object target = _targets.FirstOrDefault(t => t.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Any(m => m.Name == binder.Name));
            if (target == null)
            {
                result = null;
                return false;
            }
            result = new BoundMethods(target, binder.Name).Invoke(args);
            return true;
        }

        public override string ToString()
        {
            return BaseObject.ToString();
        }
    }

    /// <summary>The public methods of one name on one object; a call takes the first whose parameters fit.</summary>
    public class BoundMethods : DynamicObject
    {
        private readonly object _target;
        private readonly string _name;

        public BoundMethods(object target, string name)
        {
            _target = target;
            _name = name;
        }

        public override bool TryInvoke(InvokeBinder binder, object[] args, out object result)
        {
            result = Invoke(args);
            return true;
        }

        public object Invoke(object[] args)
        {
            foreach (MethodInfo method in _target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == _name))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional))
                    continue;
                var converted = new object[parameters.Length];
                bool fits = true;
                for (int i = 0; i < parameters.Length && fits; i++)
                {
                    if (i >= args.Length)
                        converted[i] = parameters[i].DefaultValue;
                    else
                        fits = TryConvert(args[i], parameters[i].ParameterType, out converted[i]);
                }
                if (fits)
                {
                    try
                    {
                        return method.Invoke(_target, converted);
                    }
                    catch (TargetInvocationException ex)
                    {
                        // The script sees the method's own exception, not the reflection wrapper.
                        ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    }
                }
            }
            throw new MissingMethodException(_target.GetType().Name, _name);
        }

        internal static object Convert(object value, Type type)
        {
            object converted;
            if (!TryConvert(value, type, out converted))
                throw new ArgumentException(string.Format("A {0} cannot be given as {1}.", value?.GetType().Name ?? "None", type.Name));
            return converted;
        }

        private static bool TryConvert(object value, Type type, out object converted)
        {
            converted = value;
            if (value == null)
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            if (type.IsInstanceOfType(value))
                return true;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !(value is string) && type != typeof(string))
            {
                try
                {
                    converted = type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
                    return true;
                }
                catch (Exception)
                {
                }
            }
            return false;
        }
    }
}
