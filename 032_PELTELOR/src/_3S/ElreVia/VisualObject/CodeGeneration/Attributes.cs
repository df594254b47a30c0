using System;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
   /// <summary>
   /// Holds the attribute keywords written into generated code; each value is matched as literal
   /// text, so changing a string breaks code generated or parsed with the old spelling.
   /// </summary>
   internal static class Attributes
   {
		#region Public attributes.

		// This attribute identifies a variable declaration as input to a visualization.
		public const string Input = @"Input";
		// This attribute is used to specify multiple input usages for a visualization interface
		// variable.
		public const string MultipleUsage = @"MultipleUsage";
		// This attribute identifies a variable declaration as possible receiver of input events.
		public const string InputEvent = @"InputEvent";
		// This attribute identifies a event target FB of a visualization.
		public const string EventTargetMethodObsolete = @"EventSink";
		// This attribute identifies a event target FB of a visualization.
		public const string EventTargetMethod = @"EventSink2";
		// This attribute identifies the owner of a complex element within an dynamic array.
		public const string OwningElement = @"OwningElement";
		// This attribute identifies the owner of a bit offset element.
		public const string BitOffsetNode = @"BitOffsetNode";
		// This identifies the provider of the target specific init values for a
		// visualization element.
		public const string ComplexElementInitProvider = @"ComplexElementInitProvider";
		// <remarks>
		// This attribute identifies the input value of a event sink function as not used
		// inside of a visualization.
		// </remarks>
		public const string OmitAssign = @"OmitAssign";
		// This attribute indentifies a variable assignment as an address assignment.
		public const string AddressAssign = @"AddressAssign";
		// Specifies, that a certain input should not be assigned if the input is
		// optional.
		public const string OptionalPropertyAssign = @"OptionalPropertyAssign";
		// Should be attached to a variable declaration to only call the PLC functions
		// to read or write it without calling any VisuElement function.
		public const string OnlyVarAccess = @"OnlyVarAccess";
		// Applied to a VisuElements parameter to specify if the PLC read/write function
		// of this parameter should be called.
		public const string UseOnlyVarAccess = @"UseOnlyVarAccess";
		// Applied to a VisuElements parameter to specify if the PLC read/write function
		// of this parameter might be called.
		public const string PossibleOnlyVarAccess = @"PossibleOnlyVarAccess";
		// Applied to a VisuElements parameter to specify if to use a default toggle tap
		// variable in a generated 2.x visualization dialog.
		internal const string UseDefaultToggleTapVariable = @"UseDefaultToggleTapVariable";
		// Specifies, that a certain input of a VisuBlock has to be assigned with a
		// PLC variable of exact the same data type.
		public const string ExactType = @"ExactType";

		// Specifies, that an input of type STRING is allowed to be assigned with a
		// PLC variable of type STRING or WSTRING when true.
		public const string StringAllowAnyType = @"StringAllowAnyType";
		// Indicates that the referenced method is a dialog manager method for accessing the
		// standard input dialogs library and thus should be excluded from analysies if
		// no instance of the library is contained in an application.
		public const string RefStandardInputDialogs = @"RefStandardInputDialogs";
		// Valid values are "true", "false", "String" or "WString".
		public const string AllocateText = @"AllocateText";
		/// <summary>
		/// Values accepted for the AllocateText attribute besides "true" and "false".
		/// </summary>
		public static class AllocateTextValues
		{
			public const string AllocateString = @"String";
			public const string AllocateWString = @"WString";
		}

		// This attribute specifies that the variable is used to control the offline behavior
		// of client instances.
		public const string IgnoreOffline = @"IgnoreOffline";

		// Visualization variables of dotnet and unicode clients with access to dataserver data
		// with this attribute are by convention DataClient instances.
		//
		// When such DataClient instances with same instance path (and different data instances)
		// are stored in different element instance bodies, they can now be merged into one
		// data client instance each.
		public const string DataServerInstance = @"DataServerInstance";
		// Visualization variables of dotnet and unicode clients with access to setable images of
		// dataserver data with this attribute are by convention DataImageClient instances.
		//
		// When such DataImageClient instances with same instance path (and different data instances)
		// are stored in different element instance bodies, they can now be merged into one data
		// image client instance each.
		public const string DataServerImage = @"DataServerImage";

		// This attribute provides some compiler hints for indicating to the IVisualElem context
		// what certain input pins might impact.
		public const string Visible = @"Visible";
		/// <summary>
		/// The constant name ends in Childs but the emitted keyword is VisibleChildren; the string
		/// value is what counts.
		/// </summary>
		public const string VisibleChilds = @"VisibleChildren";
		public const string Editable = @"Editable";
		/// <summary>
		/// The constant name ends in Childs but the emitted keyword is EditableChildren.
		/// </summary>
		public const string EditableChilds = @"EditableChildren";
		// This attribute is to mark variables, which are initialized in the VisuBlobInit.
		public const string VisuBlobInit = @"VisuBlobInit";
		// This attribute is to mark functions which shouldn't init using VisuBlobInit Runtime code
		public const string PreventBlobInitRec = "PreventBlobInitRec";

		// This attribute specifies a property which has to be initialized from an input singal/parameter.
		public const string ParameterStringOf = @"ParameterStringOf";

		// This attribute specifies a property which has to be initialized with its child elements.
		public const string NestedElementsList = @"ChildElementsList";

		// This attribute specifies a property which has to be initialized with a special string value based
        // on the editor settings. 
		public const string EditorType = @"EditorType";

		// This attribute specifies the image/word part type of a referenced image (in case where the
        // "ParameterStringOf" attribute is used (but is not specified at the VisuElem nod)).
		public const string ReferencedImageScaleType = @"ReferencedImageScaleType";

		// This attribute is used to give a hint that a source variable/expression has a problem with the inside-out direction of the
		// scaled element, while the other variable/expression has not. Without this information, the inside-out space of the elements
		// are unbalanced in the tapping direction and some problems may occur during tapping.
		public const string AssignConversionSource = @"AssignConversionSource";

		// This attribute is used to give a hint that the destination variable/expression has a problem with the inside-out direction of the
		// scaled element, while the sources has not. Without this information, the inside-out space of the elements
		// are unbalanced in the tapping direction and some problems may occur during tapping.
		public const string AssignConversionDest = @"AssignConversionDest";

		// This attribute marks the destination variable of a unit conversion. It tells visualization builder
		// that the variable value is computed by a conversion property in each visu cycle (after the
		// source variable has changed).
		public const string UnitConversionReadOnly = @"UnitConversionReadOnly";


		// <summary>
		// This attribute specifies that the identifier is supposed to be used to derive additional information (especially for the generation of tap awareness methods) from it. (e.g. to count the taps the visualization supports.)
		// </summary>
		public const string TapAwarenessDerivation = @"tapawarenessderivation";

		/// <summary>
		/// The constant name and its keyword differ (Webvisu versus webvisualization); only the
		/// lower-case keyword is emitted.
		/// </summary>
		public const string IncludeWebvisuExtensions= @"includewebvisualizationextensions";

		// This attribute specifies properties which need to be initialized by user and which shouldn't be
		// defaulted.
		public const string RequiresValue = @"RequiresValue";

		// This attribute specifies properties which can be initialized by user and which can be defaulted.
		public const string PossibleRequiredValue = @"PossibleRequiredValue";

		// This attribute specifies that the paint method for a visualization is used as a dialog and the dialog functionality must be implemented
		// in the elements.
		internal const string VisualizationIsDialog = @"dialogvisualization";

		// Attributes with the pattern "..RealCoordinates...", are like attributes with the term "...CoordinatesPaintFb...",
		// but the types "POINT" and "RECT" are replaced with the corresponding "...RealCoordinates..." types.

        #region Paint support for REALs.
		/// <summary>
		/// The runtime function block "VisuFbVisualization" (dialog coordinates) is used.
		/// </summary>
		public const string UseRealCoordinatesPaintFb = @"UseRealCoordinatesPaintFb";
		/// <summary>
		/// The runtime function block "VisuFbVisualizationForRealCoordinates" is used.
		/// </summary>
		public const string RealCoordinatesPaintFb = @"RealCoordinatesPaintFb";
		/// <summary>
		/// The runtime function block "VisuFbElemTapAware" (real visu coordinates) is used.
		/// </summary>
		public const string RealCoordinatesTapAwareFb = @"RealCoordinatesTapAwareFb";
		/// <summary>
		/// Support real visu coordinates.
		/// </summary>
		public const string PossibleRealCoordinates = @"PossibleRealCoordinates";
		#endregion

		//
		// Identifies the constant variable as optional but with the possibility to set its value with an expression..
		//
		public const string ConstantWithOptionalExpression = @"ConstantWithOptionalExpression";
		#endregion

		#region Inner classes.
		/// <summary>
		/// Keywords for assignments where the source or destination type has to be changed to match
		/// the other side.
		/// </summary>
		public abstract class TypeAssignment
		{
			//
			// additional assign data
			// 	     type of source input must be changed to destination type
			//
			public const string Source = @"TypeAssignSource";

			//
			// additional assign data
			//       type of destination input must be changed to source type
			//
			public const string Destination = @"TypeAssignDest";

			//
			// additional assign data
			//       compu stuff has to create a type description of the new assign destination
			//       to pass to the data server client
			//
			public const string UseSystemTypeClass = @"TypeAssignUseSystemTypeClass";
		}

		/// <summary>
		/// Keywords for assignments that read or set the rectangle size of a variable.
		/// </summary>
		public static class SizeAssignment
		{
			//
			// additional assign data
			//       generated code must take rect size of variable to use it as constant
			//
			public const string Source = @"SizeAssignSource";

			//
			// additional assign data
			//       generated code must set rect size of variable
			//
			public const string Destination = @"SizeAssignDest";
		}

		/// <summary>
		/// Keywords that mark generated nodes so later steps can find them again by name.
		/// </summary>
		public static class NodeIdentificationAttributes
		{
			public const string ComboBoxIntegerAnalyzeNumVar = @"ComboBoxIntegerAnalyzeNumVar";
			public const string ComboBoxIntegerSubRange = @"ComboBoxIntegerSubRange";
			public const string ComboBoxIntegerVisuStructDynamicTexts = @"ComboBoxIntegerVisuStructDynamicTexts";
			public const string SubRangeShowOnlyExistingTexts = @"SubRangeShowOnlyExistingTexts";
			public const string TextListEnumName = @"TextListEnumName";
			public const string StaticElementAngle = @"StaticElementAngle";
			public const string StaticPolygonAngle = @"StaticPolygonAngle";
		}

		/// <summary>
		/// Values that go with the EditorType attribute.
		/// </summary>
		public static class EditorTypeValues
		{
			public const string Font = @"Font";
			public const string Application = @"Application";
			public const string Application2 = @"Application2";
		}

		/// <summary>
		/// Codegeneration attributes of generated visualizations that allow a version-independent dynamic of certain validations via runtime.
		/// </summary>
		public static class GeneratedVisuAttributes
		{
			/// <summary>
			/// The AttributeValues.Boolean.False/True attribute value needs to be combined with <see cref="HasInterfaceChecksum"/>.
			/// </summary>
			public const string HasInterfaceChecksum = @"visuattr_hasinterfacechecksum";

			/// <summary>
			/// The AttributeValues.Boolean.False/True attribute value need to be combined with <see cref="EmptyInterface"/>.
			/// </summary>
			public const string EmptyInterface = @"visuattr_emptyinterface";

			/// <summary>
			/// The absolute value of the interface checksum is appended as string to this string to build the full attribute name.
			/// </summary>
			public const string InterfaceChecksum_Prefix = @"visuattr_interfacechecksum_";


			/// <summary>
			/// The ProfileCompatibilityId attribute value has to be combined with <see cref="HasProfileCompatibilityAttribute"/>.
			/// </summary>
			public const string HasProfileCompatibilityAttribute = @"visuattr_hasprofilecompatibility";

			/// <summary>
			/// Builds a string that can be used as function parameter user-specific attribute in the generated code to tell the interface checksum of the visualization.
			/// </summary>
			/// <param name="lChecksum">The interface checksum.</param>
			/// <seealso cref="InterfaceChecksum_Prefix"/>
			/// <returns>The user-specific function parameter attribute value.</returns>
			public static string GetInterfaceChecksumAttribute(long lChecksum)
			{
				// The sign is dropped, so -42 and 42 both give "visuattr_interfacechecksum_42".
				// Math.Abs throws OverflowException for long.MinValue.
				var stLongValueString = Math.Abs(lChecksum).ToString();
				// The full attribute name is the prefix followed directly by the digits, with no
				// separator in between.
				var stInterfaceChecksumAttribFullVar = string.Format("{0}{1}", InterfaceChecksum_Prefix, stLongValueString);
				return stInterfaceChecksumAttribFullVar;
			}

			/// <summary>
			/// Builds a string that can be used as function parameter user-specific attribute in the generated code to tell the value of the profile compatibility id attribute in the visualization.
			/// </summary>
			/// <param name="lProfileCompatibilityId">The profile compatibility ID.</param>
			/// <seealso cref="HasProfileCompatibilityAttribute"/>
			/// <returns>The user-specific function parameter attribute value.</returns>
			public static string GetProfileCompatibilityAttribute(long lProfileCompatibilityId)
			{
				// As with the checksum, the sign is dropped and Math.Abs throws OverflowException
				// for long.MinValue.
				var stLongValueString = Math.Abs(lProfileCompatibilityId).ToString();
				// The digits are added straight onto the "Has" keyword, so id 7 gives
				// "visuattr_hasprofilecompatibility7".
				var stProfileCompDeclAttr = string.Format("{0}{1}", HasProfileCompatibilityAttribute, stLongValueString);
				return stProfileCompDeclAttr;
			}
		}

		/// <summary>
		/// Compiler attribute keywords, written in lower case with underscores.
		/// </summary>
		public static class Compiler
		{
			public const string InitNamespace = @"init_namespace";
			public const string NoCopy = @"no_copy";
		}

		/// <summary>
		/// Keywords that name the parts of flag handling: value, base, variable and offset.
		/// </summary>
		public static class FlagHandling
		{
			public const string Value = @"FlagValue";
			public const string Base = @"FlagBase";
			public const string Variable = @"FlagVariable";
			public const string Offset = @"FlagOffset";
		}
		#endregion
	}

	/// <summary>
	/// Allowed values for attributes declared in Attributes.
	/// </summary>
	internal static class AttributeValues
	{
        public abstract class EditorType
        {
            // This value specifies that the attribute is the GrandientColor Editor.
            public const string GradientColor = @"GradientColor";
            // This value specifies that the attribute is the Font Editor.
            public const string Font = @"Font";

			/// <summary>
			/// This value specifies that the attribute is the Image Editor (referenced image pool). The returned string will be the cookie of the image pool element option.
			/// </summary>
            public const string Image = @"Image";
			/// <summary>
			/// This value specifies that the attribute is the Image Editor (referenced image pool).
			/// In case no image pool element in the repository sub-tree was identified as the default image pool element option, a default string of the form "0x00000000" will be returned.
			/// </summary>
            public const string ImageWithDefaultValue = @"ImageWithDefaultValue";
        }

		/// <summary>
		/// Capitalised literals "True" and "False" that are combined with the Has... attributes in
		/// GeneratedVisuAttributes.
		/// </summary>
		public static class Boolean
		{
			public const string True = @"True";
			public const string False = @"False";
		}
	}
}
