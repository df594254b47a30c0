/*
 * Runs the save current values to recipe command. If no recipe manager existed under the Nexto PLC
 * device of the active application before the command ran, but one is found afterwards, it sets
 * RecipesInPlc on that one. A recipe manager that was already there beforehand is left untouched.
 */
using System;
using System.Linq;
using Evsatro.Devices;
using Evsatro.DiagramEditor.Commands.Custom.Helpers;
using Evsatro.Resources;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.RecipeManObject;
using CodeBase.Customization;
using CodeObject;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("{4c1339aa-2307-472b-8302-dfed221c3ecb}")]
    public class CustomizedSaveActualValuesCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid
        {
            get { return CodeBase.Guids.CommandGuids.SaveCurrentValuesToRecipeCommandGuid; }
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // Must be read before the original command runs; a check afterwards could not tell a
            // newly present recipe manager from one that already existed.
            var existRecipeManagerDevice = ExistRecipeManager();

            originalCommand.ExecuteBatch(arguments);

            if (!existRecipeManagerDevice)
            {
                var recipeManagerStub = GetRecipeManagerStubForNextoPlcs();
                if (recipeManagerStub != null)
                {
                    EnableRecipesInPlc(recipeManagerStub);
                }
            }
        }

        private void EnableRecipesInPlc(IMetaObjectStub recipeManagerStub)
        {
            var recipeManager = recipeManagerStub.To<IRecipeManObject3>();
            recipeManager.RecipesInPlc = true;
        }

        /// <summary>
        /// Returns null when there is no primary project or when the descendant list is null.
        /// Otherwise it returns the first descendant of IRecipeManObject type, or null if there is
        /// none.
        /// </summary>
        private IMetaObjectStub GetRecipeManagerStubForNextoPlcs()
        {
            var project = AP.PrimaryProject;
            if (project == null)
            {
                return null;
            }
            var nextoPlcDevice = NextoDeviceHelper.GetNextoPlcDeviceFrom(Finder.GetActiveApplication(project.Handle));
            var children = nextoPlcDevice.GetDescendants(ParentOptions.All);
            if (children == null)
            {
                return null;
            }
            return children.FirstOrDefault(obj => obj.IsType<IRecipeManObject>());
        }

        private bool ExistRecipeManager()
        {
            var hasRecipeManagerObject = GetRecipeManagerStubForNextoPlcs() != null;
            return hasRecipeManagerObject;
        }
    }
}
