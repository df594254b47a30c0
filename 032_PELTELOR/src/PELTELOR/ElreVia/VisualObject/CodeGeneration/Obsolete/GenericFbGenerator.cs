using System;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	/// <summary>Gives a generated function block the identity a description holds for it.</summary>
	public static class GenericFbGenerator
	{
		/// <summary>
		/// The block takes the description's id, and each method the id the description gives its
		/// name; a method the description does not name keeps its own.
		/// </summary>
		public static void AdaptFbToDescription(FbHelper fb, GenericFbDescription desc)
		{
			if (fb == null)
				throw new ArgumentNullException("fb");
			if (desc == null)
				throw new ArgumentNullException("desc");
			fb.Guid = desc.FbGuid;
			foreach (MethodHelper method in fb.Methods)
			{
				object guid = desc.Methods[method.Name];
				if (guid != null)
					method.Guid = (Guid)guid;
			}
		}
	}
}
