/*
 * Replaces the drawing view's cut so that the clipboard copy and the delete happen inside one
 * document transaction, with the outcome reported through the returned result.
 */
#region namespaces

using System;
using System.ComponentModel;
using Nevron.Diagram;
using Nevron.Diagram.Batches;
using Nevron.Diagram.WinForm;
using Nevron.Dom;

#endregion

namespace Evsatro.DiagramEditor.Base.Workaround
{
    public class WorkaroundDrawingView : NDrawingView
    {
        public WorkaroundDrawingView() : base()
        {
        }

        public override NTransactionResult Cut(NNodeList elements)
        {
            NTransactionResult retVal = new NTransactionResult(NDR.TransactionCut);

            // When the elements cannot be cut, the result is marked canceled and no transaction is
            // started.
            if (!CanCut(elements))
            {
                retVal.Status = TransactionResultStatus.Canceled;
                return retVal;
            }

            Document.StartTransaction(NDR.TransactionCut);

            try
            {
                // The clipboard object is built before the delete, while the elements are still
                // part of the document.
                NDrawingDataObject.SetOnClipboard(new NDrawingDataObject(this.Document, elements));

                NBatchDelete batchDelete = new NBatchDelete(this.Document, elements);
                retVal.Combine(batchDelete.Delete(false), false);

                Document.Commit();
            }
            catch (Exception exception)
            {
                // Any exception undoes the transaction's changes and is logged on the result,
                // which is marked failed instead of the exception propagating.
                Document.Rollback();

                retVal.LogError(exception);
                retVal.Status = TransactionResultStatus.Failed;
            }

            return retVal;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkaroundDrawingView));
            this.SuspendLayout();
            // 
            // $this
            // 
            this.DesignTimeState = ((Nevron.Diagram.NBinaryState)(resources.GetObject("$this.DesignTimeState")));
            this.ResumeLayout(false);
        }
        #endregion
    }
}
