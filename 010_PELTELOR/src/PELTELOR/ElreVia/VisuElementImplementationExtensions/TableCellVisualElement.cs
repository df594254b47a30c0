using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions
{
	// <summary>
	// Represents a cell of a table.
	// </summary>
	internal sealed class TableCellVisualElement : IVisualisationElement
	{
		private IVisualElementIEC _visualElementIEC;
		private IVisualElem _visualElem;
		/// <summary>
		/// RowIndex is not set by the constructor and stays 0 until assigned.
		/// </summary>
		private int _iRowIndex;
		private int _iTopLevelPosition;

		private IInputConfiguration _inputConfiguration;
        private ITypeNodeTree _descriptionTree;
        
        internal TableCellVisualElement(
			IVisualElem visualElem,
			IVisualElementIEC visualElementIEC,
			int iTopLevelPosition)
		{
			_visualElem = visualElem;
			_visualElementIEC = visualElementIEC;
			_iTopLevelPosition = iTopLevelPosition;
		}

		// <summary>
		// Row index in the table..
		// </summary>
		internal int RowIndex
		{
			get { return _iRowIndex; }
			set { _iRowIndex = value; }
		}

		// <summary>
		// See <see cref="IVisualisationElement">IVisualisationElement</see>.
		// </summary>
		public IVisualElementIEC VisualElementIEC
		{
			get { return  _visualElementIEC; }
		}

		// <summary>
		// See <see cref="IVisualisationElement">IVisualisationElement</see>.
		// </summary>
		public IVisualElem VisualElem
		{
			get { return _visualElem; }
		}

		// <summary>
		// See <see cref="IVisualisationElement">IVisualisationElement</see>.
		// </summary>
		public int TopLevelPosition
		{
			get { return _iTopLevelPosition; }
		}

		// <summary>
		// See <see cref="IVisualisationElement">IVisualisationElement</see>.
		// </summary>
		public IInputConfiguration InputConfiguration
		{
			get {
				// The input configuration is resolved once and cached; a null result is requested
				// again on the next access.
				if (_inputConfiguration == null)
				{
					IVisualElem4 visualElem4 = _visualElem as IVisualElem4;
					if (visualElem4 == null)
					{
						// Fallback if the IVisualElem does not implement IVisualElem4.
						_inputConfiguration = _visualElem.InputConfiguration;
					}
					else
					{
						// DescriptionTree is loaded here first when needed, so the input
						// configuration is built for this cell's own description.
						_inputConfiguration = visualElem4.GetInputConfiguration(DescriptionTree);
					}
				}
				return _inputConfiguration; 
			}
		}

        internal ITypeNodeTree DescriptionTree
		{
			get { 
				if (_descriptionTree == null)
				{
					// The description tree is read lazily from the element and cached; a null
					// result is fetched again next time.
					_descriptionTree = _visualElem.DescriptionTree;
				}
				return _descriptionTree; }
		}
	}
}
