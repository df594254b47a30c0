// Stand-in for the host platform: a POU written in structured text. Its declaration and implementation are text
// documents whose line ids come from one generator, so a line id names one line of the POU.
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.STObject;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.POUObject
{
    public class POUObject : IPOUObject, IObject
    {
        public POUObject(string stDeclaration, string stImplementation)
        {
            IUniqueIdGenerator ids = new LineIds();
            Declaration declaration = new Declaration(this, ids);
            Body body = new Body(this, ids);
            declaration.TextDocument.Text = stDeclaration;
            body.TextDocument.Text = stImplementation;
            Interface = declaration;
            Implementation = body;
        }

        public IMetaObject MetaObject { get; set; }

        public IObject Interface { get; }

        public IObject Implementation { get; }

        private class LineIds : DefaultUniqueIdGenerator, IUniqueIdGenerator
        {
        }

        private class Declaration : ITextVarDeclObject
        {
            private readonly POUObject _owner;

            internal Declaration(POUObject owner, IUniqueIdGenerator ids)
            {
                _owner = owner;
                TextDocument.SetUniqueIdGenerator(ids);
            }

            public IMetaObject MetaObject => _owner.MetaObject;

            public ITextDocument TextDocument { get; } = new TextDocument.TextDocument();
        }

        private class Body : ISTImplementationObject
        {
            private readonly POUObject _owner;

            internal Body(POUObject owner, IUniqueIdGenerator ids)
            {
                _owner = owner;
                TextDocument.SetUniqueIdGenerator(ids);
            }

            public IMetaObject MetaObject => _owner.MetaObject;

            public ITextDocument TextDocument { get; } = new TextDocument.TextDocument();
        }
    }
}
