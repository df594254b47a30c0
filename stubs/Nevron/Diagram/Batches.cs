// Stand-in for the diagram library (Nevron.Diagram.Batches): deletes a set of elements from their
// collections in one go; the deletions are recorded in the document's history.
using System;
using Nevron.Dom;

namespace Nevron.Diagram.Batches
{
    public class NBatchDelete
    {
        private readonly NDocument _document;
        private readonly NNodeList _nodes;

        public NBatchDelete(NDocument document, NNodeList nodes)
        {
            _document = document;
            _nodes = nodes;
        }

        public NTransactionResult Delete(bool selectedOnly)
        {
            var result = new NTransactionResult("Delete");
            // the removals are a transaction of their own (in a cut, the cut's first operation)
            _document.StartTransaction("Delete");
            foreach (INNode node in _nodes)
            {
                try
                {
                    (node.ParentNode as NDiagramElementCollection)?.RemoveChild(node);
                }
                catch (Exception exception)
                {
                    result.LogError(exception);
                    result.Status = TransactionResultStatus.Failed;
                }
            }
            _document.Commit();
            return result;
        }
    }
}
