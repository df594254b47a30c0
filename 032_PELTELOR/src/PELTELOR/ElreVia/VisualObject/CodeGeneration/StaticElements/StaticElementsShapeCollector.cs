using System.Collections.Generic;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.VisualPaintCommands.Shapes;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.StaticElements
{
	/// <summary>
	/// The shapes of the areas the static elements paint: one rectangle shape per paint command that
	/// paints an area, numbered from 1 on (0 is the background's). Written from its caller (the static
	/// shapes of the visualisation's code generation, which declares each shape's variables).
	/// </summary>
	internal class StaticElementsShapeCollector
	{
		private readonly IEnumerable<IOnlinePaintCommand> _commands;

		internal StaticElementsShapeCollector(IEnumerable<IOnlinePaintCommand> commands)
		{
			_commands = commands ?? new IOnlinePaintCommand[0];
		}

		/// <summary>The shapes, in the order of their commands.</summary>
		internal IEnumerable<IShape> GetVariableDeclarations()
		{
			List<IShape> shapes = new List<IShape>();
			foreach (IOnlinePaintCommand command in _commands)
			{
				if (command == null || command.BoundingRectangle.IsEmpty)
					continue;
				IRectangularShape rect = APEnvironment.CreateRectangularShape();
				rect.Rectangle = command.BoundingRectangle;
				IShape shape = rect as IShape;
				if (shape != null)
				{
					shape.Initialize(shapes.Count + 1);
					shapes.Add(shape);
				}
			}
			return shapes;
		}
	}
}
