/*
 * Gives a property-view cell a "Configure" button. Pressing it runs one fixed standard command
 * through the engine's command manager and shows a wait cursor while it runs. The paired factory
 * builds a fresh editor for each editor or renderer request.
 */
namespace PELTELOR.ElreVia.VisualElem.RendererEditor
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;

	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Objects;

	using PELTELOR.ElreVia.PropertyView;

	internal class FrameReferenceRendererEditor : ButtonRendererEditorBase
	{
		internal FrameReferenceRendererEditor()
			: base("Configure", new FrameReferenceRendererEditor.Executor())
		{
		}

		/// <summary>
		/// The base class passes back the executor given in the constructor, so the cast to
		/// Executor is expected to succeed.
		/// </summary>
		protected override void Execute(IButtonActionExecuterBase executer)
		{
			FrameReferenceRendererEditor.Executor theExecuter = executer as FrameReferenceRendererEditor.Executor;
			Debug.Assert(theExecuter != null, "myExec != null");

			theExecuter.Execute();
		}

		/// <summary>
		/// Ignores the control and always returns the same fixed marker string instead of a value
		/// read from the edit.
		/// </summary>
		public override object AcceptEdit(IPropertyViewNodeDescription nodeDescription, Control control)
		{
			return "UGLYHACK_RaisePropertiesChanged_{6490893A-F058-4F9C-93A6-179A743A27E5}";
		}

		#region Executer Class
		private class Executor : IButtonActionExecuterSimple
		{
			#region IButtonActionExecuterSimple Members

			/// <summary>
			/// The cursor is reset in the finally block, so the default cursor comes back even if
			/// the command throws.
			/// </summary>
			public void Execute()
			{
				try
				{
					APEnvironment.FrameForm.Cursor = Cursors.WaitCursor;

					ICommandManager2 commandManager2 = APEnvironment.Engine.CommandManager as ICommandManager2;
					// If the command manager does not implement ICommandManager2, nothing runs and
					// only the cursor flickers.
					if (commandManager2 != null)
					{
						commandManager2.ExecuteStandardCommand(new Guid("{0042D1D1-EF6F-42F2-840D-BAF6BD55545F}"), false);
					}
				}
				finally
				{
					APEnvironment.FrameForm.Cursor = Cursors.Default;
				}
			}

			#endregion
		}
		#endregion
	}

	internal class FrameReferenceRendererEditorFactory : IPropertyViewRendererFactory, IPropertyViewEditorFactory
	{
		#region IPropertyViewEditorFactory Members

		/// <summary>
		/// Each call returns a new instance, and CreatePropertyViewRenderer does the same, so a
		/// cell's renderer and editor are separate objects.
		/// </summary>
		public IPropertyViewEditor CreatePropertyViewEditor(Guid guid)
		{
			return new FrameReferenceRendererEditor();
		}

		#endregion

		#region IPropertyViewRendererFactory Members

		public IPropertyViewRenderer CreatePropertyViewRenderer(Guid guid)
		{
			return new FrameReferenceRendererEditor();
		}

		#endregion
	}

}
