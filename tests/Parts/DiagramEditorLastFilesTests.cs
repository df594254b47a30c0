using System;
using System.Linq;
using _3S.ElreVia.CFCObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.VarDeclObject;
using _3S.ElreVia.VersionCompatibilityManager;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's last files, reached the way the host finds them.
    /// </summary>
    public class DiagramEditorLastFilesTests
    {
        [Fact]
        public void TheImportInstallationProviderTheHostCreatesKnowsNoInstallationToImport()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var provider = ComponentManager.Singleton.CreateInstance<IImportInstallationProvider>(new Guid("{8620d467-923e-4d66-b96b-cee04f584155}"));

            Assert.False(provider.SupportsImport);
            Assert.False(provider.GetInstallationInformation(out string version, out string root));
            Assert.Null(version);
        }
    
        [Fact]
        public void CreatePousFromTemplateMakesTheTemplatesPousOfASelectedCfcProgramBesideIt()
        {
            var project = CorePlatform.CreateProject();
            var chart = new CFCImplementationObject();
            chart.Elements.Add(new CFCBoxElement { Text = "Pump1Speed" });
            string declaration = "(*###TEMPLATE###[{\"Template\":[{\"Find\":[\"Pump1\"],\"Pous\":[{\"Name\":\"Pump2\",\"ReplaceAll\":[\"Pump2\"]}]}]}]#$#TEMPLATE#$#*)\n"
                + "PROGRAM Pump1\nVAR\n\tPump1Speed : INT;\nEND_VAR";
            Guid template = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new POUObject(declaration, chart), "Pump1", -1);
            project.SelectedSVNodes = new[] { CorePlatform.ObjectMgr.GetStructuredView(project.Handle, Guid.Empty).GetNode(template) };
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            Guid create = new Guid("{9596dae0-1c27-4d70-a333-1d7afbe5b2da}");

            Assert.True(((_3S.ElreVia.Core.Commands.IStandardCommand)commands.GetCommand(create)).Enabled);
            commands.ExecuteCommand(create, new string[0]);

            var pump2 = CorePlatform.ObjectMgr.GetAllObjects(project.Handle).Select(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g)).Single(s => s.Name == "Pump2");
            Assert.Equal(project.ActiveApplication, pump2.ParentObjectGuid);
            var pou = (IPOUObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, pump2.ObjectGuid).Object;
            Assert.Equal("PROGRAM Pump2\nVAR\n\tPump2Speed : INT;\nEND_VAR", ((ITextVarDeclObject)pou.Interface).TextDocument.Text);
            Assert.Equal("Pump2Speed", ((CFCImplementationObject)pou.Implementation).Elements.Single().Text);
            Assert.Equal("Pump1Speed", chart.Elements.Single().Text);
        }
    }
}
