using System;
using System.Collections;
using System.Diagnostics;

using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Project;

using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisuGenerated.PluginAccess;

namespace PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject
{
	[TypeGuid( "{E4CFE700-B8C8-4436-8E84-4B2681441747}" )]
	internal sealed class ElementCountUtilities: IElementCounter
	{
		#region IElementCounter Members

		IVisualObjectSearchAlgorithms2 _visualObjectSearchAlgorithms2;

		public void Initialize( IVisualObjectSearchAlgorithms2 visualObjectSearchAlgorithms2 )
		{
			if (visualObjectSearchAlgorithms2 == null)
			{
				throw new ArgumentNullException( "visualObjectSearchAlgorithms2: instance of IVisualObjectSearchAlgorithms2 required for building an instance of " + GetType().Name );
			}

			_visualObjectSearchAlgorithms2 = visualObjectSearchAlgorithms2;
		}

		/// <summary>
		/// Counts one element plus, for a frame, the largest count among its contained screens, or,
		/// for a container, the sum over its nested elements.
		/// </summary>
		private int CalculateMaximalElementCountInElement( IVisualElem elem, int nSearchingProjectHandle, Guid gdVisuSearchApplication, Stack objStack )
		{
			if (elem == null)
			{
				throw new ArgumentNullException( "elem" );
			}
			
			// Elements that do not implement IVisualElem5 yield null and count as plain elements.
			IVisualElem5 v5 = elem as IVisualElem5;
			if (elem.IsFrame)
			{
                #region For frames we have to count the contained visualizations

				int iMaximalCountOfContainedVisualizations = 0;
				Debug.Assert(null != elem.FrameInformation || null != elem.FrameInformation.ContainedVisualizations);
				// A frame shows one contained screen at a time, so the maximum rather than the sum
				// is taken; names that cannot be found add nothing.
				foreach( string stVisu in elem.FrameInformation.ContainedVisualizations )
				{
					IMetaObjectStub metaObjectStub = FindMetaObjectStubInAllProjectsByFullname(stVisu, nSearchingProjectHandle, gdVisuSearchApplication);
					if (null != metaObjectStub)
					{
						IMetaObject metaObject = ObjectManagerAccess.GetObjectToRead(metaObjectStub.ProjectHandle, metaObjectStub.ObjectGuid);
						IVisualObject visuFromCurrentNamespace = (IVisualObject)metaObject.Object;
						// A negative search handle stays negative for nested screens, so their
						// frames find nothing and count as single elements.
						int nNamespaceProjectHandleForSearch = nSearchingProjectHandle>=0 ? metaObject.ProjectHandle : -1;

						// The stack is passed on so a screen that contains itself through frames
						// is detected.
						iMaximalCountOfContainedVisualizations = Math.Max( CalculateMaximalElementCountInObject( visuFromCurrentNamespace, nNamespaceProjectHandleForSearch, gdVisuSearchApplication, objStack ), iMaximalCountOfContainedVisualizations );
					}
				}
                //We count one for the frame and one for each contained visu.
				return iMaximalCountOfContainedVisualizations + 1;
                
                #endregion
			}
			else if (null != v5 && null != v5.NestedElements && v5.NestedElements.Length > 0)
			{
                #region For embedded elements of a container element
                
                int iSum = 1;	// count current elem also
				for (int iNested = 0; iNested < v5.NestedElements.Length; iNested++)
				{
				    // This overload starts a new stack, so a cycle reached through a frame nested
				    // in a container is not detected against the outer screens.
				    iSum += CalculateMaximalElementCountInElement( v5.NestedElements[iNested] , nSearchingProjectHandle , gdVisuSearchApplication );
				}
				return iSum;
                
                #endregion
			}
			else
			{
                // elements other than containers or frames
				return 1;
			}
		}

		/// <summary>
		/// Calculates the maximal count of elements in a visualization, including the contained visualizations of frames
		/// and the nested elements of container elements.
		/// </summary>
		/// <param name="visualObject">The visualization object for which the elements should be counted</param>
		/// <param name="nSearchProjectHandle">The handle of the project containing visualObject</param>
		/// <param name="gdSearchApplication">A Guid identifying the application in visual object search algorithms</param>
		/// <param name="objStack">The stack of visualizations currently being counted; may be null</param>
		/// <returns>Returns the count of elements calculated by all contained visualizations and container elements in the visualization depth-first.</returns>
		/// <remarks>If a visualization contains itself again, an InvalidOperationException is thrown.</remarks>
		private int CalculateMaximalElementCountInObject( IVisualObject visualObject, int nSearchProjectHandle, Guid gdSearchApplication, Stack objStack )
		{
			if (visualObject == null)
			{
				throw new ArgumentNullException("obj");
			}
			if (objStack == null)
			{
				objStack = new Stack();
			}
			// A guid already on the stack means the screen contains itself through frames;
			// counting would never end.
			if (objStack.Contains(visualObject.MetaObject.ObjectGuid))
			{
				throw new InvalidOperationException("Recursion in embedded Visualizations");
			}

			objStack.Push(visualObject.MetaObject.ObjectGuid);

			int iMaximalElementCount = 0;
			// Only top-level elements are counted here, as a container counts its children itself.
			for (int nEntry = 0; nEntry < visualObject.VisualElemList.Count; nEntry++)
			{
				iMaximalElementCount += CalculateMaximalElementCountInElement(visualObject.VisualElemList[nEntry], nSearchProjectHandle, gdSearchApplication, objStack);
			}

			// The guid pushed above must be on top again, so the stack stays balanced for the
			// caller.
			Debug.Assert( ((Guid)objStack.Peek()) == visualObject.MetaObject.ObjectGuid );
			objStack.Pop();

			return iMaximalElementCount;
		}

		/// <summary>
		/// Searches the visualization with stObjectName and checks if this visualization exists in the project with which the visualization
		/// actually is currently in attachment.
		/// </summary>
		/// <param name="stObjectName">The name of the visualization</param>
		/// <param name="nSearchingProjectHandle">handle of the namespace/project to be searched</param>
		/// <param name="gdVisuSearchApplication">A Guid identifying the application in visual object search algorithms</param>
		/// <returns>The meta object stub of the found visualization, or null if none was found</returns>
		private IMetaObjectStub FindMetaObjectStubInAllProjectsByFullname(
			string stObjectName, 
			int nSearchingProjectHandle, 
			Guid gdVisuSearchApplication)
		{
			IMetaObjectStub metaObjSearchForUpdate = null;

			// A negative handle or missing search algorithms always give null, so nothing can be
			// found.
			if (nSearchingProjectHandle >= 0 && null != _visualObjectSearchAlgorithms2)
			{
				Guid visuGuid = Guid.Empty;
				int nProjectHandle = -1;

				if (_visualObjectSearchAlgorithms2.FindVisualization(
					stObjectName,
					nSearchingProjectHandle,
					gdVisuSearchApplication,
                    out nProjectHandle, 
                    out visuGuid))
                {
					metaObjSearchForUpdate = ObjectManagerAccess.GetMetaObjectStub( nProjectHandle, visuGuid );
				}
			}

			return metaObjSearchForUpdate;
		}

        public int CalculateMaximalElementCountInElement(IVisualElem elem, int nSearchingProjectHandle, Guid gdVisuSearchApplication)
        {
            // Public entry point; starts with no screens on the recursion stack.
            return CalculateMaximalElementCountInElement(elem, nSearchingProjectHandle, gdVisuSearchApplication, null);
        }

		#endregion
	}
}
