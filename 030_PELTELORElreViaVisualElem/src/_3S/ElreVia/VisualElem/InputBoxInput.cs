/*
 * Registers an input action that opens an input box, and hosts an editor for ST code snippets. The
 * factory reports when the action is available and creates its control and action. For a
 * difference view it yields one category node per setting, each holding a setter delegate that can
 * write a value back into an action. WriteVariableInputActionCreator collects settings, with
 * defaults, and builds the same action type. STSnippetInputActionControl places an IEC text editor
 * over an in-memory action object with an ST implementation, which STSnippetEditor,
 * STSnippetTextDocumentProvider and STSnippetMetaObject supply, and it converts selection
 * positions between packed offsets and editor line ids.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.ProjectCompare;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualElem
{
	#region InputBoxInputActionFactory

	/// <summary>
	/// a input action to create a input box
	/// </summary>
	[TypeGuid("{34C88520-F488-4CA7-8382-57B033C01C6F}")]
	public class InputBoxInputActionFactory : IInputActionFactory2, IInputActionFactory, IInputActionFactoryProvidingDiffGeneric
	{
		#region IInputActionFactory Members
		/// <summary>
		/// check if the action is available in the given situation
		/// </summary>
		public bool IsAvailable(IVisualElem elem, string stEvent)
		{
			// Uses the Register condition, so this overload returns true exactly when elem is not
			// null.
			return IsAvailable(elem, InputActionCondition.Register, stEvent);
		}
		/// <summary>
		/// get the icon of the input action
		/// </summary>
		public System.Drawing.Icon LargeIcon
		{
			get
			{
				// There is no separate large image; the small icon is returned for both sizes.
				return SmallIcon;
			}
		}
		/// <summary>
		/// description of the Input Action
		/// </summary>
		public string Description
		{
			get
			{
				// Looked up in the string resources on every get, not cached.
				return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "InputBoxInput_Description");
			}
		}
		/// <summary>
		/// name of the Input Action
		/// </summary>
		public string Name
		{
			get
			{
				return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "InputBoxInput_Name");
			}
		}

		/// <summary>
		/// create the input action control in the visu elem repository
		/// </summary>
		public System.Windows.Forms.Control CreateControl()
		{
			return new InputBoxInputControl();
		}
		/// <summary>
		/// create the input action instance 
		/// </summary>
		public IInputAction CreateInputAction()
		{
			return new InputBoxInputAction();
		}
		/// <summary>
		/// the small icon
		/// </summary>
		public System.Drawing.Icon SmallIcon
		{
			get 
			{
				return InputIcons.InputBoxSmallIcon;
			}
		}
		#endregion
		
		#region IInputActionFactory2 Members
		/// <summary>
		/// an empty category - auto registering categories used by the input action factories used to be supported
		/// </summary>
		public string Category
		{
			get
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// indicates whether the event is supported by the input action
		/// </summary>
		public bool IsAvailable(IVisualElem elem, InputActionCondition condition, string stEvent)
		{
			// Only Register depends on the element. MouseOrFocus is always available, while
			// Keyboard, Scroll and any other condition report the action as unavailable.
			switch (condition)
			{
				case (InputActionCondition.Register):
					return elem != null;
				case (InputActionCondition.MouseOrFocus):	// MouseDown expected - behaviour changed to IsAvailable(IVisualElem)
					return true;
				case (InputActionCondition.Keyboard):			// KeyDown expected
					return false;
				case (InputActionCondition.Scroll):				// Scroll expected
					return false;
				default:
					return false;
			}
		}
		
		#endregion

		#region IInputActionFactoryProvidingDiffGeneric Members
        /// <summary>
        /// Names the action type the diff nodes below belong to; ProvideDiffNodes rejects any other
        /// type.
        /// </summary>
        public Type GetActionType()
		{
			return typeof(InputBoxInputAction);
		}

        /// <summary>
        /// Gets the content that will show in the difference view for a certain <see cref="IInputAction"/>
        /// supporting the <see cref="IInputActionFactoryProvidingDiffGeneric"/> interface.
        /// </summary>
        /// <param name="provider">content provider that lets factory create inner nodes providing content</param>
        /// <param name="ctx">context giving the values of the difference being rendered</param>
        /// <param name="action">the input action that should provide the content</param>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification="The nodes are disposed by the caller (hopefully)")]
        public IEnumerable<IDiffGenericNode> ProvideDiffNodes(IDiffGenericContentProviderBase provider, IDiffGenericSnippetContext ctx, IInputAction action)
		{
			// This is an iterator, so these null and type checks run when the caller starts
			// enumerating the result, not when the method is called. Null arguments give
			// ArgumentNullException and wrong types give InvalidOperationException.
			if (provider == null)
				throw new ArgumentNullException("provider");
			InputActionsDiffSnippetProviderBase actionsProvider = provider as InputActionsDiffSnippetProviderBase;
			if (actionsProvider == null)
				throw new InvalidOperationException("Instance of InputActionsDiffSnippetProviderBase necessary");

			if (action == null)
				throw new ArgumentNullException("action");
			InputBoxInputAction inputAction = action as InputBoxInputAction;
			if (inputAction == null)
				throw new InvalidOperationException("Instance of InputBoxInputAction expected");

			InputActionCategoryNode node;

			// Each category gets one value node whose delegate casts the target action and stores
			// the value, so a diff can copy one side's setting into the other. The order of the
			// yields is the order the categories are produced in.
			node = new InputActionCategoryNode(actionsProvider, Strings.Type);
			node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider, ctx, inputAction.Type, delegate(IInputAction actToModify, object value)
					{ ((InputBoxInputAction)actToModify).Type = (string)value; } ));
			yield return node;

			node = new InputActionCategoryNode(actionsProvider, Strings.Variable);
			// Two fields are folded into one value here: the sentinel object when the text output
			// variable is used, otherwise the explicit variable name. FormatVariable renders that
			// value and AssignVariable splits it back into both fields.
			node.AddChild(new InputActionSimpleValueAssignmentNodeFormattable(actionsProvider, ctx, 
					inputAction.UseTextOutputVariable ? s_usingTextOutputVariable : inputAction.ExplicitVariable, AssignVariable, FormatVariable));
			yield return node;

			node = new InputActionCategoryNode(actionsProvider, Strings.Conversion);
			node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider, ctx, inputAction.ExplicitVariableConversion, 
					delegate(IInputAction actToModify, object value) { ((InputBoxInputAction)actToModify).ExplicitVariableConversion = (string)value; } ));
			yield return node;

			node = new InputActionCategoryNode(actionsProvider, Strings.MinValue);
			node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider,ctx, inputAction.Min, 
					delegate(IInputAction actToModify, object value) { ((InputBoxInputAction)actToModify).Min = (string)value; } ));
			yield return node;

			node = new InputActionCategoryNode(actionsProvider, Strings.MaxValue);
			node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider, ctx, inputAction.Max, 
					delegate(IInputAction actToModify, object value) { ((InputBoxInputAction)actToModify).Max = (string)value; } ));
			yield return node;

			node = new InputActionCategoryNode(actionsProvider, Strings.DialogTitle);
			node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider, ctx, inputAction.DialogTitle, 
					delegate(IInputAction actToModify, object value) { ((InputBoxInputAction)actToModify).DialogTitle = (string)value; } ));
			yield return node;

			node = new InputActionCategoryNode(actionsProvider, Strings.Password);
			// PasswordField is a bool, so the value handed to this setter must be a boxed bool or
			// the unboxing cast throws.
			node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider, ctx, inputAction.PasswordField, 
					delegate(IInputAction actToModify, object value) { ((InputBoxInputAction)actToModify).PasswordField = (bool)value; } ));
			yield return node;

            node = new InputActionCategoryNode(actionsProvider, Strings.DiffDialogPositionType);
            // The value is cast to the DialogPositionSetting enum, not to a string like the
            // settings around it.
            node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider, ctx, inputAction.DialogPosition, 
                    delegate(IInputAction actToModify, object value) { ((InputBoxInputAction) actToModify).DialogPosition = (DialogPositionSetting) value; } ));
            yield return node;

            node = new InputActionCategoryNode(actionsProvider, Strings.DiffOpenDialogPositionX);
            node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider, ctx, inputAction.PositionX, 
                    delegate(IInputAction actToModify, object value) { ((InputBoxInputAction) actToModify).PositionX = (string) value; } ));
            yield return node;

            node = new InputActionCategoryNode(actionsProvider, Strings.DiffOpenDialogPositionY);
            node.AddChild(new InputActionSimpleValueAssignmentNode(actionsProvider, ctx, inputAction.PositionY, 
                    delegate(IInputAction actToModify, object value) { ((InputBoxInputAction) actToModify).PositionY = (string) value; } ));
            yield return node;
        }
		/// <summary>
		/// The provided value is either of type <see cref="String"/> naming the variable explizitly, or it 
		/// equals the <see cref="s_usingTextOutputVariable"/> object.
		/// </summary>
		private static readonly object s_usingTextOutputVariable = new object();
		
		/// <summary>
		/// Compares by reference against the sentinel and returns the localized text output label
		/// for it. Null gives an empty string, and any other value is cast to string, so for
		/// example "MyVar" is shown as "MyVar".
		/// </summary>
		private string FormatVariable(object value)
		{
			if (value == s_usingTextOutputVariable)
				return Strings.TextOutputVariable;
			else if (value != null)
				return (string)value;
			else
				return String.Empty;
		}
		
		/// <summary>
		/// The sentinel switches the action to the text output variable and clears the explicit
		/// name. Any other value, null included, switches to explicit mode with that value as the
		/// name. The assert only checks the type in debug builds.
		/// </summary>
		private void AssignVariable(IInputAction actToModify, object value)
		{
			InputBoxInputAction inputAction = actToModify as InputBoxInputAction;
			Debug.Assert(inputAction != null, "action != null");
			if (value == s_usingTextOutputVariable)
			{
				inputAction.UseTextOutputVariable = true;
				inputAction.ExplicitVariable = null;
			}
			else
			{
				inputAction.UseTextOutputVariable = false;
				inputAction.ExplicitVariable = (string)value;
			}
		}
		#endregion
	}

	/// <summary>
	/// Collects input box settings through its properties, then creates a new InputBoxInputAction
	/// from them on each CreateInputAction call. Until changed, the input type is "Edit", the text
	/// output variable is used, password input is off and the other values are null.
	/// </summary>
	internal class WriteVariableInputActionCreator : PELTELOR.ElreVia.VisualElem.ElementCreation.Inputs.IWriteVariableInputActionCreator
	{
		private string _variable;
		private string _inputType = "Edit";
		private string _minValue;
		private string _maxValue;
		private string _dialogTitle;
		private bool _passwordInput;
		/// <summary>
		/// Starts as true, so the created action uses the text output variable unless a caller sets
		/// this to false. The Variable value is passed along either way.
		/// </summary>
		private bool _useTextOutputVar = true;

		#region IWriteVariableInputActionCreator Members
		public string Variable
		{
			get
			{
				return _variable;
			}
			set
			{
				_variable = value;
			}
		}
		public string InputType
		{
			get { return _inputType; }
			set
			{
				// Null or empty resets the value to "Edit", so the getter never returns null or an
				// empty string.
				if (String.IsNullOrEmpty(value))
					_inputType = "Edit";
				else
					_inputType = value;
			}
		}
		public string MinimumValue
		{
			get
			{
				return _minValue;
			}
			set
			{
				_minValue = value;
			}
		}
		public string MaximumValue
		{
			get
			{
				return _maxValue;
			}
			set
			{
				_maxValue = value;
			}
		}
		public string DialogTitle
		{
			get
			{
				return _dialogTitle;
			}
			set
			{
				_dialogTitle = value;
			}
		}
		public bool PasswordInput
		{
			get
			{
				return _passwordInput;
			}
			set
			{
				_passwordInput = value;
			}
		}
		public bool UseTextoutputVariable
		{
			get { return _useTextOutputVar; }
			set { _useTextOutputVar = value; }
		}

		#endregion

		#region IInputActionCreator Members

		public IInputAction CreateInputAction()
		{
			// Argument order matters: use flag, variable, input type, min, max, title, password.
			// Dialog position values are not passed here.
			return new InputBoxInputAction(_useTextOutputVar, _variable, _inputType, _minValue, _maxValue, _dialogTitle, _passwordInput);
		}
		#endregion
	}
	#endregion

	#region STSnippetInputActionControl

	/// <summary>
	/// Control that allows entering ST-code snippets as Input actions
	/// </summary>
	public class STSnippetInputActionControl : UserControl, IInputActionControl, IInputActionControlHasVariableSize
	{
		#region Construction
		/// <summary>
		/// Instance fields start out null, so every new control creates its own editor. It is
		/// configured, initialized with the snippet editor and the shared document provider with
		/// monitoring off, linked back to the snippet editor, then reloaded.
		/// </summary>
		public STSnippetInputActionControl()
		{
			if (_iecEd == null)
			{
				_editor = new STSnippetEditor();
				IIECTextEditor editor = APEnvironment.CreateIECTextEditor();
				Debug.Assert(editor != null);
				if (editor is IIECTextEditor4)
					((IIECTextEditor4)editor).ControlReturnForNewline = true;
				editor.Initialize(_editor, null, null, TEXT_DOCUMENT_PROVIDER, MonitoringMode.Off, true);
				_editor.Initialize(editor);
				_iecEd = editor;
				_iecEd.Reload();
			}
			// InitializeComponent reads _iecEd.Control, so it must run after the editor has been
			// created above.
			InitializeComponent();
			// calls PerformLayout
			this.PerformLayout();
		}
		/// <summary>
		/// Passed to the snippet editor, which may store the application's guid instead of
		/// objectGuid.
		/// </summary>
		public void SetObject(int iProjectHandle, Guid objectGuid)
		{
			_editor.SetObject(iProjectHandle, objectGuid);
		}

		/// <summary>
		/// Docks the editor control to fill this control, then applies the resources for this type.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// STSnippetInputActionControl
			// 
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(STSnippetInputActionControl));
            this.SuspendLayout();
            _iecEd.Control.Dock = DockStyle.Fill;
            this.Controls.Add(_iecEd.Control);
			this.Name = "STSnippetInputActionControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
		}
		#endregion Construction

		#region Code accessors
		public string STContent
		{
			get
			{
				// The text comes straight from the ST implementation's document, so it reflects
				// whatever the editor holds right now.
				return _editor.Implementation.TextDocument.Text;
			}
			set
			{
				_editor.Implementation.TextDocument.Text = value;
				// The line offset becomes 2 if the new text has more than one line, otherwise 1.
				// The position methods add it to or subtract it from row numbers, so a three-line
				// text maps row 0 to line id 2.
				_iIdOffset = _editor.Implementation.TextDocument.LineCount > 1 ? 2 : 1;
				// Reload is called so the editor shows the newly assigned text.
				_iecEd.Reload();
			}
		}
		#endregion Code accessors

		#region IInputActionControl Members
		public void InitializeBounds(Rectangle nodeBounds, Rectangle viewBounds)
		{
			// With node X 100, node width 300 and view height 500, the control is placed at
			// (20,30) with size 360 by 440. The editor sits at (1,1) and is 2 pixels smaller each
			// way, 358 by 438, leaving a 1-pixel gray border.
			Location = new Point(20, 30);
			Size = new Size(nodeBounds.X + nodeBounds.Width - 40, viewBounds.Height - 60);
			BackColor = Color.Gray;

			_iecEd.Control.Location = new Point(1, 1);
			_iecEd.Control.Size = new Size(nodeBounds.X + nodeBounds.Width - 40 - 2, viewBounds.Height - 60 - 2);
		}
        /// <summary>
        /// The packed offset splits into a high word (row in its upper 16 bits, column in its lower
        /// 16) and a low word used as the selection length. For example, high word 0x00030005 with
        /// an offset of 1 selects from line id 4, column 5.
        /// </summary>
        public void SetPositionOffset(long lPositionOffset, Control control)
        {
            int iHighWord, iLowWord;
            ControlPositionHelper.SplitPosition(lPositionOffset, out iHighWord, out iLowWord);
		
			int iId = (int)((iHighWord & 0xffff0000) >> 16) + _iIdOffset;
			short sColumn = (short) (iHighWord & 0xffff);
			long lTxtEdPos = PositionHelper.CombinePosition(iId, sColumn);
			_iecEd.Select(lTxtEdPos, iLowWord);
        }
        /// <summary>
        /// Does the reverse of SetPositionOffset. It takes the editor selection, splits out the
        /// line id and column, subtracts the offset, keeps 16 bits and shifts them up. Line id 4,
        /// column 5 with an offset of 1 becomes high word 0x00030005, and the selection count
        /// becomes the low word.
        /// </summary>
        public long GetPositionOffset(Control control)
        {
            long lIdPos;
            int iCount;
            _iecEd.GetSelection(out lIdPos, out iCount);
			
			short sColumn;
			PositionHelper.SplitPosition(lIdPos, out lIdPos, out sColumn);
			
			short sLoWord = sColumn;
			int iHiWord = (int) ((lIdPos - _iIdOffset) & 0xffff) << 16; //should fit unless nobody writes 32k+ lines and 32k+ cols of code in a input box
			return ControlPositionHelper.CombinePosition(iHiWord | sLoWord, iCount);
        }
		#endregion
		
		#region fields
		/// <summary>
		/// The hosted editor control; it is created in the constructor and used by every other
		/// member.
		/// </summary>
		private IIECTextEditor _iecEd;
		private STSnippetEditor _editor;
		/// <summary>
		/// Stays 0 until STContent is assigned, so positions converted before that use no line
		/// offset.
		/// </summary>
		private int _iIdOffset;
		/// <summary>
		/// A single static provider is shared by every control; it keeps no state of its own.
		/// </summary>
		private static readonly ITextDocumentProvider TEXT_DOCUMENT_PROVIDER = new STSnippetTextDocumentProvider();
		#endregion fields
	}

	#region helper classes for editing S&T snippets in the InputAction control of Toolbox 
	/// <summary>
	/// Gives the editor the text document of an action object's ST implementation. Anything else,
	/// including null or an action without an ST implementation, causes an ArgumentException.
	/// </summary>
	internal class STSnippetTextDocumentProvider : ITextDocumentProvider
	{
		#region ITextDocumentProvider Members

		public PELTELOR.ElreVia.TextDocument.ITextDocument GetTextDocument(PELTELOR.ElreVia.Core.Objects.IObject obj)
		{
			PELTELOR.ElreVia.ActionObject.IActionObject actObj = obj as PELTELOR.ElreVia.ActionObject.IActionObject;
			if (actObj != null)
			{
				PELTELOR.ElreVia.STObject.ISTImplementationObject stImplObj = actObj.Implementation as PELTELOR.ElreVia.STObject.ISTImplementationObject;
				if (stImplObj != null)
					return stImplObj.TextDocument;
			}
			throw new ArgumentException("Wrong type.");
		}

		#endregion
	}

	/// <summary>
	/// Holds an in-memory action object with an ST implementation attached, wrapped in an
	/// STSnippetMetaObject. Both the read and the modify accessors return that same wrapper, and
	/// Reload and Save do nothing, so text lives only in the implementation's document.
	/// </summary>
	internal class STSnippetEditor : IEditor
	{
		#region Construction
		public STSnippetEditor()
		{
			_actionObject = APEnvironment.CreateActionObject();
			_metaObject = APEnvironment.CreateMetaObject();
            _stImplObject = APEnvironment.CreateSTImplementationObject();
	        // The implementation is attached before the action object is wrapped, so the document
	        // provider can reach it through the wrapper.
	        _actionObject.SetImplementation(_stImplObject);
            _metaObject = new STSnippetMetaObject(_actionObject);
		}
		#endregion Construction

		#region Accessors
		
		public PELTELOR.ElreVia.ActionObject.IActionObject2 ActionObject
		{
			get
			{
				return _actionObject;
			}
		}
		public PELTELOR.ElreVia.STObject.ISTImplementationObject Implementation
		{
			get
			{
				return _stImplObject;
			}
		}
		#endregion Accessors
		
		#region IEditor Members
		public void Initialize(PELTELOR.ElreVia.IECTextEditor.IIECTextEditor textEditor)
		{
			if (textEditor == null)
				throw new ArgumentNullException("textEditor");
			_textEditor = textEditor;
		}
		public IMetaObject GetObjectToRead()
		{
			return _metaObject;
		}
		public void Reload()
		{
		}
		public Guid ObjectGuid
		{
			get
			{
				return _objectGuid;
			}
		}
		/// <summary>
		/// Looks up the object's stub and, if the object has a parent, resolves its application
		/// guid. The application guid is stored only when that application uses integrated
		/// visualization; otherwise objectGuid is kept. An ArgumentException from the service
		/// counts as not integrated.
		/// </summary>
		public void SetObject(int iProjectHandle, Guid objectGuid)
		{
			_iProjectHandle = iProjectHandle;
			PELTELOR.ElreVia.VisualObject.IVisualInformationService visbInfoServ = APEnvironment.CreateVisualizationInformationService();
			PELTELOR.ElreVia.Core.Objects.IMetaObjectStub metaStub = APEnvironment.ObjectMgr.GetMetaObjectStub(iProjectHandle, objectGuid);
			Guid guidApp = Guid.Empty;
			if (metaStub != null && metaStub.ParentObjectGuid != Guid.Empty)
			{
				guidApp = Utilities.GetApplicationGuid(iProjectHandle, objectGuid);
			}
			bool bIntegratedVisu = false;
			try
			{
				if (guidApp != Guid.Empty)
					bIntegratedVisu = visbInfoServ.UsesIntegratedVisualization(iProjectHandle, guidApp);
			}
			catch (ArgumentException)
			{
			}
			_objectGuid = objectGuid;
			if (bIntegratedVisu && guidApp != Guid.Empty)
				_objectGuid = guidApp; 
		}
		public int ProjectHandle
		{
			get
			{
				return _iProjectHandle;
			}
		}
		/// <summary>
		/// Nothing is written back to a project from here; edits remain in the in-memory document.
		/// </summary>
		public void Save(bool bCommit)
		{
		}
		public IMetaObject GetObjectToModify()
		{
			return _metaObject;
		}
		#endregion region IEditor Members
		
		#region fields
		private PELTELOR.ElreVia.IECTextEditor.IIECTextEditor _textEditor;
		private Guid _objectGuid = Guid.Empty;
		private int _iProjectHandle = -1;
		private PELTELOR.ElreVia.ActionObject.IActionObject2 _actionObject;
		private PELTELOR.ElreVia.STObject.ISTImplementationObject _stImplObject;
		private IMetaObject _metaObject;
		#endregion Fields
	}

	/// <summary>
	/// This is a fake implementation of an IMetaObject, to work with S&T snippets in the InputAction control of Toolbox.
	/// The standard MetaObject cannot be used because of 'virtual' instance paths that break serialization. 
	/// </summary>
	internal class STSnippetMetaObject : IMetaObject
	{
		#region IMetaStub Clone
		/// <summary>
		/// Wraps the given object with fixed identity values: empty guids and name, index 0, the
		/// primary project's handle and IsToModify true. Sub-object, property, serialization,
		/// cloning and comparison members throw a plain Exception.
		/// </summary>
		public STSnippetMetaObject(IObject obj)
		{
			_obj = obj;
		}

		public Guid ObjectGuid
		{
            get { return Guid.Empty; }
		}
		public int ProjectHandle
		{
            // Read from the primary project on each access rather than stored, so it follows
            // whichever project is primary at the time.
            get { return APEnvironment.Engine.Projects.PrimaryProject.Handle; }
		}
		public IObject Object
		{
            get { return _obj; }
		}
		public string Name
		{
			get { return String.Empty; }
		}
		
		public Guid Namespace
		{
			get { return Guid.Empty; }
		}
        public Guid[] SubObjectGuids
        {
            // Any caller that enumerates sub-objects of this wrapper gets an exception, not an
            // empty array.
            get { throw new Exception("The method or operation is not implemented."); }
        }
        public bool OrderedSubObjects
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
		public int Index
		{
			get { return 0; }
		}
        public Guid ParentObjectGuid
        {
        	get { return Guid.Empty; }
        }
        public bool IsToModify
        {
            get { return true; }
        }
        public PELTELOR.ElreVia.Core.Objects.IObjectProperty[] Properties
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        
        public PELTELOR.ElreVia.Core.Objects.IObjectProperty GetProperty(Guid propertyGuid)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public void AddProperty(PELTELOR.ElreVia.Core.Objects.IObjectProperty property)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public void RemoveProperty(Guid propertyGuid)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        public string[] SerializableValueNames
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        public object GetSerializableValue(string stValueName)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public void SetSerializableValue(string stValueName, object value)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        public void BeforeSerialize()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public void AfterDeserialize()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        
        public object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public int CompareTo(object obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }
		#endregion IMetaStub Clone
		#region fields
		private IObject _obj;
		#endregion fields
	}
	#endregion helper classes
	#endregion STSnippetInputActionControl
}
