// Stand-in for the host platform: the recipe manager object of an application and its recipe
// definitions (objects below it, each with the variables its recipes set).
using System.Collections;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.RecipeManObject
{
    public interface IRecipeManObject : IObject
    {
    }

    public interface IRecipeManObject3 : IRecipeManObject
    {
        /// <summary>Whether the recipes are kept in the controller.</summary>
        bool RecipesInPlc { get; set; }
    }

    public interface IRecipeDefinitionObject : IObject
    {
        ICollection Variables { get; }
    }
}
