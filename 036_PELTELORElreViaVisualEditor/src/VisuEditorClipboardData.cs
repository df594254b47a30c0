namespace PELTELOR.ElreVia.VisualEditor
{
	using System;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.VisualElem;
	using PELTELOR.ElreVia.VisualObject;
    
    /// <summary>
	/// Context Information to store in the clipboard when a visu element is copied
	/// </summary>
	[TypeGuid("{11E21B55-AD96-4a26-93EE-D77F4590FF42}")]
	[StorageVersion("3.3.1.0")]
	public class VisuEditorClipboardData : GenericObject2
	{
		/// <summary>
		/// Keyword to recognize the data stored in the clipboard
		/// </summary>
		public const string Keyword = "VisuEditorClipboard";

		/// <summary>
		/// visu element being copied 
		/// </summary>
		[DefaultSerialization("Elem")]
		[StorageVersion("3.3.1.0")]
		[DefaultDuplication(DuplicationMethod.Reference)]
		private IVisualElem _elem;

		/// <summary>
		/// hotkeys being copied with the element
		/// </summary>
		private IHotkeyInput[] _hotkeys;

        /// <summary>
        /// The serializer stores the hotkeys through this object array. Both directions copy the
        /// array, so the stored array and _hotkeys never share an instance. Null stays null.
        /// </summary>
        [DefaultSerialization("Hotkeys")]
        [StorageVersion("3.3.1.0")]
        [DefaultDuplication(DuplicationMethod.Reference)]
        object[] HotkeysToStore
        {
        get 
        {
            if (_hotkeys == null)
            {
                return null;
            }
            object[] result = new object[_hotkeys.Length];
            System.Array.Copy(_hotkeys, result, _hotkeys.Length);
            return result;
        }
        set 
        {
            if (value == null)
            {
                _hotkeys = null;
                return;
            }            
            _hotkeys = new IHotkeyInput[value.Length];
            // Throws InvalidCastException if a stored item is not an IHotkeyInput.
            System.Array.Copy(value, _hotkeys, value.Length);
        }
        }

        /// <summary>
        /// Parameterless constructor for the serializer
        /// </summary>
        public VisuEditorClipboardData()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="optionalHotkeys"></param>
        public VisuEditorClipboardData(IVisualElem elem, IHotkeyInput[] optionalHotkeys)
        {
            if (elem == null)
            {
                throw new ArgumentNullException("elem");
            }
            _elem = elem;
            // The caller's array is kept as it is, not copied, so later changes to it show through
            // Hotkeys. Null means no hotkeys.
            _hotkeys = optionalHotkeys;
       
        }

        /// <summary>
        /// Returns the clipboarded hotkeys
        /// </summary>
        public IHotkeyInput[] Hotkeys
        {
            get
            {
                // Returns the internal array itself, which may be null.
                return _hotkeys;
            }
        }

        /// <summary>
        /// Returns the clipboarded visual element
        /// </summary>
        public IVisualElem VisualElement
        {
            get
            {
                return _elem;
            }
        }
                
	}
}
