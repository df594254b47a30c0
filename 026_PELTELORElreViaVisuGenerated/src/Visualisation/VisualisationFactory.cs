using System;
using System.Collections.Generic;

using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Project;

using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisuGenerated.Assignments;
using PELTELOR.ElreVia.VisuGenerated.PluginAccess;

namespace PELTELOR.ElreVia.VisuGenerated.Visualisation
{
	/// <summary>
	/// Factory for an IVisualization object.
	/// </summary>
	[TypeGuid( "{2D9B075C-3559-46f3-A808-85B34D288459}" )]
	public sealed class VisualisationFactory : IVisualisationFactory
	{
		/// <summary>
		/// The variable type value of an in-out storage variable of a function block call.
		/// </summary>
		private const int VAR_IN_OUT_STORAGE = 186;

		#region IVisualisationFactory Members

		/// <summary>
		/// For internal use only. Create a VisualObjectWrapper object.
		/// </summary>
		/// <param name="arguments">The arguments necessary to create a VisualObjectWrapper object.</param>
		/// <returns>The created VisualObjectWrapper object.</returns>
		private IVisualObjectWrapper CreateVisualObjectWrapper( IVisualisationFactoryCreateArguments arguments )
		{
			// The wrapper is initialized with the containing project, the visual object and the
			// search application, so every screen or dialog created here resolves references in
			// that same context.
			IVisualObjectWrapper visualObjectWrapper = APEnvironment.CreateVisualObjectWrapper();
			visualObjectWrapper.Initialize( arguments.VisuContainingProjectHandle, arguments.VisualObject, arguments.VisuSearchApplication );

			return visualObjectWrapper;
		}

		/// <summary>
		/// Create an IVisualization object.
		/// </summary>
		/// <param name="arguments">The arguments necessary to create an IVisualization object.</param>
		/// <returns>The created IVisualization object.</returns>
		public IVisualisationIEC CreateVisualization( IVisualisationFactoryCreateArguments arguments )
		{
			// The same wrapper goes to the screen and to anything it creates through this factory,
			// which is passed along.
			IVisualObjectWrapper visualObjectWrapper = CreateVisualObjectWrapper( arguments );

			return new VisualisationIec( arguments, visualObjectWrapper, this );
		}

		/// <summary>
		/// Create an IVisualizationDialog object.
		/// </summary>
		/// <param name="arguments">The arguments necessary to create an IVisualizationDialog object.</param>
		/// <returns>The created IVisualizationDialog object.</returns>
		public IVisualisationDialogIEC CreateVisualizationDialog( IVisualisationFactoryCreateArguments arguments )
		{
			IVisualObjectWrapper visualObjectWrapper = CreateVisualObjectWrapper( arguments );

			VisualizationDialogIec visualDialog = new VisualizationDialogIec( arguments, visualObjectWrapper, this );

			// Without a visual object the dialog is returned with no frame parameters at all.
			IVisualObject visualObject = visualObjectWrapper.VisualObject;
			if (visualObject != null)
			{
				//determine the frameparameter list of the visualization which is implemented as a dialog.
				IVisualInterfaceService3 visuInterfaceService = APEnvironment.CreateVisualInterfaceService();
				// The interface service reads the object behind the meta object rather than the
				// wrapper's own object.
				visuInterfaceService.Initialize( (IVisualObject)visualObject.MetaObject.Object );

				IVisualInterfaceVariable[ ] variables = visuInterfaceService.GetVariables( GetVariablesRequest.ForDialog );
				if (variables != null && variables.Length > 0)
				{
					List< FrameParameterAssignment > listFpa = new List< FrameParameterAssignment >();
					for (int iVar = 0; iVar < variables.Length; iVar++)
					{
						// Only inputs, in-outs and in-out storage variables become dialog
						// parameters; outputs and locals are skipped.
						if (Operator.VAR_INPUT == variables[ iVar ].VariableType
							|| Operator.VAR_IN_OUT == variables[ iVar ].VariableType
							|| VAR_IN_OUT_STORAGE == (int)variables[ iVar ].VariableType
							)
						{
							// An in-out storage parameter is marked as a symbolic expression,
							// while inputs and plain in-outs are marked as templates.
							if (VAR_IN_OUT_STORAGE == (int)variables[ iVar ].VariableType)
							{
								listFpa.Add( new FrameParameterAssignment( variables[ iVar ].Name, null, BasicTypeNodeFlags.SymbolicExpression, variables[ iVar ].Type ) );
							}
							else
							{
								listFpa.Add( new FrameParameterAssignment( variables[ iVar ].Name, null, BasicTypeNodeFlags.Template, variables[ iVar ].Type ) );
							}
						}
					}
					// If no variable qualifies, FrameParameters is left unset rather than set to
					// an empty parameter object.
					if (0 < listFpa.Count)
					{
						//create the visualization parameter object which will be passed to the visualization dialog
						FrameParameterAssignment[] fpa = listFpa.ToArray();

						// The dialog parameters need the concrete VisualizationData type; another
						// implementation gives null here and fails the check below.
						VisualizationData visuData = arguments.VisualizationInstance.VisualizationData as VisualizationData;
						PrereleaseChecks.Assert( null != visuData, "VisualizationData is necessary for creation fo a dialog object" );

						IVisualisationParameters3 visuParameters = APEnvironment.CreateVisualisationParameters();
						visuParameters.Initialize( fpa, arguments.VisuMessageManager, visuData );

						visualDialog.FrameParameters = visuParameters;
					}
				}
			}

			return visualDialog;
		}

