/*
 * Prints one block of text below the height already used on the page. It measures the text, shifts
 * it horizontally for centre or right alignment, draws it and moves ConsumedHeight down by its
 * height.
 */
namespace Evsatro.Utilities.Print
{
  using System.Drawing;
  using System.Drawing.Printing;

  public class PrintText : IPrintableObject
  {
    private string _text;
    private Font _textFont;
    private Brush _textBrush;
    private ContentAlignment _textAlign;

#pragma warning disable S3604, SA1129

    public PrintText(string text, Font textFont, Brush textBrush, ContentAlignment textAlign = ContentAlignment.TopLeft)
    {
      this._text = text;
      this._textFont = textFont;
      this._textBrush = textBrush;
      this._textAlign = textAlign;
    }

    public bool PrintPage(PrintContext ctx)
    {
      var size = ctx.Graphics.MeasureString(this._text, this._textFont).ToSize();
      var align = this._textAlign;
      // Only the horizontal part of the alignment is used: top, middle and bottom variants all
      // draw at the current consumed height.
      bool isCenter = (align == ContentAlignment.TopCenter) || (align == ContentAlignment.MiddleCenter) || (align == ContentAlignment.BottomCenter);
      bool isRight = (align == ContentAlignment.TopRight) || (align == ContentAlignment.MiddleRight) || (align == ContentAlignment.BottomRight);

      var pageSize = ctx.PageRect;
      pageSize.Y += ctx.ConsumedHeight;
      pageSize.Height = size.Height;

      // Returns true without drawing or using height when the text would run past the page bottom;
      // false means it has been drawn.
      if (pageSize.Bottom > ctx.PageRect.Bottom)
      {
        return true;
      }

      var rect = new Rectangle(pageSize.Location, size);

      if (isCenter)
      {
        // Left and right positions are measured from PageRect.X.
        rect.X = pageSize.X + ((pageSize.Width - size.Width) / 2);
      }
      else if (isRight)
      {
        rect.X = pageSize.X + pageSize.Width - size.Width;
      }

      ctx.Graphics.DrawString(this._text, this._textFont, this._textBrush, rect.Location);
      ctx.ConsumedHeight += size.Height;

      return false;
    }
  }
}
