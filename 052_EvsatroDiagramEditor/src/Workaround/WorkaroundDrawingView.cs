using System;
using System.Windows.Forms;
using Nevron.Dom;
using Nevron.GraphicsCore;
using Nevron.Diagram;
using Nevron.Diagram.WinForm;
using Nevron.Diagram.WinForm.Collections;
using Nevron.Diagram.Collections;
using Nevron.Diagram.Shapes2D;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.DiagramEditor.Workaround
{
    public class WorkaroundDrawingView : NDrawingView
    {
        public WorkaroundDrawingView()
        {
        }

        #region Overrides
      
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General exception catching is appropriate here")]
        public override NTransactionResult Cut(NNodeList elements)
        {
            // Cut returns this result in every case; the caller checks Status to tell canceled,
            // failed and completed cuts apart.
            NTransactionResult result = new NTransactionResult(NDR.TransactionCut);
            
            //determine whether the view can perform a cut
            if (!CanCut(elements))
            {
                result.Status = TransactionResultStatus.Canceled;
            }
            else
            {
                //we put all cut logic in a single transaction, so
                //that we have single undo/redo for all steps: copying
                //the elements and deleting them from the document
                Document.StartTransaction(NDR.TransactionCut);

                //catch unhandled exceptions
                try
                {
                    //copy the elements to the clipboard
                    NDrawingDataObject.SetOnClipboard(new NDrawingDataObject(Document, elements));

                    //delete the copied elements
                    Nevron.Diagram.Batches.NBatchDelete batchDelete = new Nevron.Diagram.Batches.NBatchDelete(Document, elements);
                    // Combining merges the delete outcome into the cut result so that errors
                    // raised while deleting are reported to the caller.
                    result.Combine(batchDelete.Delete(false), false);

                    // Commit has to follow both the clipboard copy and the delete, or the two
                    // steps would not share one undo entry.
                    Document.Commit();
                }
                catch (Exception e)
                {
                    //rollback the transaction
                    Document.Rollback();
                    // The rollback undoes any partial delete, but the clipboard keeps whatever was
                    // copied to it before the failure.
                    result.LogError(e);
                    result.Status = TransactionResultStatus.Failure;
                }
            }

            return result;
        }        

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkaroundDrawingView));
            this.SuspendLayout();
            this.DesignTimeState = ((Nevron.Diagram.NBinaryState)(resources.GetObject("$this.DesignTimeState")));
            this.ResumeLayout(false);

        }
        #endregion
    }
}
