/*
 * Supplies a frame-selection input action type to the visualization editor: it gives the type's
 * name and icons, reports when it may be attached, builds its configuration control and creates
 * configured or default action instances. Callers can set Type, LocalConfiguration and
 * GlobalConfiguration before calling CreateInputAction, and those settings reach the new action
 * only when at least one configuration is non-null. For comparison views, ProvideDiffNodes yields
 * three category nodes of value nodes whose setters write a chosen value back onto an action. Enum
 * values appear there as localized text and are converted back through paired private helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.ProjectCompare;

namespace PELTELOR.ElreVia.VisualElem
{
    [TypeGuid("{93D9172B-13C9-4BDB-A583-6601CC4E36C7}")]
    public class FrameSelectionChangeInputActionFactory : IInputActionFactory2, IInputActionFactory, IFrameSelectionChangeInputActionCreator, IInputActionCreator, IInputActionFactoryProvidingDiffGeneric
    {
        /// <summary>
        /// Passed to a new action only together with the configurations; when both configurations
        /// are null, CreateInputAction ignores this value.
        /// </summary>
        private FrameSelectionType _type;
        /// <summary>
        /// Null by default, so a fresh factory creates default actions; a non-null value here or in
        /// _globalConfiguration switches CreateInputAction to the three-argument constructor.
        /// </summary>
        private ILocalFrameSelectionChange _localConfiguration;
        /// <summary>
        /// Shares that rule with _localConfiguration: either one being set is enough, so the other
        /// may be passed along as null.
        /// </summary>
        private IGlobalFrameSelectionChange _globalConfiguration;

        #region IInputActionFactory2 Members

        /// <summary>
        /// Checks, if the specified Visu element may have this kind of input action attached.
        /// </summary>
        /// <param name="elem">Visu element</param>
        public bool IsAvailable(IVisualElem elem, string stEvent)
        {
            // Accepts every element and event; the finer check by trigger condition is in the
            // three-argument overload below.
            return true;            
        }

        #endregion IInputActionFactory2 Members

        #region IInputActionFactory Members

        /// <summary>
        /// 32x32 Icon
        /// </summary>
        public System.Drawing.Icon LargeIcon
        {
            // No separate 32x32 icon is loaded; the small icon is reused, so both properties go
            // through the same resource lookup.
            get { return this.SmallIcon; }
        }

        /// <summary>
        /// Description of input action type
        /// </summary>
        public string Description
        {
            get { return Strings.FrameSelectionInput_Description; }
        }

        /// <summary>
        /// Name of input action type (e.g. Switch)
        /// </summary>
        public string Name
        {
            get { return Strings.FrameSelectionInput_Name;  }
        }

        /// <summary>
        /// Return a category of type
        /// The category is used for organizing the types into different sections in the UI or in other ways.
        /// </summary>
        /// <returns>Category of the type. Should be empty if there is no category.</returns>
        public string Category
        {
            // An empty string means the type is not placed in any category section.
            get { return String.Empty; }
        }

        /// <summary>
        /// Create control for this input action type
        /// </summary>
        public Control CreateControl()
        {
            // Returns a new control on every call; the factory keeps no reference to it.
            return new FrameSelectionControl();
        }

        /// <summary>
        /// Creates a new input action, which is configured with the specified type.
        /// </summary>
        public IInputAction CreateInputAction()
        {
            // When both configurations are null, the stored _type is dropped and the parameterless
            // constructor's defaults apply; otherwise all three fields are passed as they are.
            if (this._localConfiguration != null || _globalConfiguration != null)
            {
                return new FrameSelectionChangeInputAction(_type, _localConfiguration, _globalConfiguration);
            }
            else
                return new FrameSelectionChangeInputAction();
        }

        /// <summary>
        /// 16x16 Icon
        /// </summary>
        public System.Drawing.Icon SmallIcon
        {
            get
            {
                // Looked up again on each access from the engine's resource manager, by embedded
                // resource name with this type passed in; nothing is cached here.
                return ((IEngine)APEnvironment.Engine).ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualElem.Resources.ExecuteSmall.ico");
            }
        }

        #endregion IInputActionFactory Members

        #region IInputActionFactory2 Members

        /// <summary>
        /// States in which visu mode the input action type is available. 
        /// This method can be used, for example, to limit an input action type for use in editmode, if it otherwise would be available in both modes (edit and online).
        /// </summary>
        /// <param name="elem">Visu element</param>
        /// <param name="condition">In which state the input action will be triggered, e.g. when the visu element becomes visible (Visible).</param>
        /// <param name="stEvent">Name of the event</param>
        /// <returns>true, if the input action type is available in the corresponding mode, false if not.</returns>
        public bool IsAvailable(IVisualElem elem, InputActionCondition condition, string stEvent)
        {
            // Down, Move and Up enable the action. OnChanged and every other condition disable it,
            // so the explicit OnChanged case returns the same result as the fall-through.
            switch (condition)
            {
                case InputActionCondition.Down:
                case InputActionCondition.Move:
                case InputActionCondition.Up:
                    return true;

                case InputActionCondition.OnChanged:
                    return false;   //The Action wont work on change, but via "assign element"
            }
            return false;
        }
        #endregion IInputActionFactory2 Members

        #region IInputActionObjectTypeCreator Members

        /// <summary>
        /// Returns the <see cref="System.Type"/> of the created visu <see cref="IInputAction"/> objects.
        /// </summary>
        /// <returns>the <see cref="System.Type"/> of the created visu object</returns>
        public Type GetActionType()
        {
            // Reports the concrete class that CreateInputAction instantiates in both of its
            // branches.
            return typeof(FrameSelectionChangeInputAction);
        }

        #endregion IInputActionObjectTypeCreator Members

        #region IFrameSelectionChangeInputActionCreator Members

        /// <summary>
        /// Stored only; it has no effect on CreateInputAction unless a configuration is also set.
        /// </summary>
        public FrameSelectionType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public ILocalFrameSelectionChange LocalConfiguration
        {
            get { return _localConfiguration; }
            set { _localConfiguration = value; }
        }

        public IGlobalFrameSelectionChange GlobalConfiguration
        {
            get { return _globalConfiguration; }
            set { _globalConfiguration = value; }
        }

        #endregion

        #region IInputActionFactoryProvidingDiffGeneric Members

        /// <summary>
        /// Because this method is an iterator, none of the argument checks below run at the call
        /// itself; they run when the caller starts enumerating, and the exceptions surface then.
        /// </summary>
        public IEnumerable<IDiffGenericNode> ProvideDiffNodes(IDiffGenericContentProviderBase provider, IDiffGenericSnippetContext ctx, IInputAction action)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");

            // The node constructors need the concrete provider type, so any other provider is
            // rejected rather than passed on as null.
            var concreteProvider = provider as InputActionsDiffSnippetProviderBase;
            if (concreteProvider == null)
                throw new InvalidOperationException("Instance of InputActionsDiffSnippetProviderBase necessary");

            if (action == null)
                throw new ArgumentNullException("action");

            // The setter lambdas below cast the target action to this same class, so only this
            // action type can be described.
            var concreteAction = action as FrameSelectionChangeInputAction;
            if (concreteAction == null)
                throw new InvalidOperationException("Instance of FrameSelectionChangeInputAction expected");

            // Each value node gets the current value plus a setter. For Type, the shown value is
            // localized text, and the setter maps incoming text back with LocalizedText2FSType, so
            // an unrecognized string throws when the setter runs.
            var category = new InputActionCategoryNode(concreteProvider, Strings.Type);

            //----------- Type
            category.AddChild(
                new InputActionSimpleValueAssignmentNode(concreteProvider, ctx, FSType2LocalizedText(concreteAction.Type),
                                                           (IInputAction actToModify, object value) =>
                                                           {
                                                               ((FrameSelectionChangeInputAction)actToModify).Type = 
                                                                   LocalizedText2FSType((string)value);
                                                           }));
            // The first category is complete when handed out; the next is built only if
            // enumeration continues.
            yield return category;

            //----------- SelectedFrameInfo
            FrameSelectionChangeInputAction fsAction = concreteAction as FrameSelectionChangeInputAction;
            // Values are read once when this category is built. FrameElement is a Guid and
            // SelectedIndex an int, and the setters cast the incoming object back to those types,
            // so a boxed value of another type throws InvalidCastException.
            SelectedFrameInfo selectedFrameInfo = fsAction.SelectedFrameInfo;
            category = new InputActionCategoryNode(concreteProvider, Strings.ChangeFrameVisuSelectionLocally);
            category.AddChild(
                new InputActionSimpleValueAssignmentNode(concreteProvider, ctx, selectedFrameInfo.FrameElement,
                                                           (IInputAction actToModify, object value) =>
                                                           {
                    ((FrameSelectionChangeInputAction)actToModify).SelectedFrameInfo.FrameElement = (Guid)value;
                }));
            category.AddChild(
                new InputActionSimpleValueAssignmentNode(concreteProvider, ctx, selectedFrameInfo.SelectedIndex,
                                                           (IInputAction actToModify, object value) =>
                                                           {
                    ((FrameSelectionChangeInputAction)actToModify).SelectedFrameInfo.SelectedIndex = (int)value;
                }));
            yield return category;

            //----------- GlobalFrameSelection
            GlobalFrameSelection gfs = fsAction.GlobalFrameSelection;
            // Four nodes follow: the assign type as localized text, then AssignDirectly,
            // AssignExpression and IndexExpression, which are plain strings.
            category = new InputActionCategoryNode(concreteProvider, Strings.ChangeFrameVisuSelectionGlobally);
            category.AddChild(
                new InputActionSimpleValueAssignmentNode(concreteProvider, ctx, GAType2LocalizedText(gfs.Type),
                                                           (IInputAction actToModify, object value) =>
                                                           {
                    ((FrameSelectionChangeInputAction)actToModify).GlobalFrameSelection.Type =
                        LocalizedText2GAType((string)value);
                }));
            category.AddChild(
                new InputActionSimpleValueAssignmentNode(concreteProvider, ctx, gfs.AssignDirectly,
                                                           (IInputAction actToModify, object value) =>
                                                           {
                    ((FrameSelectionChangeInputAction)actToModify).GlobalFrameSelection.AssignDirectly = (string)value;
                }));
            category.AddChild(
                new InputActionSimpleValueAssignmentNode(concreteProvider, ctx, gfs.AssignExpression,
                                                           (IInputAction actToModify, object value) =>
                                                           {
                    ((FrameSelectionChangeInputAction)actToModify).GlobalFrameSelection.AssignExpression = (string)value;
                }));
            category.AddChild(
                new InputActionSimpleValueAssignmentNode(concreteProvider, ctx, gfs.IndexExpression,
                                                           (IInputAction actToModify, object value) =>
                                                           {
                    ((FrameSelectionChangeInputAction)actToModify).GlobalFrameSelection.IndexExpression = (string)value;
                }));
            // Third and last category; enumeration ends after it, giving exactly three categories
            // in the order Type, local selection, global selection.
            yield return category;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps the two named values to localized captions; any other value falls back to its enum
        /// name, which LocalizedText2FSType can parse back. For example, Globally shows
        /// Strings.ChangeFrameGlobally, while an unlisted value shows its ToString() text.
        /// </summary>
        private static String FSType2LocalizedText(FrameSelectionConfigurationType type)
        {
            switch (type)
            {
                case FrameSelectionConfigurationType.Globally:
                    return Strings.ChangeFrameGlobally;
                case FrameSelectionConfigurationType.Locally:
                    return Strings.ChangeFrameLocally;
            }
            return type.ToString();
        }

        /// <summary>
        /// The inverse of FSType2LocalizedText. The text is compared exactly with the current
        /// localized captions first, then passed to Enum.Parse, which throws ArgumentException for
        /// text that is neither a caption nor an enum name, and ArgumentNullException for null.
        /// </summary>
        private static FrameSelectionConfigurationType LocalizedText2FSType(String localizedText)
        {
            if (localizedText == Strings.ChangeFrameGlobally)
                return FrameSelectionConfigurationType.Globally;
            else if (localizedText == Strings.ChangeFrameLocally)
                return FrameSelectionConfigurationType.Locally;

            return (FrameSelectionConfigurationType)Enum.Parse(typeof(FrameSelectionConfigurationType), localizedText);
        }

        /// <summary>
        /// Works the same way as FSType2LocalizedText for the global assign mode: AssignDirect and
        /// AssignViaExpression get captions, and other values show their enum name.
        /// </summary>
        private static String GAType2LocalizedText(GlobalAssignType type)
        {
            switch (type)
            {
                case GlobalAssignType.AssignDirect:
                    return Strings.ChangeFrameGloballyDirectly;
                case GlobalAssignType.AssignViaExpression:
                    return Strings.ChangeFrameGloballyExpression;
            }
            return type.ToString();
        }

        /// <summary>
        /// The inverse of GAType2LocalizedText, with the same order: exact caption comparison
        /// first, then Enum.Parse, which throws on text it cannot match.
        /// </summary>
        private static GlobalAssignType LocalizedText2GAType(String localizedText)
        {
            if (localizedText == Strings.ChangeFrameGloballyDirectly)
                return GlobalAssignType.AssignDirect;
            else if (localizedText == Strings.ChangeFrameGloballyExpression)
                return GlobalAssignType.AssignViaExpression;

            return (GlobalAssignType)Enum.Parse(typeof(GlobalAssignType), localizedText);
        }

        #endregion
    }
}
