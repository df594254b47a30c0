namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>A method of a generated function block.</summary>
	internal class Method : GeneralPOU
	{
		internal Method(string stName, string stReturnType)
			: base(stName)
		{
			ReturnType = stReturnType;
		}

		public string ReturnType { get; }

		protected override string Header
		{
			get { return string.IsNullOrEmpty(ReturnType) ? "METHOD " + Name : "METHOD " + Name + " : " + ReturnType; }
		}
	}
}
