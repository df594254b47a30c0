using System;
using System.Collections;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The identity of a generated function block in the language model: its id, its name and the
	/// ids of its methods by name (names compared regardless of case, as IEC names are).
	/// </summary>
	public class GenericFbDescription : ICloneable
	{
		public Guid FbGuid { get; set; }

		public string FbName { get; set; }

		/// <summary>The method ids by method name; null for a method not described.</summary>
		public Hashtable Methods { get; } = new Hashtable(StringComparer.OrdinalIgnoreCase);

		public void AddMethod(string stName, Guid guid)
		{
			Methods[stName] = guid;
		}

		/// <summary>A copy with the same ids.</summary>
		public object Clone()
		{
			GenericFbDescription copy = new GenericFbDescription { FbGuid = FbGuid, FbName = FbName };
			foreach (DictionaryEntry entry in Methods)
				copy.Methods[entry.Key] = entry.Value;
			return copy;
		}

		/// <summary>The description of the registration block: its id and the ids of its FB_Init and FB_Exit.</summary>
		public static GenericFbDescription CreateVisuRegisterDescription()
		{
			GenericFbDescription desc = new GenericFbDescription { FbGuid = Guid.NewGuid() };
			desc.AddMethod("FB_Init", Guid.NewGuid());
			desc.AddMethod("FB_Exit", Guid.NewGuid());
			return desc;
		}

		/// <summary>
		/// The description of an inputs block: with bCreateGuids, new ids for the block, for each of the inputs
		/// template's methods and for the further method named; without, an empty description.
		/// </summary>
		public static GenericFbDescription CreateVisuInputsDescription(bool bCreateGuids, string stAdditionalMethod)
		{
			GenericFbDescription desc = new GenericFbDescription();
			if (bCreateGuids)
			{
				desc.FbGuid = Guid.NewGuid();
				foreach (string stMethod in FunctionBlockTemplates.GetAllInputMethodNames())
					desc.AddMethod(stMethod, Guid.NewGuid());
				if (!string.IsNullOrEmpty(stAdditionalMethod))
					desc.AddMethod(stAdditionalMethod, Guid.NewGuid());
			}
			return desc;
		}

		/// <summary>New ids for the block and each of its methods (a copy then no longer shares them).</summary>
		public void UpdateGuids()
		{
			FbGuid = Guid.NewGuid();
			foreach (object key in new ArrayList(Methods.Keys))
				Methods[key] = Guid.NewGuid();
		}
	}
}
