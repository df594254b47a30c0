namespace PELTELOR.ElreVia.ScriptDriverSystem
{
    /// <summary>The texts of the `system` driver.</summary>
    internal class Resource1
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PELTELOR.ElreVia.ScriptDriverSystem.Resource1", typeof(Resource1).Assembly);
                return resourceMan;
            }
        }

        internal static string UnknownEnumValueX0ForSimplePromptHandling
        {
            get { return ResourceManager.GetString("UnknownEnumValueX0ForSimplePromptHandling"); }
        }
    }
}
