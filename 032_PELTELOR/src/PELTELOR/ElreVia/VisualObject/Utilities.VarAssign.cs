using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// What the variable assignments of the code generation (VarAssignGeneratorVisitor, TypeNodeValueAssignmentHelper)
	/// and the reduced-target settings (TargetVisuLight) ask of the type nodes and the project. Written from those
	/// callers.
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>
		/// Whether the type node carries the attribute. In the language model versions the elements are described in
		/// here, a node carries its attributes by name, as NodeHasOldAttribute reads them.
		/// </summary>
		public static bool NodeHasAttribute(ITypeNode node, long lAttribute, MajorLanguageModelVersion version, string stAttributeName)
		{
			return NodeHasOldAttribute(node, lAttribute, stAttributeName);
		}

		/// <summary>Whether the node is a switch frame's variable (the index of the visualisation the frame shows).</summary>
		public static bool NodeIsSwitchFrameVariable(ITypeNode node)
		{
			return node != null && node.Attributes.HasAttribute("SwitchFrameVariable");
		}

		/// <summary>Whether the node is a constant that may also be given by an expression (ConstantWithOptionalExpression).</summary>
		public static bool NodeIsConstantWithOptionalExpression(ITypeNode node)
		{
			return node != null && node.Attributes.HasAttribute(CodeGeneration.Attributes.ConstantWithOptionalExpression);
		}

		/// <summary>Whether a string node takes a value of any type, converted to a string (StringAllowAnyType).</summary>
		public static bool UseAnyStringCast(ITypeNode node)
		{
			return node != null && node.Attributes.HasAttribute(CodeGeneration.Attributes.StringAllowAnyType);
		}

		/// <summary>Whether the node is a bit offset node; the name is that of the bit index variable its attribute gives.</summary>
		public static bool NodeGetBitOffset(ITypeNode node, MajorLanguageModelVersion version, out string stBitIndexName)
		{
			stBitIndexName = null;
			if (node == null || !node.Attributes.HasAttribute(CodeGeneration.Attributes.BitOffsetNode))
				return false;
			stBitIndexName = node.Attributes.GetAttributeValue(CodeGeneration.Attributes.BitOffsetNode);
			return true;
		}

		/// <summary>The visualisation managers of the project.</summary>
		public static ICollection<IMetaObjectStub> FindAllVisualizationManagers(int nProjectHandle)
		{
			var managers = new List<IMetaObjectStub>();
			foreach (IObject obj in APEnvironment.ObjectManagerUtilities.GetAllObjects(nProjectHandle, typeof(IVisualManagerObject)))
				managers.Add(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, obj.MetaObject.ObjectGuid));
			return managers;
		}

		/// <summary>The device above the object in the project tree; null where none is above it.</summary>
		public static IDeviceObject GetParentDeviceObject(int nProjectHandle, System.Guid objectGuid)
		{
			IMetaObjectStub mosDevice = APEnvironment.ObjectManagerUtilities.FindOwningObject(nProjectHandle, objectGuid, typeof(IDeviceObject));
			if (mosDevice == null)
				return null;
			IMetaObject moDevice = APEnvironment.ObjectMgr.GetObjectToRead(mosDevice.ProjectHandle, mosDevice.ObjectGuid);
			return moDevice != null ? moDevice.Object as IDeviceObject : null;
		}

		/// <summary>Finds the variable a complex input of the element holds for a node.</summary>
		internal static class ComplexInputsVariableSearcher
		{
			/// <summary>
			/// The variable a complex input assigned for the node gives as the node's member (by its CRC id); null where
			/// no complex input holds one.
			/// </summary>
			internal static string DetermineReferencedVariable(IBasicTypeNode node, IComplexInputsProvider provider, MajorLanguageModelVersion version)
			{
				IComplexInput[] inputs = provider != null ? provider.DetermineComplexInputs(node) : null;
				if (inputs == null)
					return null;
				foreach (IComplexInput input in inputs)
				{
					IComplexInput2 input2 = input as IComplexInput2;
					IVisualElemMember member = input2 != null ? input2.GetVisualElemMember(node.CRCIdNumber) : null;
					if (member != null && member.Value != null && member.Value.ToString().Length > 0)
						return member.Value.ToString();
				}
				return null;
			}
		}
	}
}
