namespace Evsatro.Utilities.Print
{
    using System;
    using System.Collections.Generic;
    using _3S.ElreVia.Core.Printing;

    /// <summary>
    /// Prints a list of objects IPrintableObject.
    /// </summary>
    public class PrintJob : IPrintPainterEx
    {
        /// <summary>
        /// Objects print in list order, one index at a time.
        /// </summary>
        private List<IPrintableObject> _objectCollection;
        private bool _isPrinting;
        private int _pageCount;
        private int _currentObjectIndex;
        private string _objectName;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintJob"/> class.
        /// </summary>
        /// <param name="objectName">The object name.</param>
        /// <param name="objects">The list of objects.</param>
        public PrintJob(string objectName, IEnumerable<IPrintableObject> objects)
            : this(objectName)
        {
            this._objectCollection.AddRange(objects);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintJob"/> class.
        /// </summary>
        /// <param name="objectName">The object name.</param>
        public PrintJob(string objectName)
        {
            // The list is created here so both constructors start with an empty collection.
            this._objectCollection = new List<IPrintableObject>();
            this._objectName = objectName;
        }

        /// <summary>
        /// Gets a value indicating whether the PrintJob is printing.
        /// </summary>
        public bool IsPrinting
        {
            get { return this._isPrinting; }
        }

        /// <summary>
        /// Gets the current printable object.
        /// </summary>
        private IPrintableObject CurrentObject
        {
            // Valid only while the index is below the count; PrintPage checks this before reading.
            get { return this._objectCollection[this._currentObjectIndex]; }
        }

        /// <summary>
        /// Adds a new printable object to the list.
        /// </summary>
        /// <param name="newObject">The printable object.</param>
        public void Add(IPrintableObject newObject)
        {
            this._objectCollection.Add(newObject);
        }

        /// <summary>
        /// Print the objects page.
        /// </summary>
        /// <param name="ctx">The printansctive context.</param>
        /// <param name="nConsumedHeight">The consumed height for this page.</param>
        /// <returns>True if there are more pages to print.</returns>
        public bool PrintPage(IPrintContext ctx, out int nConsumedHeight)
        {
            // A fresh context per page resets consumed height to zero.
            var context = new PrintContext(ctx);
            nConsumedHeight = 0;
            // Page count is advanced several times per call, so it is not the number of pages
            // printed.
            this._pageCount++;

            // Init this print.
            if (!this.IsPrinting)
            {
                // The first call starts from object zero; the flag is cleared when the run
                // completes, so a later print run starts over.
                this._isPrinting = true;
                this._currentObjectIndex = 0;
                this._pageCount = 1;
            }

            // For each object to print.
            while (this._currentObjectIndex < this._objectCollection.Count)
            {
                // Prints the object.
                var beforePrintHeight = context.ConsumedHeight;
                var hasNextPage = this.CurrentObject.PrintPage(context);
                // Progress is detected by growth of consumed height; an object that asks for
                // another page without drawing anything did not fit.
                var wasPrinted = beforePrintHeight < context.ConsumedHeight;

                // If the object continues on a next page.
                if (hasNextPage == true)
                {
                    // If cannot fit on page.
                    if (wasPrinted == false && beforePrintHeight == 0 && this._pageCount > 1)
                    {
                        // An object that cannot place anything on a fresh page would loop forever,
                        // so this stops the job; an empty first page is tolerated.
                        throw new NotEngouhHeightException(this._objectName);
                    }

                    this._pageCount++;
                    // The current object is kept, so the next page resumes it.
                    nConsumedHeight = context.ConsumedHeight;
                    return true;
                }
                else
                {
                    // Print next item.
                    this._currentObjectIndex++;
                }
            }

            this._pageCount++;
            this._isPrinting = false;
            nConsumedHeight = context.ConsumedHeight;
            // False tells the caller every object is done.
            return false;
        }
    }
}
