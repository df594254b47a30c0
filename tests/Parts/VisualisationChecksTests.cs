using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class VisualisationChecksTests
    {
        /// <summary>
        /// The constraint checks of a visualisation manager, run as the manager runs them before it
        /// generates code: on a device without gradients and button image positions, a rectangle's
        /// gradient is an error at its type node and a button's right-aligned image a warning; the
        /// button's left-aligned image passes.
        /// </summary>
        [Fact]
        public void ConstraintChecksReportWhatTheDeviceDoesNotSupport()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var gradient = new Node("m_bUseGradient", 3) { Value = true };
            var right = new Node("m_BitmapInfo.m_eHorizontalAlignment", 5) { Value = "RIGHT" };
            var left = new Node("m_BitmapInfo.m_eVerticalAlignment", 6) { Value = "TOP" };
            var visu = new Visu(new Elem(gradient), new Elem(new Node("m_BitmapInfo", 4) { Children = { right, left } }));
            var mo = new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(9531, Guid.Empty, Guid.NewGuid(), visu, "Main");
            Guid gdApplication = Guid.NewGuid(), gdVisuManager = Guid.NewGuid();

            var cache = new VisualConstraintCheckerCache { ProjectHandle = 9531, ApplicationGuid = gdApplication };
            cache.StartChecks();
            cache.Check(mo, new IAvailableTargetProvider[] { new Device() }, 9531, gdApplication, gdVisuManager);
            cache.UpdateAfterCheck();

            var errors = cache.Errors.ToList();
            Assert.Equal(2, errors.Count);
            Assert.Equal(new[] { VisualErrorSeverity.Error, VisualErrorSeverity.Warning }, errors.Select(e => e.Severity).ToArray());
            Assert.Equal(new[] { PELTELOR.ElreVia.VisualObject.Strings.UnsupportetGradientFill_Error, PELTELOR.ElreVia.VisualObject.Strings.UnsupportetButtonImagePosition_Warning }, errors.Select(e => e.Message).ToArray());
            Assert.Equal(3, new VisualSourcePosition(errors[0].Position).TypeNodeId);
            Assert.Equal(5, new VisualSourcePosition(errors[1].Position).TypeNodeId);
            Assert.All(errors, e => Assert.Equal("{nobp}{messageguid '" + mo.ObjectGuid + "'}", e.MessageGuidPragma));
        }

        // What the device description tells of the target's visualisation.
        private class Device : IAvailableTargetConstraintsProvider8
        {
            public IVisualTargetFonts TargetFonts => null;
            public IVisualTargetColors TargetColors => null;
            public string AvailableTargetVisualElements => "";
            public string NotAvailableTargetVisualElements => "";
            public int MaxNumOfVisualizations => 0;
            public int MaxNumOfElementsPerVisualization => 0;
            public string InverseAvailableTargetVisualElements => "";
            public bool SupportGradientFill => false;
            public bool SupportButtonImagePosition => false;
            public bool SupportSemiTransparentDrawing => false;
            public string AdditionalAvailableTargetVisualElements => "";
            public bool SupportRealPaintCommands => false;
        }

        private class Visu : IVisualObject
        {
            public Visu(params IVisualElem[] elems) { VisualElemList = new ElemList(elems); }
            public PELTELOR.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }
            public IVisualElemList VisualElemList { get; set; }
            public System.Drawing.Size Size => new System.Drawing.Size(800, 600);
            public PELTELOR.ElreVia.TextDocument.ITextDocument Interface => null;
            public string UniqueIdentifier => "Main";
        }

        private class ElemList : List<IVisualElem>, IVisualElemList
        {
            public ElemList(IEnumerable<IVisualElem> elems) : base(elems) { }
            public IVisualElem GetVisualElem(int iIndex) => this[iIndex];
            public void Update(VisualUpdateFlags flags) { }
        }

        private class Elem : IVisualElem, ITypeNodeTree
        {
            private readonly Node[] _roots;
            public Elem(params Node[] roots) { _roots = roots; }
            public Guid Identification { get; } = Guid.NewGuid();
            public string TypeName => "VisuFbElemSimple";
            public ITypeNodeTree DescriptionTree => this;
            public bool IsFrame => false;
            public string InstanceName { get; set; }
            public IInputConfiguration InputConfiguration => null;
            public IVisualElemMember GetVisualElemMember(string stMemberId) => null;
            public Guid OwningObjectGuid { get; set; }
            public IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public ITypeNode[] TypeNodes => _roots;
            public void Accept(ITypeNodeVisitor visitor) { }
            public string Name => TypeName;
            public string ElementName => TypeName;
        }

        private class Node : IBasicTypeNode
        {
            public Node(string stPath, short id) { CompletePath = stPath; IdNumber = id; }
            public List<Node> Children { get; } = new List<Node>();
            public object Value { get; set; }
            public ITypeNode Parent => null;
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public string Name => CompletePath.Split('.').Last();
            public string CompletePath { get; }
            public short IdNumber { get; }
            public long CRCIdNumber => IdNumber;
            public AttributeCollection Attributes { get; } = new AttributeCollection();
            public PELTELOR.ElreVia.Core.LanguageModel.IType Type => null;
            public int ChildCount => Children.Count;
            public ITypeNode GetChild(int iIndex) => Children[iIndex];
            public void Accept(ITypeNodeVisitor visitor) => visitor.visit(this);
            public IEnumerator<ITypeNode> GetEnumerator() => Children.Cast<ITypeNode>().GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
