/*
 * Imports PLCopen XML files shipped as embedded resources into a fresh project and checks what
 * lands below the active application. Import copies the resource to a temporary file and runs the
 * import command by its guid. The helpers then walk the object tree by name and read back
 * declaration and body text. The error test takes its expected texts from the import assembly's
 * own resources, the same source as the messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using _3S.ElreVia.ActionObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DutObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.InterfaceObject;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.MethodObject;
using _3S.ElreVia.NWLObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.STObject;
using _3S.ElreVia.VarDeclObject;
using PELTELOR.ElreVia.PLCopenXML;
using Xunit;

namespace Tests.Parts
{
    public class PLCopenXMLTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// This is the guid of the import command, which is run through the command manager with
        /// the file path as its only batch argument.
        /// </summary>
        private static readonly Guid ImportCommand = new Guid("{d1a7f3c2-84e5-4b9a-a06f-3c52e8b1d947}");

        /// <summary>
        /// Reads the import assembly's resources so the tests compare against the exact category
        /// and message texts.
        /// </summary>
        private static readonly ResourceManager Texts = new ResourceManager("PELTELOR.ElreVia.PLCopenXML.Properties.Resources", typeof(ImportPLCopenXMLCommand).Assembly);

        [Fact]
        public void ImportPutsEachObjectWithItsDeclarationAndBodyIntoTheApplication()
        {
            var project = Import("Project.xml");
            Guid app = project.ActiveApplication;

            var prg = Get<IPOUObject>(project, app, "PLC_PRG");
            Assert.StartsWith("PROGRAM PLC_PRG", Text(prg.Interface));
            Assert.Equal("counter := counter + 1;", Text(prg.Implementation));
            // Actions and methods sit below their POU, so Child finds the POU's guid first, and
            // Get then looks among that POU's children.
            Assert.Equal("counter := 0;", Text(Get<IActionObject>(project, Child(project, app, "PLC_PRG"), "Reset").Implementation));

            Assert.Contains("\tspeed: REAL;", Text(Get<IPOUObject>(project, app, "FB_Motor").Interface));
            var method = Get<IPOUMethodObject>(project, Child(project, app, "FB_Motor"), "Start");
            Assert.StartsWith("METHOD Start : BOOL", Text(method.Interface));
            Assert.Equal("Start := TRUE;", Text(method.Implementation));

            Assert.Contains("TYPE ST_Point :", Text(Get<IDUTObject>(project, app, "ST_Point").Interface));
            Assert.Contains("\tasReal: REAL;", Text(Get<IDUTObject>(project, app, "U_Value").Interface));
            Assert.StartsWith("INTERFACE I_Drive", Text(Get<IInterfaceObject>(project, app, "I_Drive").Interface));
            Assert.StartsWith("METHOD Stop : BOOL", Text(Get<IInterfaceMethodObject>(project, Child(project, app, "I_Drive"), "Stop").Interface));

            // The library manager is found by type among the application's children. The import
            // leaves exactly one placeholder library in it.
            var libraries = project.Stub(app).SubObjectGuids.Select(g => Object(project, g)).OfType<ILibManObject>().Single();
            Assert.Equal("Standard", ((IPlaceholderLibManItem)Assert.Single(libraries.GetAllLibraries(false))).PlaceholderName);
        }

        [Fact]
        public void LadderBodyBecomesANetworkThatAssignsTheContactsToTheCoil()
        {
            var project = Import("Project.xml");
            var body = (INWLImplementationObject)Get<IPOUObject>(project, project.ActiveApplication, "LD_PRG").Implementation;

            INetwork network = Assert.Single(body.NetworkList);
            Assert.Equal("c follows a and b", network.Comment);
            // Tree 0 of the network is the coil: an assignment whose target is c and whose value
            // is the series of contacts, imported as an AND box.
            var coil = (IBoxTreeAssign)network.GetTree(0);
            Assert.Equal("c", coil.Target.Text);
            var series = (IBoxTreeBox)coil.Value;
            Assert.Equal("AND", series.BoxType);
            Assert.Equal(new[] { "a", "b" }, series.InputParams.Trees.Select(t => ((IBoxTreeOperand)t).Operand.Text));
            // The second contact, b, comes in negated.
            Assert.True(((IBoxTreeOperand)series.InputParams.Trees[1]).Negated);
        }

        [Fact]
        public void AGlobalVariableListOfTheProjectLandsInTheApplication()
        {
            var project = Import("Project.xml");
            string declaration = Text(Get<IGVLObject>(project, project.ActiveApplication, "GVL_Plant").Interface);
            Assert.StartsWith("VAR_GLOBAL", declaration);
            Assert.Contains("\trSetpoint: REAL;", declaration);
        }

        [Fact]
        public void ARejectedElementIsReportedAndTheRestImported()
        {
            var project = Import("Rejected.xml");

            var storage = CorePlatform.Get<IMessageStorage>();
            var category = storage.Categories.Single(c => c.Text == Texts.GetString("ImportMessageCategory"));
            Assert.Contains(storage.GetMessages(category), m => m.Severity == Severity.Error && m.Text == Texts.GetString("ImportError_Pou_NameMissing"));
            // A rejected element does not stop the import: the object named Kept is still there,
            // exactly once.
            Assert.Single(project.Stub(project.ActiveApplication).SubObjectGuids, g => project.Stub(g).Name == "Kept");
        }

        private static TestProject Import(string stFile)
        {
            var project = CorePlatform.CreateProject();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // The resource name is the test namespace, then the folder, then the file.
            // GetManifestResourceStream returns null for an unknown name, which fails here at
            // CopyTo.
            using (Stream resource = typeof(PLCopenXMLTests).Assembly.GetManifestResourceStream("Tests.Parts.PLCopenXML." + stFile))
            using (Stream file = File.Create(path))
                resource.CopyTo(file);
            ((ICommandManager2)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(ImportCommand, new[] { path });
            File.Delete(path);
            return project;
        }

        /// <summary>
        /// Single throws when no child, or more than one child, has the name, so a missing or
        /// doubled import fails at this lookup.
        /// </summary>
        private static Guid Child(TestProject project, Guid parent, string stName) => project.Stub(parent).SubObjectGuids.Single(g => project.Stub(g).Name == stName);

        private static IObject Object(TestProject project, Guid objectGuid) => CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, objectGuid).Object;

        private static T Get<T>(TestProject project, Guid parent, string stName) => (T)Object(project, Child(project, parent, stName));

        /// <summary>
        /// Declarations are read from the text declaration object and bodies from the structured
        /// text implementation. Any other kind of object throws an invalid cast.
        /// </summary>
        private static string Text(IObject obj) => obj is ITextVarDeclObject declaration ? declaration.TextDocument.Text : ((ISTImplementationObject)obj).TextDocument.Text;
    }
}
