/*
 * Describes ChangeVisuInputAction to the editor, creates instances of it, and exposes its settings
 * to project comparison. A caller using IChangeVisuInputActionCreator sets Type, Assign and
 * AssignExpression, which are only stored, and CreateInputAction then builds either a configured
 * action or a default one. ProvideDiffNodes yields three category nodes for the type, the name and
 * the expression, and their delegates write chosen values back into an action. The type travels as
 * localized text, converted in both directions by the two private helpers.
 */
namespace PELTELOR.ElreVia.VisualElem
{
  using System;
  using System.Windows.Forms;
  using System.Collections.Generic;
  
  using PELTELOR.ElreVia.Core;
  using PELTELOR.ElreVia.Core.Components;
  using PELTELOR.ElreVia.Core.Objects;
  using PELTELOR.ElreVia.ProjectCompare;

  [TypeGuid("{63A2CC67-9085-41BD-BF46-97F0908EFD56}")]
  public class ChangeVisuInputActionFactory : IInputActionFactory2, IChangeVisuInputActionCreator, IInputActionFactoryProvidingDiffGeneric
  {
    /// <summary>
    /// Set only through the creator properties, whose getters throw, and read only by
    /// CreateInputAction.
    /// </summary>
    private ChangeType _type;
    private string _stAssign;
    private string _stAssignExpression;

    #region IInputActionFactory2 Members

    public bool IsAvailable(IVisualElem elem, string stEvent)
    {
      return true;
    }

    public System.Drawing.Icon LargeIcon
    {
      get { return SmallIcon; }
    }

    public string Description
    {
      get { return Strings.ChangeVisu_Description; }
    }

    public string Name
    {
      get { return Strings.ChangeVisu_Name; }
    }


    public Control CreateControl()
    {
      return new ChangeVisuInputActionControl();
    }

    public IInputAction CreateInputAction()
    {
      // The configured constructor is used when either string is non-empty or the type is Next or
      // Previous. Assignment with both strings null or empty falls through to the default
      // constructor.
      if (!string.IsNullOrEmpty(this._stAssignExpression) 
        || !string.IsNullOrEmpty(this._stAssign)
        || ChangeType.Next == this._type
        || ChangeType.Previous == this._type)
      {
        return new ChangeVisuInputAction(this._type, this._stAssign, this._stAssignExpression);
      }
      return new ChangeVisuInputAction();
    }
    #endregion

    #region IInputActionFactory2 Members


    public System.Drawing.Icon SmallIcon
    {
      // use the existing icon instead of using another icon for change visu
      get { return APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualElem.Resources.ExecuteSmall.ico"); }
    }

    public string Category
    {
      get { return string.Empty;  }
    }
    #endregion

    public bool IsAvailable(IVisualElem elem, InputActionCondition condition, string stEvent)
    {
      return true;
    }

    #region IInputActionCreator Members

    public Type GetActionType()
    {
      return typeof(ChangeVisuInputAction);
    }
    #endregion

    #region IChangeVisuInputActionCreator Members

    public ChangeType Type
    {
      get
      {
        throw new Exception("The method or operation is not implemented.");
      }
      set
      {
        _type = value;
      }
    }

    public string Assign
    {
      get
      {
        throw new Exception("The method or operation is not implemented.");
      }
      set
      {
        _stAssign = value;
      }
    }

    public string AssignExpression
    {
      get
      {
        throw new Exception("The method or operation is not implemented.");
      }
      set
      {
        _stAssignExpression = value;
      }
    }
    #endregion

    #region IInputActionFactoryProvidingDiffGeneric Members

    public IEnumerable<IDiffGenericNode> ProvideDiffNodes(IDiffGenericContentProviderBase provider, IDiffGenericSnippetContext ctx, IInputAction action)
    {
      if (null == provider)
      {
        throw new ArgumentNullException("provider");
      }
      // The provider must be an InputActionsDiffSnippetProviderBase and the action a
      // ChangeVisuInputAction; otherwise the method throws.
      InputActionsDiffSnippetProviderBase iap = provider as InputActionsDiffSnippetProviderBase;
      if (null == iap)
      {
        throw new InvalidOperationException("Instance of InputActionsDiffSnippetProviderBase necessary");
      }
      if (null == action)
      {
        throw new ArgumentNullException("action");
      }
      ChangeVisuInputAction cvia = action as ChangeVisuInputAction;
      if (null == cvia)
      {
        throw new InvalidOperationException("Instance of ChangeVisuInputAction expected");
      }

      InputActionCategoryNode icType = new InputActionCategoryNode(iap, Strings.Type);
      // The delegate turns the chosen localized text back into a ChangeVisuType before storing it
      // in the target action.
      icType.AddChild(new InputActionSimpleValueAssignmentNode(iap, ctx, Type2LocalizedText(cvia.Type),
        delegate(IInputAction actToModify, object value)
        {
          (actToModify as ChangeVisuInputAction).Type = LocalizedText2Type((string)value);
        }));
      // Because this is an iterator, all the argument checks above run only when enumeration first
      // starts, not when the method is called.
      yield return icType;

      InputActionCategoryNode icAssign = new InputActionCategoryNode(iap, Strings.ChangeVisuAssign);
      icAssign.AddChild(new InputActionSimpleValueAssignmentNode(iap, ctx, cvia.Assign,
        delegate(IInputAction actToModify, object value)
        {
          (actToModify as ChangeVisuInputAction).Assign = (string)value;
        }));
      yield return icAssign;

      InputActionCategoryNode icAssignExpr = new InputActionCategoryNode(iap, Strings.ChangeVisuAssignExpr);
      icAssignExpr.AddChild(new InputActionSimpleValueAssignmentNode(iap, ctx, cvia.AssignExpr,
        delegate(IInputAction actToModify, object value)
        {
          (actToModify as ChangeVisuInputAction).AssignExpr = (string)value;
        }));
      yield return icAssignExpr;
    }

    /// <summary>
    /// Converts a ChangeVisuType to a localized text.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns>The corresponding localized text.</returns>
    private static string Type2LocalizedText(ChangeVisuType type)
    {
      switch (type)
      {
        case ChangeVisuType.AssignExpression:
          return Strings.ChangeVisuAssignExpr;

        case ChangeVisuType.Assignment:
          return Strings.ChangeVisuAssign;

        case ChangeVisuType.Next:
          return Strings.ChangeVisuNext;

        case ChangeVisuType.Previous:
          return Strings.ChangeVisuPrevious;

        // Unknown values fall back to the enum name, which Enum.Parse in LocalizedText2Type can
        // read back.
        default:
          return type.ToString();
      }
    }

    /// <summary>
    /// Converts the localized text to a ChangeVisuType.
    /// </summary>
    /// <param name="localizedText">The localized text.</param>
    /// <returns>The corresponding ChangeVisuType.</returns>
    private static ChangeVisuType LocalizedText2Type(string localizedText)
    {
      if (localizedText == Strings.ChangeVisuAssignExpr)
      {
        return ChangeVisuType.AssignExpression;
      }
      else if (localizedText == Strings.ChangeVisuAssign)
      {
        return ChangeVisuType.Assignment;
      }
      else if (localizedText == Strings.ChangeVisuNext)
      {
        return ChangeVisuType.Next;
      }
      else if (localizedText == Strings.ChangeVisuPrevious)
      {
        return ChangeVisuType.Previous;
      }

      // Text that matches no localized name is parsed as an enum member name; Enum.Parse throws
      // ArgumentException if none matches.
      return (ChangeVisuType)Enum.Parse(typeof(ChangeVisuType), localizedText);
    }
    #endregion
  }
}
