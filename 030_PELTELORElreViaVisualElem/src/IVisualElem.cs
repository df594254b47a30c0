namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>A visual element of a visualisation.</summary>
	public interface IVisualElem
	{
		/// <summary>The element's identity, kept over copies and saves.</summary>
		System.Guid Identification { get; }

		/// <summary>The name of the element's type.</summary>
		string TypeName { get; }

		/// <summary>The element's type description.</summary>
		ITypeNodeTree DescriptionTree { get; }

		/// <summary>Whether the element is a frame that shows other visualisations.</summary>
		bool IsFrame { get; }

		/// <summary>The name of the element's instance in the generated code.</summary>
		string InstanceName { get; }

		/// <summary>The element's input configuration.</summary>
		IInputConfiguration InputConfiguration { get; }

		/// <summary>The element's member at the path, with its value.</summary>
		IVisualElemMember GetVisualElemMember(string stMemberId);

		/// <summary>The object (visualisation) the element stands in.</summary>
		System.Guid OwningObjectGuid { get; }

		/// <summary>What a frame element shows; null for other elements.</summary>
		IVisualFrameInfo FrameInformation { get; }
	}

	/// <summary>A visual element whose members are found by their member id.</summary>
	public interface IVisualElem5 : IVisualElem
	{
		/// <summary>The elements nested in this one (a group's elements), or null.</summary>
		IVisualElem[] NestedElements { get; }
	}

	/// <summary>The elements of a visualisation, in their order.</summary>
	public interface IVisualElemList
	{
		int Count { get; }

		IVisualElem this[int iIndex] { get; }
	}

	/// <summary>One member of a visual element and its value.</summary>
	public interface IVisualElemMember
	{
		object Value { get; }
	}

	/// <summary>A visual element of the newer interface level, whose nested elements are counted as its own.</summary>
	public interface IVisualElem6 : IVisualElem5
	{
		/// <summary>The element's number in the visualisation, by which hotkeys name it.</summary>
		int Id { get; }
	}

	/// <summary>The visualisations a frame element shows, by their names.</summary>
	public interface IVisualFrameInfo
	{
		string[] ContainedVisualizations { get; }
	}
}
