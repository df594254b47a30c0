using System;
using System.Collections.Generic;
using System.Diagnostics;

using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject
{
	/// <summary>
	/// This class is able to flatten a nested VisualElemList into an array of VisualElem objects.
	/// </summary>
	internal sealed class FlatVisualElementList : List< FlatVisualElementEntry >
	{
		#region public initialization

		/// <summary>
		/// Built on first use by FlatElements and kept afterwards; the list is not expected to
		/// change after construction.
		/// </summary>
		private List< IVisualElem > _elementsOnly;

		/// <summary>
		/// Create a new FlatVisualElementList
		/// </summary>
		/// <param name="elements">The elements to flatten</param>
		public FlatVisualElementList( IVisualElemList elements )
		{
			if (null == elements)
			{
				throw new ArgumentNullException( "elements" );
			}

			// Each entry keeps the index of its top-level ancestor, so nested elements share their
			// root's index.
			for (int iIndex = 0; iIndex < elements.Count; iIndex++)
			{
				IVisualElem baseElem = elements[ iIndex ];
				AddElementRecursively( baseElem, iIndex );
			}
		}

		#endregion

		#region public properties

		/// <summary>
		/// Retrieves a FlatVisualElementEntry object depending of the IVisualElem.
		/// </summary>
		/// <param name="elem">The IVisualElem for which a FlatVisualElementEntry should be searched</param>
		/// <returns>Returns the desired entry if given element was contained in the list, otherwhise null is retured</returns>
		public FlatVisualElementEntry FindElementEntry( IVisualElem elem )
		{
			// Matches by reference, not by Equals.
			foreach (FlatVisualElementEntry entry in this)
			{
				if (entry.Element == elem)
				{
					return entry;
				}
			}
			return null;
		}

		/// <summary>
		/// This read only property returns an enumerable of the contained IVisualElem instances. It may be used when
		/// the meta informations about an entry in the list are not required.
		/// </summary>
		public IEnumerable< IVisualElem > FlatElements
		{
			get
			{
				if (null == _elementsOnly)
				{
					_elementsOnly = new List< IVisualElem >();
					foreach (FlatVisualElementEntry entry in this)
					{
						_elementsOnly.Add( entry.Element );
					}
				}
				return _elementsOnly;
			}
		}

		#endregion

		#region private internal helper methodss

		/// <summary>
		/// Adds recursively all elements into the array
		/// </summary>
		/// <param name="elems">The nested list of elements from the list</param>
		/// <param name="iIndex">The original index of elements in the top level element list</param>
		private void AddElementsRecursively( IVisualElem[] elems, int iIndex )
		{
			Debug.Assert( null != elems );
			foreach (IVisualElem elem in elems)
			{
				AddElementRecursively( elem, iIndex );
			}
		}

		/// <summary>
		/// Adds recursively all elements which are children of this element
		/// before the element itself.
		/// </summary>
		/// <param name="baseElem">The element which should be added.</param>
		/// <param name="iIndex">The original index of the element in the top level element list</param>
		private void AddElementRecursively( IVisualElem baseElem, int iIndex )
		{
			// Children are added before their parent, so for a container A with children B and C
			// the order is B, C, A.
			IVisualElem5 v5 = baseElem as IVisualElem5;
			IVisualElem[ ] nestedElems = (null != v5) ? v5.NestedElements : null;
			if (null != nestedElems)
			{
				AddElementsRecursively( nestedElems, iIndex );
			}

			Add( new FlatVisualElementEntry( baseElem, iIndex ) );
		}

		internal FlatVisualElementEntry GetEntry( int iIndex )
		{
			return this[ iIndex ];
		}

		#endregion
	}

	/// <summary>
	/// An entry of the FlatVisualElementList consisting of an IVisulaElem object and meta informations
	/// about the postion of the element in the tree.
	/// </summary>
	internal sealed class FlatVisualElementEntry
	{
		#region public initialization
		
		/// <summary>
		/// Create a FlatVisualElementEntry with the specified argument
		/// </summary>
		/// <param name="elem">The IVisualElem which shall be contained in the entry</param>
		/// <param name="iElemListIndex">The original index of the element in the top level element list</param>
		public FlatVisualElementEntry( IVisualElem elem, int iElemListIndex )
		{
			// Null elements are rejected here, so a null in a nested list stops the whole
			// flattening.
			if (null == elem)
			{
				throw new ArgumentNullException( "elem" );
			}

			_element = elem;
			_iElemListIndex = iElemListIndex;
		}

		#endregion

		#region public properties
		
		/// <summary>
		/// Gets the IVisualElem contained in this entry.
		/// </summary>
		public IVisualElem Element
		{
			get
			{
				return _element;
			}
		}
		
		/// <summary>
		/// Gets the original index of the element in the top level element list
		/// </summary>
		public int RootElementListIndex
		{
			get
			{ 
				return _iElemListIndex;
			}
		}

		#endregion

		#region private data

		/// <summary>
		/// The IVisualElem of this entry.
		/// </summary>
		private IVisualElem _element;

		/// <summary>
		/// The original index of the element in the top level element list
		/// </summary>
		private int _iElemListIndex;

		#endregion

		/// <summary>The entry's position in the whole flat list, as the code generation that walks it sets it.</summary>
		public int ElementIndexAll { get; set; }

		/// <summary>The element's number: its id where the element has one, else its position in the flat list.</summary>
		public PELTELOR.ElreVia.VisualElement.VisualElemIndexOrID ElementIndexOrID
		{
			get
			{
				IVisualElem6 elem6 = _element as IVisualElem6;
				return new PELTELOR.ElreVia.VisualElement.VisualElemIndexOrID
				{
					_iElemIndex = ElementIndexAll,
					_iElemIndexOrID = elem6 != null ? elem6.Id : ElementIndexAll
				};
			}
		}
	}
}
