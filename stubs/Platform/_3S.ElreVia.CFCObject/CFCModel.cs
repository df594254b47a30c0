// Stand-in for the host platform: the CFC implementations (plain and page oriented), the element
// kinds (with the marks of named connections), pins and connections the import makes.
using System.Collections.Generic;
using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.CFCObject
{
    [TypeGuid("{32d3375e-c010-41e2-9e43-b2fbf4f2b374}")]
    public class CFCImplementationObject : ICFCImplementationObject2, System.ICloneable
    {
        public IMetaObject MetaObject { get; set; }

        public IObject OwnerObject { get; set; }

        public IList<ICFCElement> Elements { get; } = new List<ICFCElement>();

        public IList<ICFCConnection> Connections { get; } = new List<ICFCConnection>();

        public string GetContentString(ref long nPosition, ref int nLength, bool bWord) => string.Empty;

        public string GetPositionText(long nPosition) => "Element " + nPosition;

        public virtual System.Collections.IEnumerable Items => System.Linq.Enumerable.Concat<object>(Elements, Connections);

        /// <summary>A copy whose elements are copies (their texts apart), with the same connections.</summary>
        public virtual object Clone()
        {
            var copy = (CFCImplementationObject)System.Activator.CreateInstance(GetType());
            foreach (CFCElement element in Elements)
                copy.Elements.Add(element.Copy());
            foreach (ICFCConnection connection in Connections)
                copy.Connections.Add(connection);
            return copy;
        }
    }

    [TypeGuid("{30124A67-851D-45EB-873A-0374FA1CFA68}")]
    public class CFCPageOrientedImplementationObject : CFCImplementationObject, ICFCRoutingImplementationObject, ICFCSupportsPages
    {
        public IList<ICFCPage> Pages { get; } = new List<ICFCPage>();

        public override System.Collections.IEnumerable Items => System.Linq.Enumerable.Concat<object>(Pages, System.Linq.Enumerable.Cast<object>(base.Items));

        public override object Clone()
        {
            var copy = (CFCPageOrientedImplementationObject)base.Clone();
            foreach (ICFCPage page in Pages)
            {
                var pageCopy = new CFCPage();
                pageCopy.Name.Text = page.Name.Text;
                pageCopy.Description.Text = page.Description.Text;
                copy.Pages.Add(pageCopy);
            }
            return copy;
        }
    }

    public abstract class CFCElement : ICFCElement
    {
        public int Id { get; set; }

        public Point Position { get; set; }

        public string Text { get; set; }

        public int ExecutionOrder { get; set; }

        public IList<ICFCPin> Pins { get; } = new List<ICFCPin>();

        /// <summary>The element's text, the one text of a stand-in element.</summary>
        public IEnumerable<ICFCText> Texts => new[] { new CFCText(() => Text, value => Text = value) };

        internal CFCElement Copy() => (CFCElement)MemberwiseClone();
    }

    [TypeGuid("{d51129f5-df27-4886-99d1-c564d2e2c1f6}")]
    public class CFCInputElement : CFCElement { }

    [TypeGuid("{8d9e2b78-3efe-4fe4-8160-f3a7381ddd8f}")]
    public class CFCOutputElement : CFCElement { }

    [TypeGuid("{f5becf35-b1f3-4274-b411-81d4b63a1516}")]
    public class CFCBoxElement : CFCElement { }

    [TypeGuid("{404fa8fc-32e0-49d9-b784-1152d85ce7b3}")]
    public class CFCJumpElement : CFCElement { }

    [TypeGuid("{0ed44292-0b2c-49ee-b8bf-907ddca2abd0}")]
    public class CFCLabelElement : CFCElement { }

    [TypeGuid("{b3224749-f9d1-4135-a0db-010f406d1105}")]
    public class CFCReturnElement : CFCElement { }

    [TypeGuid("{3487d131-7fd4-48ac-9e99-9e275c3b8ff8}")]
    public class CFCCommentElement : CFCElement { }

    [TypeGuid("{c994f6e0-311a-4a1c-bc38-75fe34892406}")]
    public class CFCInputPin : ICFCPin
    {
        public string Name { get; set; }

        public bool IsOutput => false;
    }

    [TypeGuid("{65582d84-cf18-4ca0-be59-bf5a3d00b8f8}")]
    public class CFCOutputPin : ICFCPin
    {
        public string Name { get; set; }

        public bool IsOutput => true;
    }

    [TypeGuid("{5ae2e111-ecff-4a21-b647-2d4da63f8db7}")]
    public class CFCConnection : ICFCConnection
    {
        public int SourceId { get; set; }

        public string SourcePin { get; set; }

        public int TargetId { get; set; }

        public string TargetPin { get; set; }
    }

    [TypeGuid("{cfa51168-a508-4d4f-a62d-d65bd44a895b}")]
    public class CFCSourceConnectionMark : CFCElement { }

    [TypeGuid("{9e94943e-4951-4da7-a4e2-1f1bb71a6228}")]
    public class CFCSinkConnectionMark : CFCElement { }
}