		#endregion
	}

	/// <summary>
	/// This class is used in multiuser scenarios to remember which visualizations have already been checked during the update.
	/// </summary>
	public class VisualizationErrorCheckManager
	{
		#region public methods

		/// <summary>
		/// Check if a visualization has been tested already.
		/// </summary>
		/// <param name="iProjectHandle">The project handle of the visualization.</param>
		/// <param name="gdObject">The Guid of the visualization.</param>
		/// <returns>Is the visualization already checked?</returns>
		public bool WasAlreadyChecked( int iProjectHandle , Guid gdObject )
		{
			// Entries compare by value, so a freshly built key finds one stored earlier with the
			// same handle and guid.
			ObjectEntry objEntry = new ObjectEntry( iProjectHandle , gdObject );
			return _dictCheckedObjects.ContainsKey( objEntry );
		}

		/// <summary>
		/// Save that the visualization with this arguments has been checked.
		/// </summary>
		/// <param name="iProjectHandle">The project handle of the visualization.</param>
		/// <param name="gdObject">The Guid of the visualization.</param>
		public void Add( int iProjectHandle, Guid gdObject )
		{
			ObjectEntry objEntry = new ObjectEntry( iProjectHandle , gdObject );
			// Only the key matters; adding the same visualization twice overwrites the entry and
			// never throws.
			_dictCheckedObjects[ objEntry ] = null;
		}

		#endregion

		#region private data stucture

		/// <summary>
		/// The dictionary remembering the checked visualizations
		/// </summary>
		private Dictionary< ObjectEntry , object > _dictCheckedObjects = new Dictionary< ObjectEntry , object >();

		/// <summary>
		/// A class uniquely identifying an visualization
		/// </summary>
		private class ObjectEntry
		{
			#region private data

			/// <summary>
			/// The project handle of the project containing the visualization.
			/// </summary>
			private int _iProjectHandle;

			/// <summary>
			/// The guid of the visualization
			/// </summary>
			private Guid _gdObject;

			#endregion

			public ObjectEntry( int iProjectHandle , Guid gdObject )
			{
				_iProjectHandle = iProjectHandle;
				_gdObject = gdObject;
			}

			#region public values

			public int ProjectHandle
			{
				get
				{
					return _iProjectHandle;
				}
			}

			public Guid ObjectGuid
			{
				get
				{
					return _gdObject;
				}
			}

			#endregion

			#region overwrite basic items

			/// <summary>
			/// Two entries are equal only if both the project handle and the guid match, so one
			/// guid in two projects counts twice.
			/// </summary>
			public override bool Equals( object obj )
			{
				ObjectEntry oe = obj as ObjectEntry;
				if (null == oe)
				{
					return false;
				}

				return (oe._gdObject == _gdObject && oe._iProjectHandle == _iProjectHandle);
			}

			public override int GetHashCode()
			{
				// The hash combines exactly the fields compared in Equals, as dictionary lookup
				// requires.
				return (_gdObject.GetHashCode() ^ _iProjectHandle.GetHashCode());
			}

			#endregion
		}

		#endregion
	}
}
