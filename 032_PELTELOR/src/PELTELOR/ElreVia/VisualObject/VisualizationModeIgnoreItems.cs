namespace PELTELOR.ElreVia.VisualObject
{
    using System;

    using PELTELOR.ElreVia.Core.Objects;

    /// <summary>
    /// Defines the items to ignore in the <see cref="VisualizationMode"/>.
    /// </summary>
    class VisualizationModeIgnoreItems
    {
        /// <summary>
        /// Stays null only for the instance built by Nothing; a null here means that nothing is
        /// ignored.
        /// </summary>
        private IMetaObjectStub _mosToIgnore;

        /// <summary>
        /// Used by <see cref="Nothing"/>.
        /// </summary>
        private VisualizationModeIgnoreItems()
        {
        }

        /// <summary>
        /// Null is refused here so that a null stub can only come from Nothing and always means
        /// "ignore nothing".
        /// </summary>
        public VisualizationModeIgnoreItems(IMetaObjectStub mosToIgnore)
        {
            if (mosToIgnore == null)
            {
                throw new ArgumentNullException("mosToIgnore");
            }

            _mosToIgnore = mosToIgnore;
        }

        /// <summary>
        /// Gets the MetaObjectStub to ignore.
        /// </summary>
        /// <value>The meta object stub to ignore.</value>
        public IMetaObjectStub MetaObjectStubToIgnore
        {
            get { return _mosToIgnore; }
        }

        /// <summary>
        /// Ignore nothing is handled by MetaObjectStubToIgnore == null.
        /// </summary>
        /// <returns>new VisualizationModeIgnoreItems().</returns>
        public static VisualizationModeIgnoreItems Nothing
        {
            // Each call returns a new instance, so callers must test MetaObjectStubToIgnore for
            // null instead of comparing with Nothing by reference.
            get { return new VisualizationModeIgnoreItems(); }
        }
    }
}
