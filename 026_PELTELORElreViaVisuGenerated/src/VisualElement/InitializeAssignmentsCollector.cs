/*
 * Lazily gathers the initialize assignments of a type node tree. Initialize must be called first:
 * it rejects null arguments, builds an init-only collector from the create arguments and keeps the
 * tree. The first read of InitializeAssignments then runs the collector once and caches its array.
 */
using System;
using System.Diagnostics;

using PELTELOR.ElreVia.Core.Components;

using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Assignments;
using PELTELOR.ElreVia.VisuGenerated.VisualElement.TypeNode;

namespace PELTELOR.ElreVia.VisuGenerated.VisualElement
{
	/// <summary>
	/// Collects the initialize assignments in the current context.
	/// </summary>
	[TypeGuid( "{26E9EA20-C60C-48e2-911D-9D80F5490348}" )]
	public class InitializeAssignmentsCollector: IInitializeAssignmentsCollector
	{
		#region IInitializeAssignmentsCollector Members

		TypeNodeCollector _collector;
		ITypeNodeTree _treeToCheck;
		IAssignment[] _assignments;

		public void Initialize( IVisualisationFactoryCreateArguments createArguments, ITypeNodeTree typeNodes )
		{
			if (createArguments == null)
			{
				throw new ArgumentNullException( "createArguments" );
			}
			if (typeNodes == null)
			{
				throw new ArgumentNullException( "typeNodes" );
			}

			_collector = new TypeNodeCollectorInitOnly( createArguments );
			_treeToCheck = typeNodes;
		}

		public IAssignment[] InitializeAssignments
		{
			get
			{
				if (null == _assignments)
				{
					IUpdateAssignment[] updateAssignments;
					// The update assignments returned alongside are discarded, and later reads
					// reuse the cached array without collecting again.
					_collector.CollectAssignments( _treeToCheck , 0, out _assignments, out updateAssignments );
					Debug.Assert( null != _assignments );
				}
				return _assignments;
			}
		}

		#endregion
	}
}
