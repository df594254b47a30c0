/*
 * Lays a table of string rows out over one or more printed pages. PrintPage is called once per
 * page: it draws the header and then as many data rows as fit below ctx.ConsumedHeight. It returns
 * true while rows remain and false once the last row is drawn. The first call of a run measures
 * all cells to fix column widths, and _currentRowIndex, _pageCount and _startConsumedHeight carry
 * progress between calls. Rows must be given through the four-argument constructor or SetupData
 * before printing.
 */
namespace Evsatro.Utilities.Print
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Printing;

#pragma warning disable S3604, SA1129

  [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
  public class PrintTable : IPrintableObject, IDisposable
  {
    private const int PaddingLeft = 3;
    private const int PaddingRight = 3;
    private const int TotalHorizontalPadding = PaddingLeft + PaddingRight;

    private const int PaddingTop = 3;
    private const int PaddingBottom = 3;
    private const int TotalVerticalPadding = PaddingTop + PaddingBottom;

    /// <summary>
    /// Extra width kept free at the right edge: it is added to the last column's measured width and
    /// taken off each row's width, so the outer border stays inside the page.
    /// </summary>
    private const int BorderLimit = 4;

    private static readonly Size PaddingSize = new Size(TotalHorizontalPadding, TotalVerticalPadding);
    private static readonly Size UpperLeftCornerOffset = new Size(PaddingLeft, PaddingTop);

    private readonly string[] _headerColumnsName;
    /// <summary>
    /// Per-column width rule: -1 fits the widest header or data text, a positive value is a fixed
    /// width that gets padding added, and 0 shares the page width left over by the other columns.
    /// </summary>
    private readonly int[] _headerColumnsSize;

    private PrintOption _printOption;
    private bool _isPrinting = false;
    /// <summary>
    /// Index of the next data row to print; it survives between PrintPage calls, so each page
    /// resumes where the last one stopped.
    /// </summary>
    private int _currentRowIndex = 0;
    private List<string[]> _data;
    private int[] _columnsSize;
    private string _objectName;
    /// <summary>
    /// Pages begun in the current run; 1 marks the first page, where running out of height moves
    /// the table on instead of throwing.
    /// </summary>
    private int _pageCount = 0;
    private int _startConsumedHeight = 0;

    public PrintTable(string objectName, string[] headerColumnsName, int[] headerColumnsSize, IEnumerable<string[]> data)
        : this(objectName, headerColumnsName, headerColumnsSize)
    {
      this.SetupData(data);
    }

    /// <summary>
    /// objectName must be non-empty and is passed to the width and height exceptions; the header
    /// arrays are kept as the given references.
    /// </summary>
    public PrintTable(string objectName, string[] headerColumnsName, int[] headerColumnsSize)
    {
      if (string.IsNullOrEmpty(objectName))
      {
        throw new ArgumentException("The parameter cannot be null or empty.", nameof(objectName));
      }

      this._headerColumnsName = headerColumnsName;
      this._headerColumnsSize = headerColumnsSize;
      this._objectName = objectName;
    }

    public bool IsPrinting
    {
      get => this._isPrinting;
      private set => this._isPrinting = value;
    }

    private PrintOption Option
    {
      get
      {
        if (this._printOption == null)
        {
          this._printOption = new PrintOption();
        }

        return this._printOption;
      }
    }

    public void Dispose()
    {
      // Dispose of the managed and unmanaged resources
      this.Dispose(true);

      // Tell the GC that the Dispose method was called and it doesn't need to call the finalizer
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Copying the rows and clearing _isPrinting makes the next PrintPage restart from row 0, with
    /// widths measured against the new data.
    /// </summary>
    public void SetupData(IEnumerable<string[]> data)
    {
      this._data = new List<string[]>(data);
      this._isPrinting = false;
    }

    public bool PrintPage(PrintContext ctx)
    {
      if (!this.IsPrinting)
      {
        this.StartPrinting(ctx);
      }

      this._startConsumedHeight = ctx.ConsumedHeight;
      this._pageCount++;

      // If the header fits, a true result from PrintRows means the page filled while rows remain.
      // If the header does not fit, the first page returns true to defer the table, since content
      // above it may have taken the space. Any later page throws, because a fresh page cannot hold
      // even the header.
      if (this.PrintRow(ctx, this._headerColumnsName, true, false))
      {
        if (this.PrintRows(ctx))
        {
          return true;
        }
      }
      else
      {
        if (this._pageCount == 1)
        {
          return true;
        }

        throw new NotEngouhHeightException(this._objectName);
      }

      // All rows are drawn; clearing IsPrinting makes the next call start a new run with fresh
      // measurements.
      this.IsPrinting = false;
      return false;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this._printOption != null)
        {
          this._printOption.Dispose();
          this._printOption = null;
        }
      }
    }

    /// <summary>
    /// Raises each column's running maximum to this row's text width plus horizontal padding, plus
    /// BorderLimit in the last column. The row needs at least as many cells as there are header
    /// columns.
    /// </summary>
    private static void SetMaximunColumnsWidth(float[] maxColumnsWidth, string[] rowData, Graphics graphics, Font font)
    {
      for (int i = 0; i < maxColumnsWidth.Length; ++i)
      {
        bool addLastColumnPadding = i == maxColumnsWidth.Length - 1;

        SizeF size = graphics.MeasureString(rowData[i], font);

        int lastColumnPadding = addLastColumnPadding ? BorderLimit : 0;
        maxColumnsWidth[i] = Math.Max(maxColumnsWidth[i], size.Width + TotalHorizontalPadding + lastColumnPadding);
      }
    }

    private static void SetMaximunColumnsWidth(float[] maxColumnsWidth, IEnumerable<string[]> data, Graphics graphics, Font font)
    {
      foreach (string[] rowData in data)
      {
        SetMaximunColumnsWidth(maxColumnsWidth, rowData, graphics, font);
      }
    }

    /// <summary>
    /// Throws when fixed and fitted columns alone exceed the page width. Otherwise it starts a run
    /// at row 0 and page 0, which PrintPage raises to 1 right after.
    /// </summary>
    private void StartPrinting(PrintContext ctx)
    {
      if (!this.SetColumnsSize(ctx))
      {
        throw new NotEngouhWidthException(this._objectName);
      }

      this.IsPrinting = true;
      this._currentRowIndex = 0;
      this._pageCount = 0;
    }

    private bool PrintRows(PrintContext ctx)
    {
      int i = 0;
      while (this._currentRowIndex < this._data.Count)
      {
        // i counts rows tried on this page, so shading restarts with an even row on every page.
        bool isEven = (i++ % 2) == 0;
        if (!this.PrintRow(ctx, this._data[this._currentRowIndex], false, isEven))
        {
          // The page's first data row did not fit. On the first page the header just drawn is
          // painted out, so header and rows move on together. A later page throws, since a whole
          // page cannot hold the header and one row. Either way, true means rows remain.
          if (i == 1)
          {
            if (this._pageCount == 1)
            {
              this.RollBackPrint(ctx);
            }
            else
            {
              throw new NotEngouhHeightException(this._objectName);
            }
          }

          return true;
        }
        else
        {
          this._currentRowIndex++;
        }
      }

      return false;
    }

    /// <summary>
    /// Paints white over everything drawn since _startConsumedHeight across the page width, and
    /// gives that height back to ctx.
    /// </summary>
    private void RollBackPrint(PrintContext ctx)
    {
      Rectangle rect = ctx.PageRect;
      rect.Y += this._startConsumedHeight;
      rect.Size = new Size(ctx.PageRect.Width, ctx.ConsumedHeight - this._startConsumedHeight);
      ctx.Graphics.FillRectangle(this.Option.WhiteBrush, rect);

      ctx.ConsumedHeight = this._startConsumedHeight;
      this._startConsumedHeight = 0;
    }

    /// <summary>
    /// Example on a 600-wide page with sizes {-1, 100, 0, 0}: a widest measure of 50 (padding
    /// already in) gives 50 + 6 = 56, and the fixed column gives 106, for a total of 162. Each 0
    /// column then gets (600 - 162) / 2 = 219, with the remainder dropped. Returns false when
    /// fitted and fixed columns exceed the page width. Both header arrays must have the same
    /// length.
    /// </summary>
    private bool SetColumnsSize(PrintContext ctx)
    {
      int columnCount = this._headerColumnsName.Length;
      var maxColumnsWidth = new float[columnCount];
      SetMaximunColumnsWidth(maxColumnsWidth, this._headerColumnsName, ctx.Graphics, this.Option.HeaderFont);
      SetMaximunColumnsWidth(maxColumnsWidth, this._data, ctx.Graphics, this.Option.HeaderFont);

      this._columnsSize = new int[columnCount];
      int dynamicSizeColumnCount = 0;
      int totalColumnsWidth = 0;
      for (int i = 0; i < this._headerColumnsSize.Length; ++i)
      {
        if (this._headerColumnsSize[i] == -1)
        {
          this._columnsSize[i] = (int)maxColumnsWidth[i] + TotalHorizontalPadding;
          totalColumnsWidth += this._columnsSize[i];
        }
        else if (this._headerColumnsSize[i] > 0)
        {
          this._columnsSize[i] = this._headerColumnsSize[i] + TotalHorizontalPadding;
          totalColumnsWidth += this._columnsSize[i];
        }
        else
        {
          dynamicSizeColumnCount++;
        }
      }

      if (totalColumnsWidth > ctx.PageRect.Width)
      {
        return false;
      }

      if (dynamicSizeColumnCount == 0)
      {
        return true;
      }

      int newColumnWidth = (ctx.PageRect.Width - totalColumnsWidth) / dynamicSizeColumnCount;
      for (int i = 0; i < this._headerColumnsSize.Length; ++i)
      {
        if (this._headerColumnsSize[i] == 0)
        {
          this._columnsSize[i] = newColumnWidth;
        }
      }

      return true;
    }

    /// <summary>
    /// Measures every cell first, wrapping text to the column width minus padding (and BorderLimit
    /// in the last column). It returns false before drawing anything if a cell would cross the page
    /// bottom, so a row is never split.
    /// </summary>
    private bool PrintRow(PrintContext ctx, string[] rowData, bool isHeader, bool isEvenRow)
    {
      var font = isHeader ? this.Option.HeaderFont : this.Option.TextFont;
      var foreBrush = isHeader ? this.Option.HeaderBrush : this.Option.TextBrush;
      var backBrush = isHeader ? this.Option.HeaderBackBrush : (isEvenRow ? this.Option.EvenRowBackBrush : this.Option.OddRowBackBrush);

      var location = default(Point);
      location.X = ctx.PageRect.X;
      location.Y = ctx.PageRect.Y + ctx.ConsumedHeight;
      var sizeList = new List<SizeF>();

      // Calculate if all strings fits in one page
      for (int i = 0; i < rowData.Length; ++i)
      {
        bool isLastColumn = i == this._columnsSize.Length - 1;
        int columnWidth = this._columnsSize[i];
        int lastColumnBorderPadding = isLastColumn ? BorderLimit : 0;
        string data = rowData[i];

        SizeF size = ctx.Graphics.MeasureString(
            data,
            font,
            columnWidth - TotalHorizontalPadding - lastColumnBorderPadding); // maximum limit size is specified to set full height of the row

        size += PaddingSize;

        if (location.Y + size.Height > ctx.PageRect.Bottom)
        {
          return false;
        }

        sizeList.Add(size);
      }

      float maxRowHeight = 0;
      foreach (SizeF size in sizeList)
      {
        maxRowHeight = Math.Max(maxRowHeight, size.Height);
      }

      var rowRect = new Rectangle();
      rowRect.X = location.X;
      rowRect.Y = location.Y;
      // The row is as tall as its tallest cell plus vertical padding, and its width leaves
      // BorderLimit free at the right.
      rowRect.Height = (int)maxRowHeight + TotalVerticalPadding;
      rowRect.Width = ctx.PageRect.Width - BorderLimit;

      // Fill the back color
      ctx.Graphics.FillRectangle(backBrush, rowRect);
      ctx.Graphics.DrawRectangle(this.Option.LinePen, rowRect);

      Point columnLocation = rowRect.Location;
      var textUpperLeft = columnLocation + UpperLeftCornerOffset;

      for (int i = 0; i < rowData.Length; ++i)
      {
        int columnWidth = this._columnsSize[i];
        var data = rowData[i];
        var size = sizeList[i];

        // Each cell's text goes in a box of its measured size at the padded corner, and a vertical
        // line marks the column's right edge.
        var rect = new Rectangle(textUpperLeft, size.ToSize());
        var next = columnLocation + new Size(columnWidth, 0);
        var nextDown = next + new Size(0, rowRect.Height);

        ctx.Graphics.DrawString(data, font, foreBrush, rect);
        ctx.Graphics.DrawLine(this.Option.LinePen, next, nextDown);

        textUpperLeft.X += columnWidth;
        columnLocation.X += columnWidth;
      }

      ctx.ConsumedHeight += rowRect.Height;
      return true;
    }

    /// <summary>
    /// Owns the GDI+ fonts, brushes and pen for the table: shaded header and odd-row backgrounds,
    /// and white even rows.
    /// </summary>
    private class PrintOption : IDisposable
    {
      private Font _textFont;
      private Font _headerFont;
      private Brush _textBrush;
      private Brush _headerBrush;
      private Brush _headerBackBrush;
      private Brush _evenRowBackBrush;
      private Brush _oddRowBackBrush;
      private Brush _blackBrush;
      private Brush _whiteBrush;
      private Pen _linePen;

      [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "TODO: Fix and remove this when possible.")]
      public PrintOption()
      {
        this._textFont = new Font(FontFamily.GenericSansSerif, 8);
        this._headerFont = new Font(FontFamily.GenericSansSerif, 10);
        this._whiteBrush = new SolidBrush(Color.White);
        this._blackBrush = new SolidBrush(Color.Black);
        this._textBrush = new SolidBrush(Color.Black);
        this._headerBrush = new SolidBrush(Color.Black);
        this._headerBackBrush = new SolidBrush(Color.FromArgb(0xff, 128, 128, 128));
        this._evenRowBackBrush = new SolidBrush(Color.White);
        this._oddRowBackBrush = new SolidBrush(Color.FromArgb(0xff, 0xd8, 0xd8, 0xd8));
        this._linePen = new Pen(new SolidBrush(Color.Black));
      }

      public Font TextFont => this._textFont;

      public Font HeaderFont => this._headerFont;

      public Brush TextBrush => this._textBrush;

      public Brush HeaderBrush => this._headerBrush;

      public Brush HeaderBackBrush => this._headerBackBrush;

      public Brush EvenRowBackBrush => this._evenRowBackBrush;

      public Brush OddRowBackBrush => this._oddRowBackBrush;

      public Pen LinePen => this._linePen;

      public Brush BlackBrush => this._blackBrush;

      public Brush WhiteBrush => this._whiteBrush;

      /// <summary>
      /// Each member is disposed and nulled behind a null check, so a second call skips members
      /// already released.
      /// </summary>
      public void Dispose()
      {
        if (this._textFont != null)
        {
          this._textFont.Dispose();
          this._textFont = null;
        }

        if (this._headerFont != null)
        {
          this._headerFont.Dispose();
          this._headerFont = null;
        }

        if (this._textBrush != null)
        {
          this._textBrush.Dispose();
          this._textBrush = null;
        }

        if (this._headerBrush != null)
        {
          this._headerBrush.Dispose();
          this._headerBrush = null;
        }

        if (this._headerBackBrush != null)
        {
          this._headerBackBrush.Dispose();
          this._headerBackBrush = null;
        }

        if (this._evenRowBackBrush != null)
        {
          this._evenRowBackBrush.Dispose();
          this._evenRowBackBrush = null;
        }

        if (this._oddRowBackBrush != null)
        {
          this._oddRowBackBrush.Dispose();
          this._oddRowBackBrush = null;
        }

        if (this._blackBrush != null)
        {
          this._blackBrush.Dispose();
          this._blackBrush = null;
        }

        if (this._whiteBrush != null)
        {
          this._whiteBrush.Dispose();
          this._whiteBrush = null;
        }

        if (this._linePen != null)
        {
          this._linePen.Dispose();
          this._linePen = null;
        }

        GC.SuppressFinalize(this);
      }
    }
  }
}
