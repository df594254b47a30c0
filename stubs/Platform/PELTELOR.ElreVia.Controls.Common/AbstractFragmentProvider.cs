// Stand-in for the host platform's controls library: the base of a UI Automation provider for one part (fragment)
// of a control. It navigates to the parent the fragment was made with and to the children and siblings the
// derived provider gives, and answers the properties added to it (and its name).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace PELTELOR.ElreVia.Controls.Common
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public abstract class AbstractFragmentProvider : IRawElementProviderFragment, IRawElementProviderSimple
    {
        protected readonly IRawElementProviderFragment _fragmentParent;

        protected readonly IRawElementProviderFragmentRoot _fragmentRoot;

        private readonly Dictionary<int, object> _staticProperties = new Dictionary<int, object>();

        protected AbstractFragmentProvider(IRawElementProviderFragment fragmentParent, IRawElementProviderFragmentRoot fragmentRoot)
        {
            _fragmentParent = fragmentParent;
            _fragmentRoot = fragmentRoot;
        }

        /// <summary>A property whose value stays the same for the life of the provider.</summary>
        protected void AddStaticProperty(int propertyId, object value)
        {
            _staticProperties[propertyId] = value;
        }

        protected virtual string GetName()
        {
            return null;
        }

        protected abstract IRawElementProviderFragment GetFirstChild();

        protected abstract IRawElementProviderFragment GetLastChild();

        protected abstract IRawElementProviderFragment GetNextSibling();

        protected abstract IRawElementProviderFragment GetPreviousSibling();

        public abstract Rect BoundingRectangle { get; }

        public abstract int[] GetRuntimeId();

        public virtual IRawElementProviderFragmentRoot FragmentRoot => _fragmentRoot;

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return _fragmentParent;
                case NavigateDirection.FirstChild:
                    return GetFirstChild();
                case NavigateDirection.LastChild:
                    return GetLastChild();
                case NavigateDirection.NextSibling:
                    return GetNextSibling();
                case NavigateDirection.PreviousSibling:
                    return GetPreviousSibling();
            }
            return null;
        }

        /// <summary>No fragment of another window is embedded.</summary>
        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        /// <summary>The focus stays where it is: the fragments are parts drawn by one control.</summary>
        public virtual void SetFocus()
        {
        }

        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider;

        /// <summary>A pattern only where the derived provider offers one.</summary>
        public virtual object GetPatternProvider(int patternId)
        {
            return null;
        }

        /// <summary>The name, else a property added to the provider; null (not supported) for the others.</summary>
        public virtual object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
                return GetName();
            object value;
            return _staticProperties.TryGetValue(propertyId, out value) ? value : null;
        }

        /// <summary>Only the root of the fragments stands for a window.</summary>
        public virtual IRawElementProviderSimple HostRawElementProvider => null;
    }
}
