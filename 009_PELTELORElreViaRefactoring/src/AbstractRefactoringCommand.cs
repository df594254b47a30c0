/*
 * Groups refactoring commands under one command category and gives them shared enable and
 * visibility logic. The category supplies localized text and a Guid, and the abstract command
 * returns that Guid as its Category. Subclasses supply the name, icon, batch handling and a
 * context filter. The base class asks the focused UI element that implements
 * IRefactoringCommandContext for the current context, runs it through the subclass filter, and
 * derives Enabled and IsVisible from the result. The tooltip and large icon reuse Name and
 * SmallIcon.
 */
using System;
using System.Drawing;

using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Refactoring
{
	/// <summary>
	/// represents the category of all Refactoring commands
	/// </summary>
	[TypeGuid("{B0461969-9735-498F-B05D-4520385BEDE5}")]
	public class RefactoringCommandCategory : ICommandCategory
	{
		/// <summary>
		/// implements <see cref="ICommandCategory"/>
		/// </summary>
		public string Text
		{
			get {return Properties.Resources.CommandRefactoringCategoryName;}
		}

		/// <summary>
		/// implements <see cref="ICommandCategory"/>
		/// </summary>
		public string Description
		{
			get {return Properties.Resources.CommandRefactoringCategoryDescription;}
		}

		/// <summary>
		/// Kept identical to the TypeGuid attribute string on this class, and returned as Category
		/// by every AbstractRefactoringCommand.
		/// </summary>
		internal static readonly Guid TYPEGUID = new Guid("{B0461969-9735-498F-B05D-4520385BEDE5}");
	}

	/// <summary>
	/// basic implementation of refactoring commands; 
	/// subclasses need to define <see cref="IStandardCommand"/> and things above; and <see cref="ContextIsGoodForOperation"/>
	/// </summary>
	public abstract class AbstractRefactoringCommand : IStandardCommand
	{
		#region IStandardCommand
		public abstract string Name { get;}
		public abstract string Description { get;}
		public abstract string[] CreateBatchArguments();
		public abstract Icon SmallIcon { get;}
		#endregion

		/// <summary>
		/// Subclass filter applied to the context reported by the focused control. Returning false
		/// makes GetRefactoringContext report None, which disables the command and hides it in
		/// context menus.
		/// </summary>
		protected abstract bool ContextIsGoodForOperation(RefactoringContextType contextType, Guid objectGuid, string stName);
		public abstract string[] BatchCommand { get;}
		public abstract void ExecuteBatch(string[] arguments);

		#region ICommand
		public void AddedToUI()
		{}
		public void RemovedFromUI()
		{}
		#endregion

		#region ICommand2
		public Guid Category
		{
			get
			{
				return RefactoringCommandCategory.TYPEGUID;
			}
		}
		public string ToolTipText
		{
			get
			{
				return Name;
			}
		}
		public Icon LargeIcon
		{
			get
			{
				return SmallIcon;
			}
		}
		#endregion

		/// <summary>
		/// Returns the focused control's context only if the subclass accepts it. If no context
		/// control is found or the filter rejects its context, both out values are reset to null
		/// and Guid.Empty, so callers never see the data of a rejected object.
		/// </summary>
		protected RefactoringContextType GetRefactoringContext(out Guid objGuid, out string stName)
		{
			IRefactoringCommandContext context = GetRefactoringContextControl();
			if (context != null)
			{
				RefactoringContextType contextType = context.GetRefactoringContext(out objGuid, out stName);

				if (ContextIsGoodForOperation(contextType, objGuid, stName))
				{
					return contextType;
				}
			}

			stName = null;
			objGuid = Guid.Empty;
			return RefactoringContextType.None;
		}

        #region IStandardCommand
        public bool Enabled
        {
            get
            {
                Guid objGuid;
                string stName;
                // Enabled needs an accepted context and no application of the primary project
                // online. The context lookup runs again on every query.
                return GetRefactoringContext(out objGuid, out stName) != RefactoringContextType.None && !Common.IsAnyApplicationInPrimaryProjectOnline();
            }
        }
        #endregion

        #region IStandardCommand
        public bool IsVisible(bool bContextMenu)
		{
			Guid objGuid;
			string stName;
			// Outside context menus the command is always visible. In a context menu it shows only
			// when the current context is accepted; the online check used by Enabled plays no part
			// here.
			return !bContextMenu || GetRefactoringContext(out objGuid, out stName) != RefactoringContextType.None;
		}
		#endregion

		#region refactoring context control stuff
		/// <summary>
		/// Callers treat a null result as no context.
		/// </summary>
		private static IRefactoringCommandContext GetRefactoringContextControl()
		{
			return PELTELOR.ElreVia.Utilities.UIHelper.GetFirstFocusedUiElement<IRefactoringCommandContext>();
		}
		#endregion
	}
}
