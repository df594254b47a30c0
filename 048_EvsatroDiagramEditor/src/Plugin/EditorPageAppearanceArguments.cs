namespace Evsatro.DiagramEditor
{
    using System;
    using _3S.ElreVia.DeviceEditor;

    /// <summary>
    /// Represents the <see cref="EditorPageAppearanceArguments"/> class.
    /// </summary>
    /// <seealso cref="EventArgs"/>
    public class EditorPageAppearanceArguments : EventArgs
    {
        /// <summary>
        /// The editor
        /// </summary>
        private IBaseDeviceEditor _editor;

        /// <summary>
        /// The <see cref="IEditorPage"/> object to have its <see cref="IEditorPage.PageHeader.Visible"/>
        /// property changed
        /// </summary>
        private IEditorPage _page;

        /// <summary>
        /// A boolean value representing whether the page should or not to be visible
        /// </summary>
        private bool _visible;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorPageAppearanceArguments" /> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="page">The page.</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        public EditorPageAppearanceArguments(IBaseDeviceEditor editor, IEditorPage page, bool visible)
        {
            // The editor and page are stored as given and never checked for null; only Visible can
            // change after construction, so a handler can overrule the requested visibility.
            _editor = editor;
            _page = page;
            _visible = visible;
        }

        /// <summary>
        /// Gets the editor.
        /// </summary>
        /// <value>
        /// The editor.
        /// </value>
        public IBaseDeviceEditor Editor
        {
            get
            {
                return _editor;
            }
        }

        /// <summary>
        /// Gets the <see cref="IEditorPage"/> object
        /// </summary>
        /// <value>
        /// The page.
        /// </value>
        public IEditorPage Page
        {
            get
            {
                return _page;
            }
        }

        /// <summary>
        /// Gets or sets the a boolean value representing whether the page should or not to be visible
        /// </summary>
        /// <value>
        /// The visible.
        /// </value>
        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                // This setter is the only way to change the visibility after construction, so
                // whoever raised the event should read Visible back after the handlers run instead
                // of trusting the value it passed in.
                _visible = value;
            }
        }
    }
}
