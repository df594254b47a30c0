/*
 * Wraps an IVisualElem together with its generated IEC element and a top-level position or id. The
 * input configuration and description tree are fetched from the wrapped element on first read and
 * then cached. CreateCopy yields a new wrapper sharing the same element, IEC element and position
 * but with empty caches, so the copy fetches them again.
 */
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.VisualElement.TypeNode;

namespace PELTELOR.ElreVia.VisuGenerated.VisualElement
{
	internal class VisualElement : IVisualisationElement
	{
		private VisualElement()
		{
		}

		internal VisualElement( IVisualElem visualElem )
		{
			_visualElem = visualElem;
		}

		#region IVisualisationElement Members

		internal VisualElement CreateCopy()
		{
			VisualElement retVisualElement = new VisualElement();
			retVisualElement._visualElem = _visualElem;
			retVisualElement._visualElementIEC = _visualElementIEC;
			retVisualElement._iTopLevelPositionOrID = _iTopLevelPositionOrID;

			return retVisualElement;
		}

		public IVisualElementIEC VisualElementIEC
		{
			get
			{
				return _visualElementIEC;
			}
			set
			{
				_visualElementIEC = value;
			}
		}

		public IVisualElem VisualElem
		{
			get
			{
				return _visualElem;
			}
		}

		public int TopLevelPosition
		{
			get
			{
				return _iTopLevelPositionOrID;
			}
			set
			{
				_iTopLevelPositionOrID = value;
			}
		}

		public IInputConfiguration InputConfiguration
		{
			get
			{
				if (null == _inputConfiguration)
				{
					// Elements implementing IVisualElem4 derive the configuration from the
					// description tree, while others supply it directly. A null result is not
					// cached, so it is fetched again on the next read.
					IVisualElem4 v4 = _visualElem as IVisualElem4;
					if (null != v4)
					{
						_inputConfiguration = v4.GetInputConfiguration( DescriptionTree );
					}
					else
					{
						_inputConfiguration = _visualElem.InputConfiguration;
					}
				}
				return _inputConfiguration;
			}
		}

		#endregion
		
		internal ITypeNodeTree DescriptionTree
		{
			get
			{
				if ( null == _descriptionTree )
				{
					_descriptionTree = _visualElem.DescriptionTree;
				}
				return _descriptionTree;
			}
		}

		private IVisualElementIEC _visualElementIEC;
		private IVisualElem _visualElem;
		private IInputConfiguration _inputConfiguration;
		private ITypeNodeTree _descriptionTree;
		private int _iTopLevelPositionOrID;
	}
}
