/*
 * Generates POUs from a JSON template kept inside a comment block in the declaration of the
 * selected POU or GVL. Enabled reads the first selected node and, when its declaration contains
 * StartTemplate, stores that object, its declaration text and its parent's GUID in static fields.
 * ExecuteBatch reads those fields, so Enabled must run before it. ExecuteBatch cuts the text at
 * EndTemplate, strips the start marker, deserializes the rest into Implementation entries and
 * hands them to ReplaceAll. For each POU entry of each template, ReplaceAll clones a template POU
 * and rewrites its code and declaration. For this it uses the registered ReplaceAll and
 * ReplaceLine commands whose IsMatch accepts the implementation. Each clone is added under the
 * stored parent, replacing any POU of the same name, and is then moved into the folders named in
 * its '/'-separated path.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.TextDocument;
using _3S.ElreVia.VarDeclObject;
using CodeBase;
using CodeBase.Helper;
using CodeObject;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Evsatro.DiagramEditor.Commands.Create.CloneModelPou;
using Evsatro.Resources;
using Strings = Evsatro.Resources.Strings;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{9596dae0-1c27-4d70-a333-1d7afbe5b2da}")]
    public class CreatePousFromTemplateCommand : IStandardCommand
    {
        private const int ObjectsInFolder = 1;

        /// <summary>
        /// This value is used only in the error message. The limit itself is the check in
        /// ReplaceAll that allows at most three '/'-separated segments, which is two folders plus
        /// the POU name.
        /// </summary>
        private const int MaxFolders = 2;

        private const int PouObjectCount = 1;

        #region || FIELDS ||

        /// <summary>
        /// These hold the last matching command found in ReplaceAll. They are instance fields, so a
        /// command found for one template stays in place for later templates when no command
        /// matches them.
        /// </summary>
        private ICreatePousFromTemplateReplaceAll replaceAllPouCommand;
        private ICreatePousFromTemplateReplaceLine replaceLinePouCommand;

        /// <summary>
        /// These are shared between Enabled, GetSelectedObject and ExecuteBatch. pouName is the
        /// selected object's name, and CheckPouName and ReplaceInterface compare against it.
        /// </summary>
        private static IObject objectPou = null;
        private static string jsonText = null;
        private static string pouName = null;

        /// <summary>
        /// The JSON is wrapped in an IEC comment: the start marker opens with "(*" and the end
        /// marker closes with "*)", so the declaration still parses around the template.
        /// </summary>
        public const string EndTemplate = @"#$#TEMPLATE#$#*)";
        public const string StartTemplate = @"(*###TEMPLATE###";
        /// <summary>
        /// New POUs are created under this GUID, which is the parent of the selected object, and
        /// the template POUs named in the JSON are looked up there too.
        /// </summary>
        private static Guid parentObjectGuid = Guid.Empty;
        #endregion

        #region || PROPERTIES ||

        public string Name => Strings.CreatePousFromTemplate_Name;

        public string Description => Strings.CreatePousFromTemplate_Description;

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => SmallIcon;

        public bool Enabled
        {
            get
            {
                // Enabled has side effects: every evaluation refreshes objectPou, pouName,
                // jsonText and parentObjectGuid.
                objectPou = GetSelectedObject();

                var startText = StartTemplate;

                // The loop runs once per registered ReplaceAll command. A POU needs a command
                // whose IsMatch accepts its implementation. A GVL never consults the command, so
                // any registered command is enough. With no commands registered the result is
                // false.
                foreach (var command in AP.Deps.CreatePousFromTemplateReplaceAll)
                {
                    if (objectPou is IPOUObject pouObject && pouObject.Interface is ITextVarDeclObject iObject)
                    {
                        if (!command.IsMatch(pouObject.Implementation))
                        {
                            continue;
                        }

                        jsonText = iObject.TextDocument.Text;

                        if (!jsonText.Contains(startText))
                        {
                            continue;
                        }

                        // The parent GUID is only captured once the template marker is found, so a
                        // selection without a template leaves the previous value in place.
                        parentObjectGuid = objectPou.MetaObject.ParentObjectGuid;
                        return true;

                    }

                    if (objectPou is IGVLObject gvlObject)
                    {
                        jsonText = (gvlObject.Interface as ITextVarDeclObject).TextDocument.Text;

                        if (jsonText.Contains(startText))
                        {
                            parentObjectGuid = objectPou.MetaObject.ParentObjectGuid;
                            return true;
                        }
                    }
                }

                return false;

            }
        }

        public string[] BatchCommand => null;

        public Guid Category
        {
            get { return CodeBase.Guids.CommandCategoryGuids.DeviceCommandCategoryGuid; }
        }
        #endregion

        /// <summary>
        /// Only the first selected node is used. As a side effect, its name is stored in pouName.
        /// </summary>
        public static IObject GetSelectedObject()
        {
            IProject primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
            if (primaryProject != null)
            {
                ISVNode[] sVSelection = primaryProject.SelectedSVNodes;
                if (sVSelection != null && sVSelection.Length != 0)
                {
                    var selectedNode = sVSelection.FirstOrDefault();
                    pouName = selectedNode.GetObjectToRead().Object.MetaObject.Name;

                    return selectedNode.GetObjectToRead().Object;
                }
            }

            return null;
        }

        public bool IsVisible(bool bContextMenu)
        {
            // Visibility follows Enabled, so the same template check decides both whether the
            // command is shown and whether it can run.
            return Enabled;
        }

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        public void ExecuteBatch(string[] arguments)
        {
            // Everything before the first EndTemplate is kept and the StartTemplate marker is then
            // deleted; the remaining text goes to the JSON parser. If EndTemplate is absent,
            // IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
            jsonText = jsonText.Substring(0, jsonText.IndexOf(EndTemplate, StringComparison.CurrentCulture));
            jsonText = jsonText.Replace(StartTemplate, string.Empty);

            IList<Implementation> implementationObject = null;

            try
            {
                implementationObject = JsonConvert.DeserializeObject<IList<Implementation>>(jsonText);
            }
            catch
            {
                throw;
            }

            ReplaceAll(implementationObject);
        }

        public string[] CreateBatchArguments()
        {
            return new[] { Name };
        }

        /// <summary>
        /// Calls RemoveLine at index 0 once for every line that GetImplementationLength counts in
        /// the template's implementation; for a 5-line template it removes from the front five
        /// times.
        /// </summary>
        private static void RemoveTemplateLine(IImplementationObject implementationPou, IImplementationObject newImplementation, ICreatePousFromTemplateReplaceLine replaceLineCommand)
        {
            for (int i = replaceLineCommand.GetImplementationLength(implementationPou); i > 0; i--)
            {
                newImplementation = replaceLineCommand.RemoveLine(newImplementation, 0);    
            }
        }

        /// <summary>
        /// Returns the last path segment, for example "Area/Line/Main" gives "Main". A null name is
        /// returned unchanged.
        /// </summary>
        private static string GetPouName(string newPouName, string[] folderList)
        {
            var i = 1;

            if (newPouName != null)
            {
                foreach (var folderName in folderList)
                {
                    if (i == folderList.Length)
                    {
                        newPouName = folderName;
                        return newPouName;
                    }

                    i++;
                }
            }

            return newPouName;
        }

        /// <summary>
        /// Starts from "PROGRAM &lt;last name segment&gt;\nVAR\nEND_VAR". For each variable and
        /// each replace list, it swaps templateFind[i] for the i-th value and inserts the line
        /// before END_VAR. For example, Find ["X"], Variable ["M_X : BOOL;"] and Replace
        /// [["1"],["2"]] give two lines, M_1 and M_2. The result is null when no declaration has
        /// both Variable and Replace. Each replace list must not be longer than templateFind, or
        /// indexing fails.
        /// </summary>
        private static string GenerateInterface(Pou pou, List<string> templateFind)
        {
            string resultInterface = null;
            var pouName = pou.Name;

            if (pouName != null && pouName.Contains("/"))
            {
                var list = pouName.Split('/');
                pouName = list[list.Length - 1];

            }

            var interfaceText = "PROGRAM " + pouName + "\n" + "VAR\nEND_VAR";

            foreach (var declaration in pou.Declarations)
            {
                if (declaration.Find != null)
                {
                    // A declaration's Find replaces the incoming list and also applies to the
                    // declarations that follow it.
                    templateFind = declaration.Find;
                }

                if (declaration.Variable != null)
                {
                    foreach (string variable in declaration.Variable)
                    {
                        if (declaration.Replace != null)
                        {
                            foreach (List<string> list in declaration.Replace)
                            {
                                var i = 0;

                                var variableReplace = variable;

                                foreach (string replace in list)
                                {
                                    variableReplace = variableReplace.Replace(templateFind[i], replace);
                                    i++;
                                }

                                var realInterface = "\t" + variableReplace + "\n" + "END_VAR";

                                interfaceText = interfaceText.Replace("END_VAR", realInterface);
                            }

                            resultInterface = interfaceText;
                        }
                    }
                }
            }

            return resultInterface;
        }

        /// <summary>
        /// Drops any text before "PROGRAM" and renames every occurrence of the selected object's
        /// name to the last segment of pou.Name. It then applies pou.ReplaceAll by position against
        /// templateFind; for example, with pouName "Tpl" and pou.Name "A/Line1", "PROGRAM Tpl"
        /// becomes "PROGRAM Line1".
        /// </summary>
        private static string ReplaceInterface(Pou pou, List<string> templateFind, string interfaceText)
        {
            if (interfaceText.Contains("PROGRAM"))
            {
                interfaceText = interfaceText.Substring(interfaceText.IndexOf("PROGRAM", StringComparison.CurrentCulture));
            }

            var newPouName = pou.Name;

            if (newPouName.Contains("/"))
            {
                var list = newPouName.Split('/');
                newPouName = list[list.Length - 1];
            }

            interfaceText = interfaceText.Replace(pouName, newPouName);

            var i = 0;

            foreach (var replaceAll in pou.ReplaceAll)
            {
                interfaceText = interfaceText.Replace(templateFind[i], replaceAll);
                i++;
            }

            return interfaceText;
        }

        /// <summary>
        /// Walks every segment except the last. For each one it gets or creates a folder under the
        /// current parent, moves the POU, found again by name through referenceStub, into that
        /// folder, and descends into it. So "A/B/P" ends with P inside B, which is inside A.
        /// </summary>
        private static void SplitFolder(string newPouName, string[] nameList, int projectHandle, IMetaObjectStub referenceStub)
        {
            var parentObjGuid = parentObjectGuid;
            var i = 1;

            foreach (var folderName in nameList)
            {
                if (i != nameList.Length)
                {
                    var nestedPou = folderName;
                    var folder = FolderHelper.GetFolderNode(projectHandle, parentObjGuid, nestedPou, true);
                    FolderHelper.MoveObjectToFolder(projectHandle, referenceStub.GetPouFrom(newPouName).ObjectGuid, folder);
                    parentObjGuid = folder.ObjectGuid;
                    i++;
                }
            }
        }

        private static bool CheckPouName(string newPouName, string templatePouName)
        {
            // A name is accepted when a scanner can be created, a TokenType.LIB match has positive
            // length, and the name differs from the selected object's name.
            IScanner scanner = AP.Deps.LanguageModelMgr.CreateScanner(newPouName, true, true, true, true);
            bool result = scanner != null && scanner.Match(TokenType.LIB, true, out IToken _) > 0 && newPouName != templatePouName;

            return result;
        }

        private void ReplaceAll(IList<Implementation> implementationObject)
        {
            List<string> templateFind = null;
            var projectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
            var referenceStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, parentObjectGuid);

            foreach (var impl in implementationObject)
            {
                foreach (var template in impl.Template)
                {
                    IPOUObject templatePou = null;

                    // A template without TemplatePou needs the selection to be a POU; otherwise
                    // the whole run stops here rather than moving on to the next template.
                    if (template.TemplatePou == null && !(objectPou is IPOUObject))
                    {
                        return;
                    }

                    if (template.TemplatePou == null)
                    {
                        templatePou = (IPOUObject)objectPou;
                    }
                    else
                    {
                        // A named template POU is looked up under the stored parent. When it is
                        // not found, the selected object is used instead.
                        IPOUObject templateObject = referenceStub.GetPouFrom(template.TemplatePou).To<IPOUObject>(false);

                        if (templateObject != null)
                        {
                            templatePou = templateObject;
                        }
                        else
                        {
                            templatePou = (IPOUObject)objectPou;
                        }
                    }

                    // The last matching command in each registry wins; the search is repeated for
                    // every template.
                    foreach (var command in AP.Deps.CreatePousFromTemplateReplaceAll)
                    {
                        if (command.IsMatch(templatePou.Implementation))
                        {
                            replaceAllPouCommand = command;
                        }
                    }

                    foreach (var command in AP.Deps.CreatePousFromTemplateReplaceLine)
                    {
                        if (command.IsMatch(templatePou.Implementation))
                        {
                            replaceLinePouCommand = command;
                        }
                    }

                    // When neither command is known, the whole run ends and later templates are
                    // skipped as well.
                    if (replaceAllPouCommand == null && replaceLinePouCommand == null)
                    {
                        return;
                    }

                    // Find lists take precedence from the narrowest level: a code entry overrides
                    // a POU entry, which overrides the template. templateFind is never reset, so
                    // an override carries into the entries that follow.
                    if (template.Find != null)
                    {
                        templateFind = template.Find;
                    }

                    var templateDoc = ((ITextVarDeclObject)templatePou.Interface).TextDocument;

                    // The template's declaration text is captured once per template and reused by
                    // the ReplaceAll branch for every POU entry.
                    string interfacePouToClone = templateDoc.GetText(0, templateDoc.Length);

                    var implementationPouToClone = templatePou.Implementation;

                    var newPouList = new List<IPOUObject>();

                    foreach (var pou in template.Pous)
                    {
                        var clonePou = (IPOUObject)templatePou.Clone();
                        var implementationPou = clonePou.Implementation;

                        if(pou.Find != null)
                        {
                            templateFind = pou.Find;
                        }

                        if (pou.Code != null)
                        {
                            // The template implementation is cloned once per POU entry, and again
                            // for each code entry, so GetLine always starts from an unmodified
                            // copy.
                            var cloneImpl = (IImplementationObject)((ICloneable)implementationPouToClone).Clone();

                            foreach (var code in pou.Code)
                            {
                                if (code.Find != null)
                                {
                                    templateFind = code.Find;
                                }

                                IImplementationObject newImplement = null;
                                var cloneLine = (IImplementationObject)((ICloneable)cloneImpl).Clone();
                                cloneLine = replaceLinePouCommand.GetLine(cloneLine, code.Line);

                                if (code.Replace != null)
                                {
                                    for (var i = 0; i < code.Replace.Count; i++)
                                    {
                                        newImplement = replaceAllPouCommand.ReplaceImplementation(cloneLine, templateFind, code.Replace[i]);
                                        implementationPou = replaceLinePouCommand.AppendLineImplementation(implementationPou, newImplement);
                                    }
                                }
                            }

                            // The original template lines are removed afterwards.
                            RemoveTemplateLine(implementationPouToClone, implementationPou, replaceLinePouCommand);
                        }

                        if (pou.Declarations != null)
                        {
                            ((ITextVarDeclObject)clonePou.Interface).TextDocument.Text = GenerateInterface(pou, templateFind);
                        }

                        // The POU is cloned again from the template here, so when ReplaceAll is
                        // set, whatever the Code or Declarations steps produced for this entry is
                        // replaced by this clone.
                        if (pou.ReplaceAll != null)
                        {
                            var io = interfacePouToClone;
                            clonePou = (IPOUObject)((ICloneable)templatePou).Clone();
                            clonePou.Implementation = replaceAllPouCommand.ReplaceImplementation(clonePou.Implementation, templateFind, pou.ReplaceAll);
                            ((ITextVarDeclObject)clonePou.Interface).TextDocument.Text = ReplaceInterface(pou, templateFind, io);
                        }

                        var folderList = pou.Name.Split('/');
                        var newPouName = GetPouName(pou.Name, folderList);

                        if (CheckPouName(newPouName, pouName))
                        {
                            // An existing POU with the same name under the parent is removed
                            // before the new one is added.
                            if (referenceStub.ExistsPouFrom(newPouName))
                            {
                                IMetaObjectStub oldPou = referenceStub.GetPouFrom(newPouName);
                                AP.Deps.ObjectMgr.RemoveObject( projectHandle, oldPou.ObjectGuid);
                            }

                            try
                            {
                                // Names with up to three segments are accepted; "A/B/C/P" has four
                                // and raises the max-folders error.
                                if (folderList.Length <= 3)
                                {
                                    // The clone is added directly under the parent with a fresh
                                    // GUID and then moved into its folders by SplitFolder.
                                    AP.Deps.ObjectMgr.AddObject(projectHandle, parentObjectGuid, Guid.NewGuid(), clonePou, newPouName, -1);
                                }
                                else
                                {
                                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Strings.CreatePousFromTemplate_ExceptionMaxFolders, newPouName, MaxFolders));
                                }
                            }
                            catch
                            {
                                throw;
                            }

                            SplitFolder(newPouName, folderList, projectHandle, referenceStub);
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Strings.CreatePousFromTemplate_ExceptionInvalidName, newPouName));
                        }
                    }
                }
            }
        }
    }
}
