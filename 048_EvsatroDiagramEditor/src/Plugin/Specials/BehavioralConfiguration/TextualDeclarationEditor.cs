/*
 * Forces the structured-text declaration editor default to the textual editor. Once the UI is
 * ready, every view opening reads the "Default" integer under the editor's key in the user command
 * option root. If ForceTextualDeclarations is on and the stored value differs from Textual, the
 * method writes Textual there. Missing keys or values are not created.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.Utilities;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Views;


namespace Evsatro.DiagramEditor.Plugin.Specials.BehavioralConfiguration
{
    [TypeGuid("91ff92a7-05c7-49b3-b1ce-a550cd819cc1")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.Specials.BehavioralConfiguration.TextualDeclarationEditor")]
    public class TextualDeclarationEditor : ISystemInstanceRequiresInitialization
    {
        /// <summary>Key to editor options of ST Editor</summary>
        private const string DeclarationEditorOptionKey = "{4F069A5B-FC8E-4c6e-B205-91817EF9E25D}";
        /// <summary>Key to editor options of default editor</summary>
        private const string OptionKeyDefault = "Default";
        
        #region ISystemInstanceRequiresInitialization Members

        public void OnAllSystemInstancesAvailable()
        {

            AP.Engine.UIReady +=
                delegate
                {
                    AP.Engine.Frame.ViewOpening +=
                        delegate(object s, ViewCancelEventArgs e)
                        {
                            // The view and its event arguments are not examined, so the option is
                            // re-checked before any view opens.
                            UpdateViewToTextual();
                        }; 
                }; 
        }

        #endregion

        /// <summary>
        /// Sets the default declaration editor option to textual.
        /// </summary>
        private void UpdateViewToTextual()
        {            
            IOptionKey rootKey = OptionStorage.GetRootKey(OptionRoot.CommandUser);
            if (rootKey.HasSubKey(DeclarationEditorOptionKey))
            {
                IOptionKey key = rootKey.OpenSubKey(DeclarationEditorOptionKey);
                // Only an existing int value is considered. An absent key or value, or one of
                // another type, leaves the option store untouched.
                if (key.HasValue(OptionKeyDefault, typeof(int)))
                {
                    int editor = (int)key[OptionKeyDefault];
                    // With the configuration flag off, any stored editor choice is kept.
                    if (ConfigurationOptions.ForceTextualDeclarations.Value &&
                        editor != (int)Evsatro.Utilities.TextualDeclarationEditor.Textual)
                    { 
                        key[OptionKeyDefault] = (int)Evsatro.Utilities.TextualDeclarationEditor.Textual;
                    }

                }

            }

        }
         
    }
}
