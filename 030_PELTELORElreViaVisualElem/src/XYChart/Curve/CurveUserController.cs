/*
 * Connects the curve settings page of an XY chart dialog to the property packet of the curve node
 * picked in the tree. The TreeNode setter must run first, because most entry points do nothing
 * while no packet is set. UpdateData pushes the packet into the view through the model listener.
 * The view's change callbacks write edits back into the packet, echo them to the view and
 * revalidate. ValidateData rechecks the packet without showing messages. Variable checks resolve
 * the typed access path against the application's precompile context in ScanCurveVariableType,
 * then record error flags on the packet and optionally show the message.
 */
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.ObjectManager;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElem.XYChart.Packet;
using PELTELOR.ElreVia.VisualElem.XYChart.TreeView;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualElem.XYChart.Curve
{
  internal sealed class CurveUserController : AbstractXYController, ICurveControlViewListener
  {
    #region Members
    /// <summary>
    /// Elementary base types a curve data array may hold. They mark an array as elementary in
    /// ScanCurveVariableType and filter struct members in GetStructElements.
    /// </summary>
    private static readonly TypeClass[] s_CurveArrayDataType = new TypeClass[] { TypeClass.Array };
    private static readonly TypeClass[] s_CurveElementaryDataAllowed = new TypeClass[] { TypeClass.SInt, TypeClass.Int, TypeClass.DInt, TypeClass.LInt, TypeClass.USInt, TypeClass.UInt, TypeClass.UDInt, TypeClass.ULInt, TypeClass.Real, TypeClass.LReal, TypeClass.Byte, TypeClass.Word, TypeClass.DWord, TypeClass.LWord, TypeClass.Enum };
    /// <summary>
    /// An array whose base class appears here is rejected in ScanCurveVariableType, which leaves
    /// its type null.
    /// </summary>
    private static readonly TypeClass[] s_CurveElementaryDataNotAllowed = new TypeClass[] { TypeClass.String, TypeClass.WString, TypeClass.Time, TypeClass.Date, TypeClass.DateAndTime, TypeClass.TimeOfDay, TypeClass.Pointer, TypeClass.Reference, TypeClass.Subrange, TypeClass.ParamsList, TypeClass.Namespace, TypeClass.Bool, TypeClass.Bit };

    /// <summary>
    /// Properties of the selected curve node, replaced whenever TreeNode is set. Null means no
    /// curve is selected, and most callbacks then do nothing.
    /// </summary>
    private IXYChartPropertiesCurve _packet;
    private ICurveControlModelListener _modelListener;
    /// <summary>
    /// Main dialog page. It supplies the axis and curve lists and is told about color changes and
    /// shown errors. It may be null.
    /// </summary>
    private IXYChartConfigDialogModelListener _modelListenerMainPage;
    private AbstractTreeTableNode _treeNode;

    /// <summary>
    /// Copies refreshed from the main page by UpdateData and ValidateData. ValidateAxisToUse and
    /// ValidateRefCurveToUse read these cached lists, so those validations use whatever was fetched
    /// last.
    /// </summary>
    private ICollection<IAxisAvailable> _axesAvailable;
    private ICollection<ICurveAvailable> _curvesAvailable;

    /// <summary>
    /// Input assistant categories and pointer permissions for each kind of variable field.
    /// LauchInputAssistant and the IntelliSense callbacks pick from these.
    /// </summary>
    private IInputAssistantCategory[] _inpAssCategoriesCurveData;
    private IInputAssistantCategory[] _inpAssCategoriesNumeric;
    private IInputAssistantCategory[] _inpAssCategoriesUserdef;
    private bool _allowPointerForCurveDataVariable;
    private bool _allowPointerForNumericVariable;
    private bool _allowPointerForUserdefVariable;
    #endregion

    #region Constructor
    
    /// <summary>
    /// Hands the project, application and visualization ids to the base class. Either listener may
    /// be null, and no packet exists until TreeNode is set.
    /// </summary>
    public CurveUserController(ICurveControlModelListener modelListener, IXYChartConfigDialogModelListener modelMainPage, int projectHandle, Guid gdApplication, Guid gdVisualization)
      : base(projectHandle, gdApplication, gdVisualization)
    {
      _modelListener = modelListener;
      _modelListenerMainPage = modelMainPage;
    }
    #endregion
    #region AbstractXYController overridables ////////////////////////////
    /// <summary>
    /// Updates data displayed in user controller fields.
    /// </summary>
    internal override void UpdateData()
    {
      // Does nothing unless both a view listener and a selected packet exist.
      if (_modelListener != null && _packet != null)
      {
        if (_modelListenerMainPage != null)
        {
          // Refreshes the cached lists first, because the axis and reference curve validations
          // below read them.
          _axesAvailable = _modelListenerMainPage.GetAxesAvailable();
          _curvesAvailable = _modelListenerMainPage.GetCurvesAvailable();
        }

        _modelListener.ShowAvailAxes(_axesAvailable);
        _modelListener.ShowAvailCurves(_curvesAvailable);

        _modelListener.ShowAxisToUse(_packet.AxisToUse);
        // The false argument makes the error text show in the view as well as being flagged on the
        // packet.
        ValidateAxisToUse(_packet.AxisToUse, false);

        string variableName  = String.Empty;
        string variableType  = String.Empty;
        string varElementSel = String.Empty;
        System.Collections.ArrayList elements = new System.Collections.ArrayList();

        ValidateVariable(_packet.DataXVariablePath, ECvControlPosition.DataXVariable, false);
        // The lookup takes the stored array name (DataXVariable), not the full typed path, and
        // uses it to fill the element choices shown next to the variable.
        GetCurveVariableInfo(_packet.DataXVariable, elements);
        _modelListener.ShowVariableName(_packet.DataXVariable, elements, _packet.DataXVariableElement, ECvControlPosition.DataXVariable);

        variableName = varElementSel = variableType = String.Empty;
        elements = new System.Collections.ArrayList();
        ValidateVariable(_packet.DataYVariablePath, ECvControlPosition.DataYVariable, false);
        GetCurveVariableInfo(_packet.DataYVariable, elements);
        _modelListener.ShowVariableName(_packet.DataYVariable, elements, _packet.DataYVariableElement, ECvControlPosition.DataYVariable);

        _modelListener.ShowChartType(_packet.ChartType);
        // A missing color gets a default that is written back into the packet itself. Merely
        // displaying the page therefore changes the packet.
        if (_packet.ChartLineStyleColor == null)
        {
          _packet.ChartLineStyleColor = new NamedStyleColor(Color.Black, Color.Black.Name);
        }
        int colInt = GetColorFromStyle(_packet.ChartLineStyleColor);
        _modelListener.ShowSimpleColor(_packet.ChartLineStyleColor, colInt, ECvControlPosition.ChartLineColor);
        _modelListener.ShowUseColor(_packet.ChartUseLineColor, ECvControlPosition.ChartLineColor);
        _modelListener.ShowLineType(_packet.ChartLineLineType, ECvControlPosition.ChartLineType);
        _modelListener.ShowLineWidth(_packet.ChartLineLineWidth, ECvControlPosition.ChartLineWidth);
        _modelListener.ShowLineStyle(_packet.ChartLineLineStyle, ECvControlPosition.ChartLineStyle);
        _modelListener.ShowPointType(_packet.ChartLinePointType, ECvControlPosition.ChartPointType);

        if (_packet.ChartBarStyleColorAlt == null)
        {
          _packet.ChartBarStyleColorAlt = new NamedStyleColor(Color.Gray, Color.Gray.Name);
        }
        colInt = GetColorFromStyle(_packet.ChartBarStyleColorAlt);
        _modelListener.ShowSimpleColor(_packet.ChartBarStyleColorAlt, colInt, ECvControlPosition.ChartBarColorAlt);

        if (_packet.ChartBarStyleColorMain == null)
        {
          _packet.ChartBarStyleColorMain = new NamedStyleColor(Color.LightGray, Color.LightGray.Name);
        }
        colInt = GetColorFromStyle(_packet.ChartBarStyleColorMain);
        _modelListener.ShowSimpleColor(_packet.ChartBarStyleColorMain, colInt, ECvControlPosition.ChartBarColorMain);

        if (_packet.ChartBarStyleColorBorder == null)
        {
          _packet.ChartBarStyleColorBorder = new NamedStyleColor(Color.White, Color.White.Name);
        }
        colInt = GetColorFromStyle(_packet.ChartBarStyleColorBorder);
        _modelListener.ShowSimpleColor(_packet.ChartBarStyleColorBorder, colInt, ECvControlPosition.ChartBarColorBorder);
        _modelListener.ShowChartBarType(_packet.ChartBarType);

        // Cursor and curve variables have no element list, so null is passed for both the elements
        // and the selection.
        ValidateVariable(_packet.ValueVariable, ECvControlPosition.CursorVariable, false);
        _modelListener.ShowVariableName(_packet.ValueVariable, null, null, ECvControlPosition.CursorVariable);
        ValidateVariable(_packet.CurveVariable, ECvControlPosition.CurveVariable, false);
        _modelListener.ShowVariableName(_packet.CurveVariable, null, null, ECvControlPosition.CurveVariable);

        if (_packet.ReferenceCurveColor == null)
        {
          _packet.ReferenceCurveColor = new NamedStyleColor(Color.Black, Color.Black.Name);
        }
        colInt = GetColorFromStyle(_packet.ReferenceCurveColor);
        _modelListener.ShowSimpleColor(_packet.ReferenceCurveColor, colInt, ECvControlPosition.RefCurveColor);

        _modelListener.ShowRefCurveToUse(_packet.ReferenceCurveToUse);
        ValidateRefCurveToUse(_packet.ReferenceCurveToUse, false);
      }
    }
    /// <summary>
    /// Validates data stored in packet.
    /// </summary>
    internal override void ValidateData()
    {
      // Checks and repairs the packet silently; every validation here passes validationOnly true,
      // so only error flags change.
      if (_packet != null)
      {
        string variablePath  = String.Empty;
        string variableType  = String.Empty;
        string variableName  = String.Empty;
        string varElementSel = String.Empty;
        // This one list is reused for X and Y; GetStructElements clears it before filling.
        System.Collections.ArrayList elements = new System.Collections.ArrayList();
        int numDim = 0;
        int upperBorderX1 = 0;
        int lowerBorderX1 = 0;
        int upperBorderX2 = 0;
        int lowerBorderX2 = 0;

        if (_modelListenerMainPage != null)
        {
          _axesAvailable = _modelListenerMainPage.GetAxesAvailable();
          _curvesAvailable = _modelListenerMainPage.GetCurvesAvailable();
        }
        ValidateAxisToUse(_packet.AxisToUse, true);
        ValidateRefCurveToUse(_packet.ReferenceCurveToUse, true);

        // The detailed lookup runs only after validation passes. A passing check means
        // ScanCurveVariableType found an array type, so the base type that GetCurveVariableInfo
        // reads exists.
        if (ValidateVariable(_packet.DataXVariablePath, ECvControlPosition.DataXVariable, true))
        {
          GetCurveVariableInfo(_packet.DataXVariablePath, out variablePath, out variableType, out varElementSel, elements, out numDim, out upperBorderX1, out lowerBorderX1, out upperBorderX2, out lowerBorderX2);

          // When the number of dimensions changed, the old element selection no longer fits. One
          // dimension needs none; two dimensions defaults to the first index entry, for example
          // "[1]" when the second dimension runs 1 to 3.
          if (_packet.ArrayDimX != numDim)
          {
            if (numDim == 1)
            {
              _packet.DataXVariableElement = String.Empty;
            }
            else if (numDim == 2)
            {
              if (elements.Count != 0)
              {
                _packet.DataXVariableElement = elements[0].ToString();
              }
              else
              {
                _packet.DataXVariableElement = String.Empty;
              }
            }
          }
          _packet.ArrayDimX = numDim;

          // A change of base type makes the old member name meaningless, so the selection falls
          // back to the first listed element or empty. This check runs after the dimension check
          // and can override its result.
          if (_packet.DataXVariableBaseType != variableType)
          {
            if (elements.Count != 0)
            {
              _packet.DataXVariableElement = elements[0].ToString();
            }
            else
            {
              _packet.DataXVariableElement = String.Empty;
            }
          }
          _packet.DataXVariableBaseType = variableType;

          // Borders stay 0 unless the array bounds are literals; see ScanCurveVariableType.
          _packet.LowerBorderX1 = lowerBorderX1;
          _packet.UpperBorderX1 = upperBorderX1;
          _packet.LowerBorderX2 = lowerBorderX2;
          _packet.UpperBorderX2 = upperBorderX2;
        }

        if (ValidateVariable(_packet.DataYVariablePath, ECvControlPosition.DataYVariable, true))
        {
          // The locals named X1 and X2 are reused here for the Y borders.
          GetCurveVariableInfo(_packet.DataYVariablePath, out variablePath, out variableType, out varElementSel, elements, out numDim, out upperBorderX1, out lowerBorderX1, out upperBorderX2, out lowerBorderX2);

          if (_packet.ArrayDimY != numDim)
          {
            if (numDim == 1)
            {
              _packet.DataYVariableElement = string.Empty;
            }
            else if (numDim == 2)
            {
              if (elements.Count != 0)
              {
                _packet.DataYVariableElement = elements[0].ToString();
              }
              else
              {
                _packet.DataYVariableElement = string.Empty;
              }
            }
          }
          _packet.ArrayDimY = numDim;

          if (_packet.DataYVariableBaseType != variableType)
          {
            if (elements.Count != 0)
            {
              _packet.DataYVariableElement = elements[0].ToString();
            }
            else
            {
              _packet.DataYVariableElement = string.Empty;
            }
          }
          _packet.DataYVariableBaseType = variableType;

          _packet.LowerBorderY1 = lowerBorderX1;
          _packet.UpperBorderY1 = upperBorderX1;
          _packet.LowerBorderY2 = lowerBorderX2;
          _packet.UpperBorderY2 = upperBorderX2;
        }

        ValidateVariable(_packet.ValueVariable, ECvControlPosition.CursorVariable, true);
        ValidateVariable(_packet.CurveVariable, ECvControlPosition.CurveVariable, true);
      }
    }
    /// <summary>
    /// Gets valid variable types.
    /// </summary>
    /// <param name="position">control variable position</param>
    /// <param name="types">array list of valid type names</param>
    /// <returns>true if a list is given</returns>
    internal bool GetVariableTypes(ECvControlPosition position, ArrayList types)
    {
      // Fills types with the type names accepted at a field and returns true. For positions not
      // handled below, the list stays unchanged and false is returned.
      bool retVal = false;
      switch (position)
      {
      case ECvControlPosition.DataXVariable:
      case ECvControlPosition.DataYVariable:
        {
          foreach (TypeClass t in s_CurveElementaryDataAllowed)
          {
            types.Add(t.ToString());
          }
          retVal = true;
          break;
        }
      case ECvControlPosition.CursorVariable:
        {
          // Cursor variables accept the numeric type classes defined in the base class.
          for (int i = 0; i < s_NumericTypeClasses.Length; i++)
          {
            types.Add(s_NumericTypeClasses[i].ToString());
          }
          retVal = true;
          break;
        }
      case ECvControlPosition.CurveVariable:
        {
          // The curve variable must be a user-defined type whose name matches the curve structure
          // name supplied by the environment. ValidateVariable checks the same rule.
          IXYChartElementInitialization cInit = APEnvironment.CreateXYChartElementInitialization();

          types.Add(TypeClass.Userdef.ToString());
          types.Add(cInit.CurveStructName);
          retVal = true;
          break;
        }
      }
      return retVal;
    }
    #endregion

    #region ICurveControlViewListener members ////////////////////////////

    /// <summary>
    /// Sets the view dialog selected curve tree node
    /// </summary>
    public AbstractTreeTableNode TreeNode
    {
      set
      {
        // The node must be a CurveNode; the cast throws an InvalidCastException for any other node
        // type. Setting null clears the packet, which switches most callbacks off.
        _treeNode = value;
        if (_treeNode != null)
        {
          _packet = ((CurveNode)_treeNode).Properties;
        }
        else
        {
          _packet = null;
        }
      }
    }
    
    /// <summary>
    /// Launches the variable input assistant
    /// </summary>
    /// <param name="owner">parent dialog win32 window</param>
    /// <param name="variable">control variable position</param>
    public void LauchInputAssistant(IWin32Window owner, ECvControlPosition variable)
    {
      // Chooses the category set and pointer permission for the field. For a position not listed,
      // cat stays null and the assistant does not open.
      string varName = null;
      IInputAssistantCategory[] cat = null;

      switch (variable)
      {
      case ECvControlPosition.DataXVariable:
        // AllowPointers is base state, so it has to be set before the base LauchInputAssistant
        // call reads it.
        AllowPointers = _allowPointerForCurveDataVariable;
        cat = _inpAssCategoriesCurveData;
        break;
      case ECvControlPosition.DataYVariable:
        AllowPointers = _allowPointerForCurveDataVariable;
        cat = _inpAssCategoriesCurveData;
        break;
      case ECvControlPosition.CursorVariable:
        AllowPointers = _allowPointerForNumericVariable;
        cat = _inpAssCategoriesNumeric;
        break;
      case ECvControlPosition.CurveVariable:
        AllowPointers = _allowPointerForUserdefVariable;
        cat = _inpAssCategoriesUserdef;
        break;
      }

      if (cat != null)
      {
        varName = LauchInputAssistant(owner, cat);
        // A cancelled or empty choice leaves the packet untouched. Otherwise the result goes
        // through the same path as typing the name.
        if (!string.IsNullOrEmpty(varName))
        {
          VariableChanged(varName, variable);
        }
      }
    }
    /// <summary>
    /// Gets variable type definition and validates variable component
    /// </summary>
    /// <param name="variableName">variable name</param>
    /// <param name="position">variable position</param>
    public void VariableChanged(string variableName, ECvControlPosition position)
    {
      // Stores a newly entered variable for one field and refreshes its display. For data
      // variables it also derives the array name, base type, dimensions, borders and element
      // selection.
      if (_modelListener != null && _packet != null)
      {
        // These defaults stay in effect when validation fails, so a bad path clears base type,
        // dimensions and borders to empty or zero.
        string variablePath  = String.Empty;
        string variableType  = String.Empty;
        string variableName_ = String.Empty;
        string varElementSel = String.Empty;
        System.Collections.ArrayList elements = new System.Collections.ArrayList();
        int numDim = 0;
        int upperBorderX1 = 0;
        int lowerBorderX1 = 0;
        int upperBorderX2 = 0;
        int lowerBorderX2 = 0;

        switch (position)
        {
        case ECvControlPosition.DataXVariable:
          {
            // The raw text is kept in DataXVariablePath. DataXVariable holds only the array part
            // resolved by ScanCurveVariableType. For a path such as arr[0].x over an array of
            // structs, the scan keeps x as the selected element and ends at arr, so DataXVariable
            // becomes arr.
            _packet.DataXVariablePath = variableName;
            if (ValidateVariable(_packet.DataXVariablePath, position, false))
            {
              GetCurveVariableInfo(_packet.DataXVariablePath, out variablePath, out variableType, out varElementSel, elements, out numDim, out upperBorderX1, out lowerBorderX1, out upperBorderX2, out lowerBorderX2);
              _packet.DataXVariable = variablePath;
            }
            else
            {
              // An invalid entry is kept verbatim so the user still sees what was typed.
              _packet.DataXVariable = variableName;
            }
            _packet.DataXVariableBaseType = variableType;
            _packet.ArrayDimX = numDim;
            _packet.LowerBorderX1 = lowerBorderX1;
            _packet.UpperBorderX1 = upperBorderX1;
            _packet.LowerBorderX2 = lowerBorderX2;
            _packet.UpperBorderX2 = upperBorderX2;

            // With no element named in the path, the first available element is preselected. For a
            // two-dimension elementary array whose second index runs 0 to 2, that is "[0]".
            if (varElementSel == string.Empty && elements.Count != 0)
            {
              varElementSel = elements[0].ToString();
            }
            _packet.DataXVariableElement = varElementSel;

            _modelListener.ShowVariableName(_packet.DataXVariable, elements, _packet.DataXVariableElement, position);

            break;
          }
        case ECvControlPosition.DataYVariable:
          {
            // Same sequence as for X, writing the Y fields of the packet.
            _packet.DataYVariablePath = variableName;

            if (ValidateVariable(_packet.DataYVariablePath, position, false))
            {
              GetCurveVariableInfo(_packet.DataYVariablePath, out variablePath, out variableType, out varElementSel, elements, out numDim, out upperBorderX1, out lowerBorderX1, out upperBorderX2, out lowerBorderX2);
              _packet.DataYVariable = variablePath;
            }
            else
            {
              _packet.DataYVariable = variableName;
            }
            _packet.DataYVariableBaseType = variableType;
            _packet.ArrayDimY = numDim;
            _packet.LowerBorderY1 = lowerBorderX1;
            _packet.UpperBorderY1 = upperBorderX1;
            _packet.LowerBorderY2 = lowerBorderX2;
            _packet.UpperBorderY2 = upperBorderX2;

            if (varElementSel == string.Empty && elements.Count != 0)
            {
              varElementSel = elements[0].ToString();
            }
            _packet.DataYVariableElement = varElementSel;

            _modelListener.ShowVariableName(_packet.DataYVariable, elements, _packet.DataYVariableElement, position);
            break;
          }
        case ECvControlPosition.CursorVariable:
          {
            // Cursor and curve variables are stored as typed; validation only flags and shows an
            // error, without rejecting the value.
            _packet.ValueVariable = variableName;
            _modelListener.ShowVariableName(_packet.ValueVariable, null, null, position);
            ValidateVariable(_packet.ValueVariable, position, false);
            break;
          }
        case ECvControlPosition.CurveVariable:
          {
            _packet.CurveVariable = variableName;
            _modelListener.ShowVariableName(_packet.CurveVariable, null, null, position);
            ValidateVariable(_packet.CurveVariable, position, false);
            break;
          }
        }
      }
    }
    /// <summary>
    /// Sets the packet axis to use changed value and validates it
    /// </summary>
    /// <param name="axisToUse">axis to use changed value</param>
    public void AxisToUseChanged(string axisToUse)
    {
      if (_modelListener != null && _packet != null)
      {
        // Surrounding blanks are removed before storing and before the case-insensitive name match
        // in ValidateAxisToUse.
        _packet.AxisToUse = axisToUse.Trim();
        _modelListener.ShowAxisToUse(_packet.AxisToUse);
        ValidateAxisToUse(_packet.AxisToUse, false);
      }
    }
    /// <summary>
    /// Sets packet X element changed value
    /// </summary>
    /// <param name="element">X element changed value</param>
    public void XElementChanged(string element)
    {
      // Element selections are stored trimmed, with no check against the element list.
      if (_modelListener != null && _packet != null)
      {
        _packet.DataXVariableElement = element.Trim();
      }
    }
    /// <summary>
    /// Sets packet Y element changed value
    /// </summary>
    /// <param name="element">Y element changed value</param>
    public void YElementChanged(string element)
    {
      if (_modelListener != null && _packet != null)
      {
        _packet.DataYVariableElement = element.Trim();
      }
    }
    /// <summary>
    /// Sets packet chart type changed value
    /// </summary>
    /// <param name="chartType">chart type changed value</param>
    public void ChartChanged(EXYCurveChartType chartType)
    {
      if (_modelListener != null && _packet != null)
      {
        _packet.ChartType = chartType;
        _modelListener.ShowChartType(_packet.ChartType);
        // The main page is notified because the chart type can affect how the curve's color is
        // presented there.
        if (_modelListenerMainPage != null)
        {
          _modelListenerMainPage.CurveColorChanged();
        }
      }
    }
    /// <summary>
    /// Sets packet style color changed value
    /// </summary>
    /// <param name="colorStyle">style color changed value</param>
    /// <param name="control">control position</param>
    public void StyleColorChanged(INamedStyleColor colorStyle, ECvControlPosition control)
    {
      if (_modelListener != null && _packet != null)
      {
        // Only the line color and the main bar color count as a curve color change for the main
        // page. The other color slots update just this page and the tree node.
        bool colorChanged = false;
        INamedStyleColor color = null;
        switch (control)
        {
        case ECvControlPosition.ChartLineColor:
          {
            _packet.ChartLineStyleColor = colorStyle;
            color = _packet.ChartLineStyleColor;
            colorChanged = true;
            break;
          }
        case ECvControlPosition.ChartBarColorAlt:
          {
            _packet.ChartBarStyleColorAlt = colorStyle;
            color = _packet.ChartBarStyleColorAlt;
            break;
          }
        case ECvControlPosition.ChartBarColorMain:
          {
            _packet.ChartBarStyleColorMain = colorStyle;
            color = _packet.ChartBarStyleColorMain;
            colorChanged = true;
            break;
          }
        case ECvControlPosition.ChartBarColorBorder:
          {
            _packet.ChartBarStyleColorBorder = colorStyle;
            color = _packet.ChartBarStyleColorBorder;
            break;
          }
        case ECvControlPosition.RefCurveColor:
          {
            _packet.ReferenceCurveColor = colorStyle;
            color = _packet.ReferenceCurveColor;
            break;
          }
        default:
          break;
        }

        // The color is null only when the control matched no case. Then nothing is redrawn, but
        // the tree node is still invalidated.
        if (color != null)
        {
          int colInt = GetColorFromStyle(color);
          _modelListener.ShowSimpleColor(color, colInt, control);
        }
        if (_modelListenerMainPage != null && colorChanged)
        {
          _modelListenerMainPage.CurveColorChanged();
        }

        // Makes the tree view repaint the node so its color preview matches the new setting.
        InvalidateNode();
      }
    }
    /// <summary>
    /// Sets packet use color changed value
    /// </summary>
    /// <param name="status">use color changed value</param>
    /// <param name="control">control position</param>
    public void UseColor(bool status, ECvControlPosition control)
    {
      if (_modelListener != null && _packet != null)
      {
        bool colorChanged = false;

        // Only the line color control has a use-color flag. For any other control the view is told
        // false and the packet is not changed.
        if (control == ECvControlPosition.ChartLineColor)
        {
          _packet.ChartUseLineColor = status;
          colorChanged = _packet.ChartUseLineColor;
        }
        _modelListener.ShowUseColor(colorChanged, control);
        if (_modelListenerMainPage != null)
        {
          _modelListenerMainPage.CurveColorChanged();
        }

        InvalidateNode();
      }
    }
    /// <summary>
    /// Sets packet line type changed value
    /// </summary>
    /// <param name="lineType">line type changed value</param>
    /// <param name="control">control position</param>
    public void LineTypeChanged(EXYCurveLineType lineType, ECvControlPosition control)
    {
      if (_modelListener != null && _packet != null)
      {
        // The nullable stays null for any control other than the line type, so the view is updated
        // only after a real change. The width, style and point type handlers below follow the same
        // rule.
        EXYCurveLineType? cLine = null;
        if (control == ECvControlPosition.ChartLineType)
        {
          _packet.ChartLineLineType = lineType;
          cLine = _packet.ChartLineLineType;
        }
        if (cLine != null)
        {
          _modelListener.ShowLineType(cLine.Value, control);
        }
      }
    }
    /// <summary>
    /// Sets packet line width changed value
    /// </summary>
    /// <param name="lineWidth">line width changed value</param>
    /// <param name="control">control position</param>
    public void LineWidthChanged(byte lineWidth, ECvControlPosition control)
    {
      if (_modelListener != null && _packet != null)
      {
        byte? cWidth = null;
        if (control == ECvControlPosition.ChartLineWidth)
        {
          _packet.ChartLineLineWidth = lineWidth;
          cWidth = _packet.ChartLineLineWidth;
        }
        if (cWidth != null)
        {
          // The cast unwraps the nullable, which is known here to hold a value.
          _modelListener.ShowLineWidth((byte)cWidth, control);
        }
      }
    }
    /// <summary>
    /// Sets packet line style changed value
    /// </summary>
    /// <param name="lineStyle">line style changed value</param>
    /// <param name="control">control position</param>
    public void LineStyleChanged(EPenStyle lineStyle, ECvControlPosition control)
    {
      EPenStyle? cPen = null;
      if (_modelListener != null && _packet != null)
      {
        if (control == ECvControlPosition.ChartLineStyle)
        {
          _packet.ChartLineLineStyle = lineStyle;
          cPen = _packet.ChartLineLineStyle;
        }
        if (cPen != null)
        {
          _modelListener.ShowLineStyle(cPen.Value, control);
        }
      }
    }
    /// <summary>
    /// Sets packet point type changed value
    /// </summary>
    /// <param name="pointType">point type changed value</param>
    /// <param name="control">control position</param>
    public void PointTypeChanged(EXYPointType pointType, ECvControlPosition control)
    {
      EXYPointType? cPoint = null;
      if (_modelListener != null && _packet != null)
      {
        if (control == ECvControlPosition.ChartPointType)
        {
          _packet.ChartLinePointType = pointType;
          cPoint = _packet.ChartLinePointType;
        }
        if (cPoint != null)
        {
          _modelListener.ShowPointType(cPoint.Value, control);
        }
      }
    }
    /// <summary>
    /// Sets packet chart bar type changed value
    /// </summary>
    /// <param name="barType">chart bar type changed value</param>
    public void ChartBarTypeChanged(EXYChartBarType barType)
    {
      if (_modelListener != null && _packet != null)
      {
        _packet.ChartBarType = barType;
        _modelListener.ShowChartBarType(_packet.ChartBarType);
      }
    }
    /// <summary>
    /// Checks if cursor variable currently present in main dialog
    /// </summary>
    /// <returns>true if var currently present</returns>
    public bool IsCursPresent()
    {
      // Without a main page the cursor is reported as present.
      return (_modelListenerMainPage == null ? true : _modelListenerMainPage.IsCursPresent());
    }
    /// <summary>
    /// Sets packet reference curve changed value and validates it
    /// </summary>
    /// <param name="curveToUse">reference curve to use changed value</param>
    public void RefCurveChanged(string curveToUse)
    {
      if (_modelListener != null && _packet != null)
      {
        // Trimmed before storing so the comparisons in ValidateRefCurveToUse ignore surrounding
        // blanks.
        _packet.ReferenceCurveToUse = curveToUse.Trim();
        _modelListener.ShowRefCurveToUse(_packet.ReferenceCurveToUse);
        ValidateRefCurveToUse(_packet.ReferenceCurveToUse, false);
      }
    }
    
    public void IntelliSenseCurveCallback(string stAccessPath, out Icon[] icons, out string[] texts, out string[] descriptions, out bool bIncludeKeywordsIfAppropriate)
    {
      // Both callbacks use the base IntelliSense lookup, limited to the category set of the field
      // kind.
      IntelliSenseItemsCallback(_inpAssCategoriesCurveData, stAccessPath, out icons, out texts, out descriptions, out bIncludeKeywordsIfAppropriate);
    }
    public void IntelliSenseNumVarCallback(string stAccessPath, out Icon[] icons, out string[] texts, out string[] descriptions, out bool bIncludeKeywordsIfAppropriate)
    {
      IntelliSenseItemsCallback(_inpAssCategoriesNumeric, stAccessPath, out icons, out texts, out descriptions, out bIncludeKeywordsIfAppropriate);
    }

    #endregion

    #region Validation

    /// <summary>
    /// An axis is required: the error stays set unless the name matches an available axis
    /// case-insensitively. An empty or missing axis list therefore always fails. A matched name
    /// longer than 80 characters is reported as too long instead.
    /// </summary>
    private void ValidateAxisToUse(string axisToUse, bool validationOnly = false)
    {
      string errorMsg = VisualElem.Resources.ErrorAxisNotAssigned;

      if (_axesAvailable != null)
      {
        foreach (IAxisAvailable axisDat in _axesAvailable)
        {
          if (string.Compare(axisToUse, axisDat.AxisName, true) == 0)
          {
            errorMsg = string.Empty;
            break;
          }
        }
      }
      if (errorMsg == string.Empty)
      {
        if (axisToUse.Length > 80)
        {
          errorMsg = VisualElem.Resources.StringTooLong;
        }
      }
      // The error flag is stored on the packet in every case. The message is shown only when
      // validationOnly is false.
      SetErrorPosition(ECvControlPosition.AxisToUse, (errorMsg.Length != 0));
      if (!validationOnly)
      {
        ShowError(ECvControlPosition.AxisToUse, errorMsg);
      }
    }
    
    /// <summary>
    /// A reference curve is optional: an empty name passes. A non-empty name must match an
    /// available curve case-insensitively and must not be this curve's own name.
    /// </summary>
    private void ValidateRefCurveToUse(string curveToUse, bool validationOnly = false)
    {
      string errorMsg = string.Empty;

      if (curveToUse.Length != 0)
      {
        errorMsg = VisualElem.Resources.ErrorCurveNotPresent;

        if (_curvesAvailable != null)
        {
          foreach (ICurveAvailable curveDat in _curvesAvailable)
          {
            if (string.Compare(curveToUse, curveDat.CurveName, true) == 0)
            {
              errorMsg = string.Empty;
              break;
            }
          }
        }
      }
      
      // The self-reference check runs only after the name was found. This stops a curve from being
      // used as its own reference.
      if (errorMsg.Length == 0 && (_packet != null && string.Compare(curveToUse, _packet.CurveName, true) == 0))
      {
        errorMsg = VisualElem.Resources.ErrorCurveNotItself;
      }
      if (errorMsg == string.Empty)
      {
        if (curveToUse.Length > 80)
        {
          errorMsg = VisualElem.Resources.StringTooLong;
        }
      }
      SetErrorPosition(ECvControlPosition.RefCurveToUse, (errorMsg.Length != 0));
      if (!validationOnly)
      {
        ShowError(ECvControlPosition.RefCurveToUse, errorMsg);
      }
    }
    
    /// <summary>
    /// Checks one variable field and returns true when no error text resulted. Positions not
    /// handled here keep controlPosition None and an empty message, so they return true.
    /// </summary>
    private bool ValidateVariable(string variableName, ECvControlPosition variable, bool validationOnly = false)
    {
      string errorMsg = string.Empty;
      ECvControlPosition controlPosition = ECvControlPosition.None;
      IType type = null;
      EXYTypes VarType = EXYTypes.None;

      switch (variable)
      {
      case ECvControlPosition.DataXVariable:
        // Data variables are mandatory. IsCurveVariableOk reports an empty path as an error, while
        // the cursor and curve cases below accept an empty name.
        IsCurveVariableOk(variableName, out errorMsg);
        controlPosition = variable;
        break;
      case ECvControlPosition.DataYVariable:
        IsCurveVariableOk(variableName, out errorMsg);
        controlPosition = variable;
        break;
      case ECvControlPosition.CursorVariable:
        {
          if (variableName.Length != 0)
          {
            IsVariableOk(variableName, out type, out errorMsg, out VarType);
            // The type class must be one of the base class's numeric classes; otherwise the error
            // is a wrong type.
            if (errorMsg.Length == 0 && !IsTypeOk(type, AbstractXYController.s_NumericTypeClasses))
            {
              errorMsg = VisualElem.Resources.VarTypeNotOk;
            }
          }
          controlPosition = variable;
          break;
        }
      case ECvControlPosition.CurveVariable:
        {
          if (variableName.Length != 0)
          {
            IsVariableOk(variableName, out type, out errorMsg, out VarType);
            if (errorMsg.Length == 0)
            {
              if (VarType != EXYTypes.Struct)
              {
                errorMsg = VisualElem.Resources.VarTypeNotOk;
              }
              else
              {
                // Only the last dotted part of the type name is compared, case-insensitively, so a
                // qualified type text such as A.B.C is matched by C. Split never returns an empty
                // array, so idx is always Length - 1.
                string[] names = type.ToString().Split(new char[] { '.' });

                int idx = (names.Length != 0 ? names.Length - 1 : 0);
                IXYChartElementInitialization cInit = APEnvironment.CreateXYChartElementInitialization();
                if (string.Compare(names[idx], cInit.CurveStructName, true) != 0)
                {
                  errorMsg = VisualElem.Resources.VarTypeNotOk;
                }
              }
            }
          }
          controlPosition = variable;
          break;
        }
      }
      SetErrorPosition(controlPosition, (errorMsg.Length != 0));
      if (!validationOnly)
      {
        ShowError(controlPosition, errorMsg);
      }
      return (errorMsg.Length == 0);
    }

    #endregion

    private void SetErrorPosition(ECvControlPosition controlPosition, bool isPresent)
    {
      if (_packet != null)
      {
        // Error flags can only be recorded when the packet is the concrete XYChartPropertiesCurve;
        // any other implementation is skipped.
        XYChartPropertiesCurve ptc = _packet as XYChartPropertiesCurve;
        if (ptc != null)
        {
          ptc.SetErrorPosition(controlPosition, isPresent);
        }
      }
    }

    private void ShowError(ECvControlPosition controlPosition, string stErrorMsg)
    {
      if (_modelListener != null)
      {
        // Shows the message, where empty text clears it, then tells the main page that an error
        // display was updated.
        _modelListener.ShowError(controlPosition, stErrorMsg);
      }
      if (_modelListenerMainPage != null)
      {
        _modelListenerMainPage.ErrorHasBeenShown();
      }
    }

    /// <summary>
    /// Invalidates the node of the tree view
    /// </summary>
    private void InvalidateNode()
    {
      if (_treeNode != null)
      {
        _treeNode.Invalidate();
      }
    }
    #region Curve variable checking

    /// <summary>
    /// Sets errorMsg empty when the path names a usable curve array, otherwise to the matching
    /// message. The possible failures are an empty path, a path that does not resolve to a one or
    /// two dimension array of allowed base type, and a two dimension array whose base is a
    /// non-dynamic structure.
    /// </summary>
    private void IsCurveVariableOk(string variablePath, out string errorMsg)
    {
      string variableName  = String.Empty;
      string variableType  = String.Empty;
      string varElementSel = String.Empty;

      IArrayType varType = null;
      bool isElementary = false;

      errorMsg = string.Empty;
      int upperBorder1 = 0;
      int lowerBorder1 = 0;
      int numDim       = 0;
      int upperBorder2 = 0;
      int lowerBorder2 = 0;

      if (variablePath.Length > 0)
      {
        IPreCompileContext pcc = APEnvironment.LanguageModelMgr.GetPrecompileContext(_gdApplication);
        ScanCurveVariableType(pcc, variablePath, out variableName, out varType, out varElementSel, out isElementary, out numDim, out upperBorder1, out lowerBorder1, out upperBorder2, out lowerBorder2);

        // A null type covers every path ScanCurveVariableType rejects: non-array types, arrays
        // with other than one or two dimensions, and a disallowed base class.
        if (varType == null)
        {
          errorMsg = VisualElem.Resources.VarCurveNotOk;
          return;
        }
        else if (!isElementary && numDim > 1)
        {
          errorMsg = VisualElem.Resources.VarCurveArrayNotOk;
          return;
        }
      }
      else
      {
        errorMsg = VisualElem.Resources.VarNotPresent;
      }
    }

    #endregion

    #region get info

    /// <summary>
    /// Detailed variant returning the resolved array name, base type text, selected element,
    /// dimensions and literal borders, and filling elements. It reads varType.Base without a null
    /// check, so callers run it only after ValidateVariable succeeded.
    /// </summary>
    private void GetCurveVariableInfo(string variablePath, out string variableName, out string typeBase, out string elementSelected, ArrayList elements, out int numDim, out int upperBorder1, out int lowerBorder1, out int upperBorder2, out int lowerBorder2)
    {
      variableName = String.Empty;
      typeBase = String.Empty;
      elementSelected = String.Empty;

      upperBorder1 = 0;
      lowerBorder1 = 0;
      upperBorder2 = 0;
      lowerBorder2 = 0;
      numDim = 0;

      IArrayType varType;
      bool elementary;

      IPreCompileContext pcc = APEnvironment.LanguageModelMgr.GetPrecompileContext(_gdApplication);
      ScanCurveVariableType(pcc, variablePath, out variableName, out varType, out elementSelected, out elementary, out numDim, out upperBorder1, out lowerBorder1, out upperBorder2, out lowerBorder2);

      // The base type text is what ValidateData compares with the stored base type to notice a
      // type change.
      typeBase = varType.Base.ToString();
      GetStructElements(pcc, varType, elementary, elements);
    }

    /// <summary>
    /// Short variant that only fills elements. All the integer outputs are written into the one
    /// discard variable.
    /// </summary>
    private void GetCurveVariableInfo(string variablePath, ArrayList elements)
    {
      IArrayType varType;
      bool elementary;
      string var, elSel;
      int no = 0;

      IPreCompileContext pcc = APEnvironment.LanguageModelMgr.GetPrecompileContext(_gdApplication);

      ScanCurveVariableType(pcc, variablePath, out var, out varType, out elSel, out elementary, out no, out no, out no, out no, out no);
      GetStructElements(pcc, varType, elementary, elements);
    }

    /// <summary>
    /// Fills elements with the choices for the element selector. For a structure base these are
    /// member names; for a two dimension elementary array they are index texts of the second
    /// dimension. A null type or a one dimension elementary array leaves the list empty.
    /// </summary>
    private void GetStructElements(IPreCompileContext pcc, IArrayType type, bool elementary, ArrayList elements)
    {
      elements.Clear();
      if (type != null)
      {
        string typeBase = type.Base.ToString();
        if (!elementary)
        {
          bool isArray;
          // Base and structure members of the base type are looked up in the visualization's
          // scope.
          IIdentifierInfo[] _idents = pcc.FindSubelements(_gdVisualization, typeBase, FindSubelementsFlags.BaseElements | FindSubelementsFlags.StructureElements, out isArray);

          if (_idents != null)
          {
            foreach (IIdentifierInfo ii in _idents)
            {
              // Members carrying the property attribute are never offered.
              if (!ii.Variable.HasAttribute(CompileAttributes.ATTRIBUTE_PROPERTY))
              {
                // A user-defined member is listed only if its type signature has the Dynamic flag;
                // other members only if their class is in the allowed elementary list.
                if (ii.Type.Class == TypeClass.Userdef)
                {
                  IIdentifierInfo[] result = pcc.GetIdentifierInfo(_gdVisualization, ii.Type.ToString());
                  if (result.Length != 0 && result[0].Signature != null && result[0].Signature.GetFlag(SignatureFlag.Dynamic))
                  {
                    elements.Add(ii.Name);
                  }
                }
                else
                {
                  foreach (TypeClass tc in s_CurveElementaryDataAllowed)
                  {
                    if (tc == ii.Type.Class)
                    {
                      elements.Add(ii.Name);
                      break;
                    }
                  }
                }
              }
            }
          }
        }
        else
        {
          // Each index of the second dimension becomes an entry. Bounds 1 and 3 produce "[1]",
          // "[2]" and "[3]". If either bound can't be evaluated to an integer, the list stays
          // empty.
          if (type.Dimensions.Length == 2)
          {
            bool check;
            int i;
            int lower2 = type.Dimensions[1].LowerBorderInt(out check, null);
            if (check)
            {
              int upper2 = type.Dimensions[1].UpperBorderInt(out check, null);
              if (check)
              {
                for (i = lower2; i <= upper2; i++)
                {
                  string str = String.Format("[{0}]", i);
                  elements.Add(str);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Resolves an access path to the array it reads from. It strips member and index access by
    /// recursion until an array type is reached. Outputs keep their empty or zero defaults when no
    /// array is found, for example for a plain numeric scalar or a missing context.
    /// </summary>
    private void ScanCurveVariableType(IPreCompileContext pcc, string variablePath, out string variableName, out IArrayType type, out string elementSelected, out bool elementary, out int numDim, out int upperBorder1, out int lowerBorder1, out int upperBorder2, out int lowerBorder2)
    {
      type = null;
      variableName = String.Empty;
      elementSelected = String.Empty;
      elementary = false;

      upperBorder1 = 0;
      lowerBorder1 = 0;
      upperBorder2 = 0;
      lowerBorder2 = 0;
      numDim = 0;

      // Starts as the full path and is overwritten by each recursive call, so it ends as the
      // innermost expression examined.
      variableName = variablePath;

      if (pcc != null)
      {
        // The marker text is removed before the path is parsed.
        string vPath = variablePath.Replace("!!!'ERROR'!!!", "");
        IExpressionInfo ei = pcc.GetExpressionInfo(_gdVisualization, vPath);
        if (ei != null && ei.Type != null)
        {
          foreach (TypeClass t in s_NumericTypeClasses)
          {
            if (t == ei.Type.Class)
            {
              // A numeric member access such as a[0].x records the right side, x, as the selected
              // element. It then continues with the left side. The recursion writes its own
              // element result into a throwaway variable, so this outer selection is kept.
              if (ei.Expression is ICompoAccessExpression)
              {
                ICompoAccessExpression ea = ei.Expression as ICompoAccessExpression;
                if (ea != null)
                {
                  string varEvalStr;

                  elementSelected = ea.Right.ToString();
                  string varExprStr = ea.Left.ToString();
                  ScanCurveVariableType(pcc, varExprStr, out variableName, out type, out varEvalStr, out elementary, out numDim, out upperBorder1, out lowerBorder1, out upperBorder2, out lowerBorder2);
                  return;
                }
              }
            }
          }

          if (ei.Type.Class == TypeClass.Userdef)
          {
            // An indexed access whose type is user-defined, such as a[0], continues with the
            // indexed variable a itself.
            IIndexAccessExpression ea = ei.Expression as IIndexAccessExpression;
            if (ea != null)
            {
              string varEvalStr;
              string varExprStr = ea.Var.ToString();
              ScanCurveVariableType(pcc, varExprStr, out variableName, out type, out varEvalStr, out elementary, out numDim, out upperBorder1, out lowerBorder1, out upperBorder2, out lowerBorder2);
              return;
            }
          }

          if (ei.Type.Class == TypeClass.Array)
          {
            IArrayType ai = ei.Type as IArrayType;
            if (ai != null)
            {
              type = ai;
              // Only one or two dimension arrays qualify; any other count clears the type.
              if (type.Dimensions.Length != 1 && type.Dimensions.Length != 2)
              {
                type = null;
              }
              else
              {
                foreach (TypeClass t in s_CurveElementaryDataNotAllowed)
                {
                  if (t == ai.Base.Class)
                  {
                    type = null;
                  }
                }
              }
              // Elementary means the base class is in the allowed list or is a user-defined type
              // with the Dynamic signature flag. Callers use it to choose index entries over
              // member names, and IsCurveVariableOk uses it to allow two dimensions.
              elementary = false;
              if (type != null)
              {
                foreach (TypeClass t in s_CurveElementaryDataAllowed)
                {
                  if (t == type.Base.Class)
                  {
                    elementary = true;
                  }
                }
                if (type.Base.Class == TypeClass.Userdef)
                {
                  bool isDynamic = false;
                  IIdentifierInfo[] result = pcc.GetIdentifierInfo(_gdVisualization, type.Base.ToString());
                  if (result.Length != 0 && result[0].Signature != null)
                  {
                    isDynamic = result[0].Signature.GetFlag(SignatureFlag.Dynamic);
                  }
                  if (isDynamic)
                  {
                    elementary = true;
                  }
                }

                // Borders are filled only from literal bounds and otherwise stay 0. A first
                // dimension with literal bounds 0 and 99 gives numDim 1, lowerBorder1 0 and
                // upperBorder1 99.
                numDim = 1;
                if (type.Dimensions[0].UpperBorder.IsLiteral && type.Dimensions[0].LowerBorder.IsLiteral)
                {
                  upperBorder1 = (int) ((ILiteralExpression) type.Dimensions[0].UpperBorder).LongValue;
                  lowerBorder1 = (int) ((ILiteralExpression) type.Dimensions[0].LowerBorder).LongValue;
                }
                if (type.Dimensions.Length == 2)
                {
                  numDim = 2;
                  if (type.Dimensions[1].UpperBorder.IsLiteral && type.Dimensions[1].LowerBorder.IsLiteral)
                  {
                    upperBorder2 = (int) ((ILiteralExpression) type.Dimensions[1].UpperBorder).LongValue;
                    lowerBorder2 = (int) ((ILiteralExpression) type.Dimensions[1].LowerBorder).LongValue;
                  }
                }
              }
            }
          }
          // Any expression that is not an array ends here with type null, which callers treat as
          // an invalid curve variable.
          return;
        }
      }
    }

    #endregion
  }
}
