using System;
using System.Drawing;
using System.Diagnostics;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// Ziel der Übung: wiederkehrende Transformationsberechnungen
	/// auf elegante Weise zu ersetzen.
	/// </summary>
	internal class TransformationHelper
	{
		/// <summary>
		/// The transform is x' = x * _dXMul / _dXDiv + _dXOffset (likewise for Y); scale is kept as
		/// a numerator/denominator pair so Pop can undo Push by division.
		/// </summary>
		private double _dXOffset, _dYOffset;
		private double _dXMul, _dYMul;
		private double _dXDiv, _dYDiv;

		/// <summary>
		/// Konstruiert den Default
		/// </summary>
		public TransformationHelper()
		{
			Reset ();
		}

		/// <summary>
		/// Verändert die Transformation so, dass bei der nächsten Transformation
		/// das Child-Object in das angegebene Rectangle abgebildet wird.
		/// </summary>
		public void Push(Point ptMother, Rectangle rPosition, 
			TransformationFlags flags, int iFrameWidth)
		{
			// Set even when ptMother has a zero side and nothing else changes, so transform calls
			// stop taking the untransformed shortcut.
			_bTransformed = true;
			// A zero mother width or height would make a divisor zero, so such a push leaves scale
			// and offset untouched; Pop checks the same condition to stay symmetric.
			if (ptMother.X != 0 && ptMother.Y != 0)
			{
				Child c = new Child(rPosition);
				int iFrameCorrectionOffset, iFrameCorrectionSize;
				GetFrameShiftCorrections(iFrameWidth, out iFrameCorrectionOffset, out iFrameCorrectionSize);

				// Haupthack zum Ausgleich der Drawrectangle - Zeichenanomalien.
				if (c.mX - c.nX == iFrameCorrectionSize || c.mY - c.nY == iFrameCorrectionSize)
				{
					c.mX += 1;
					c.mY += 1;
				}

				// The offset uses the parent's scale, so it must be updated before the multipliers
				// below are changed.
				_dXOffset = _dXOffset + c.nX * _dXMul / _dXDiv + iFrameCorrectionOffset;
				_dYOffset = _dYOffset + c.nY * _dYMul / _dYDiv + iFrameCorrectionOffset;

				if ((flags & TransformationFlags.Fixed) == 0)
				{
					if ((flags & TransformationFlags.Isotropic) != 0)
					{
						// These are double divisions; the smaller of the two child/mother ratios
						// is used for both axes so the child keeps its aspect ratio and fits
						// inside.
						if ((c.mX - c.nX) / ptMother.X <= (c.mY - c.nY) / ptMother.Y)
						{
							_dXMul = (c.mX - c.nX - iFrameCorrectionSize) * _dXMul;
							_dXDiv = ptMother.X * _dXDiv;
							_dYMul = (c.mX - c.nX - iFrameCorrectionSize) * _dYMul;
							_dYDiv = ptMother.X * _dYDiv;
						}
						else
						{
							_dXMul = (c.mY - c.nY - iFrameCorrectionSize) * _dXMul;
							_dXDiv = ptMother.Y * _dXDiv;
							_dYMul = (c.mY - c.nY - iFrameCorrectionSize) * _dYMul;
							_dYDiv = ptMother.Y * _dYDiv;
						}
					}
					else
					{
						_dXMul = (c.mX - c.nX - iFrameCorrectionSize) * _dXMul;
						_dXDiv = ptMother.X * _dXDiv;

						_dYMul = (c.mY - c.nY - iFrameCorrectionSize) * _dYMul;
						_dYDiv = ptMother.Y * _dYDiv;
					}
				}
			}
		}

		/// <summary>
		/// For width 3: offset (3+1)/2 = 2 and size 4; width 0 or negative gives no correction.
		/// </summary>
		private void GetFrameShiftCorrections(int iFrameWidth, out int iFrameCorrectionOffset, out int iFrameCorrectionSize)
		{
			if (iFrameWidth < 1)
			{
				iFrameCorrectionOffset = 0;
				iFrameCorrectionSize = 0;
				return;
			}
			iFrameCorrectionOffset = (iFrameWidth + 1) / 2; // Aufrunden
			iFrameCorrectionSize = iFrameWidth + 1;
		}

		/// <summary>
		/// Invertierung zu Push;
		/// </summary>
		public void Pop(Point ptMother, Rectangle rPosition,
			TransformationFlags flags, int iFrameWidth)
		{
			if (ptMother.X != 0 && ptMother.Y != 0)
			{
				Child c = new Child(rPosition);
				int iFrameCorrectionOffset, iFrameCorrectionSize;
				GetFrameShiftCorrections(iFrameWidth, out iFrameCorrectionOffset, out iFrameCorrectionSize);

				// Haupthack zum Ausgleich der Drawrectangle - Zeichenanomalien.
				if (c.mX - c.nX == iFrameCorrectionSize || c.mY - c.nY == iFrameCorrectionSize)
				{
					c.mX += 1;
					c.mY += 1;
				}

				// Scale is undone first so that the offset below is removed with the parent's
				// scale, the same scale Push used to add it.
				if ((flags & TransformationFlags.Fixed) == 0)
				{
					if ((flags & TransformationFlags.Isotropic) != 0)
					{
						if ((c.mX - c.nX) / ptMother.X <= (c.mY - c.nY) / ptMother.Y)
						{
							_dXMul /= (c.mX - c.nX - iFrameCorrectionSize);
							_dXDiv /= ptMother.X;
							_dYMul /= (c.mX - c.nX - iFrameCorrectionSize);
							_dYDiv /= ptMother.X;
						}
						else
						{
							_dXMul /= (c.mY - c.nY - iFrameCorrectionSize);
							_dXDiv /= ptMother.Y;
							_dYMul /= (c.mY - c.nY - iFrameCorrectionSize);
							_dYDiv /= ptMother.Y;
						}
					}
					else
					{
						_dXMul /= (c.mX - c.nX - iFrameCorrectionSize);
						_dXDiv /= ptMother.X;

						_dYMul /= (c.mY - c.nY - iFrameCorrectionSize);
						_dYDiv /= ptMother.Y;
					}
				}
				// Push and Pop must be called in matching nested pairs with identical arguments;
				// otherwise offset and scale drift.
				_dXOffset = _dXOffset - c.nX * _dXMul / _dXDiv - iFrameCorrectionOffset;
				_dYOffset = _dYOffset - c.nY * _dYMul / _dYDiv - iFrameCorrectionOffset;
			}
		}

		/// <summary>
		/// Setzt die Transformation auf Anfangswerte zurück
		/// </summary>
		public void Reset()
		{
			_dXOffset = _dYOffset = 0;
			_dXMul = _dXDiv = _dYMul = _dYDiv = 1;
			_bTransformed = false;
		}

		/// <summary>
		/// Wende Transformation auf angegebenes Rectangle an.
		/// </summary>
		/// <param name="rectOrg">Rohe Rectangle</param>
		/// <returns>Transformierte Rectangle</returns>
		/// <remarks>Minimale Codestrecke wenn keine Transformation stattgefunden hat (s. _bTransformed)</remarks>
		public Rectangle TransformRectangle(Rectangle rectOrg)
		{
			if (_bTransformed)
			{
				// FromLTRB is used so transformed right/bottom become edges and width/height
				// follow from the rounding of each edge.
				return Rectangle.FromLTRB(TransformIntX(rectOrg.Left), TransformIntY(rectOrg.Top), 
					TransformIntX(rectOrg.Right), TransformIntY(rectOrg.Bottom));
			}
			return rectOrg;
		}

		/// <summary>
		/// Wende Transformation auf angegebenes Rectangle an.
		/// </summary>
		/// <param name="rectOrg">Rohe Rectangle</param>
		/// <returns>Transformierte Rectangle</returns>
		public RectangleF TransformRectangle(RectangleF rectOrg)
		{
			if (_bTransformed)
			{
				return RectangleF.FromLTRB(
					TransformFloatX(rectOrg.Left), TransformFloatY(rectOrg.Top),
					TransformFloatX(rectOrg.Right), TransformFloatY(rectOrg.Bottom));
			}
			return rectOrg;
		}

		public Rectangle TransformRectangleExact(Rectangle rectOrg)
		{
			if (_bTransformed)
			{
				// Adds one to right and bottom so the rectangle includes its last pixel row and
				// column.
				return Rectangle.FromLTRB(TransformIntX(rectOrg.Left), TransformIntY(rectOrg.Top),
					TransformIntX(rectOrg.Right) + 1, TransformIntY(rectOrg.Bottom) + 1);
			}
			return rectOrg;
		}

		/// <summary>
		/// Wendet die aktuelle Transformation auf angegebenen
		/// Point an.
		/// </summary>
		/// <param name="pointsOrg">Point</param>
		/// <returns>Transformierter Point</returns>
		public Point[] TransformPoints(Point[] pointsOrg)
		{
			if (pointsOrg == null)
			{
				throw new ArgumentNullException("pointsOrg");
			}
			if (_bTransformed)
			{
				Point[] aPoints = new Point[pointsOrg.Length];
				for (int i = 0; i<aPoints.Length; ++i)
				{
					aPoints[i].X = TransformIntX(pointsOrg[i].X);
					aPoints[i].Y = TransformIntY(pointsOrg[i].Y);
				}
				return aPoints;
			}
			// Without an active transform the caller's array itself is returned, not a copy.
			return pointsOrg;
		}

		/// <summary>
		/// Wendet die aktuelle Transformation auf angegebenen
		/// Point an.
		/// </summary>
		/// <param name="pointsOrg">Point</param>
		/// <returns>Transformierter Point</returns>
		public PointF[] TransformPoints(PointF[] pointsOrg)
		{
			if (pointsOrg == null)
			{
				throw new ArgumentNullException("pointsOrg");
			}
			if (_bTransformed)
			{
				PointF[] aPoints = new PointF[pointsOrg.Length];
				for (int i=0; i<aPoints.Length; ++i)
				{
					aPoints[i].X = TransformFloatX(pointsOrg[i].X);
					aPoints[i].Y = TransformFloatY(pointsOrg[i].Y);
				}
				return aPoints;
			}
			return pointsOrg;
		}

		/// <summary>
		/// Transformiert Integer.
		/// </summary>
		/// <param name="iOrg">Rohe Koordinate</param>
		/// <returns>Transformierte Koordinate</returns>
		public int TransformInt(int iOrg)
		{
			// Scales a length, not a position: no offset is added, and only the Y factor is used
			// because it may stand for either direction; for isotropic transforms both factors are
			// equal.
			return ((int) (TransformDoubleYWithoutOffset(iOrg) + 0.5)); // wegen möglicher Benutzung in X- oder Y-Richtung
		}
		/// <summary>
		/// Transformiert Double
		/// </summary>
		/// <param name="dOrg">Rohe Koordinate</param>
		/// <returns>Transformierte Koordinate</returns>
		public double TransformDouble(double dOrg)
		{
			return TransformDoubleYWithoutOffset(dOrg);
		}

		/// <summary>
		/// Gibt den aktuellen Faktor zurück, der gerade bei der Transformation
		/// auf X-Koordinaten wirkt.
		/// </summary>
		public float HorizontalScaleFactor
		{
			get
			{
				Debug.Assert(_dXDiv != 0);
				return (float) (_dXMul / _dXDiv);
			}
		}

		/// <summary>
		/// Gibt den aktuellen Faktor zurück, der gerade bei der Transformation
		/// auf Y-Koordinaten wirkt.
		/// </summary>
		public float VerticalScaleFactor
		{
			get
			{
				Debug.Assert(_dYDiv != 0);
				return (float) (_dYMul / _dYDiv);
			}
		}

		private int TransformIntX(int i)
		{
			// Adding 0.5 before truncation rounds halves up for non-negative values; negative
			// values round toward zero.
			return (int) (TransformDoubleX(i) + 0.5);
		}

		private int TransformIntY(int i)
		{
			return (int) (TransformDoubleY(i) + 0.5);
		}

		private double TransformDoubleX(double d)
		{
			return d * _dXMul / _dXDiv + _dXOffset;
		}

		private double TransformDoubleY(double d)
		{
			return d * _dYMul / _dYDiv + _dYOffset;
		}

		private float TransformFloatX(float d)
		{
			return (float) TransformDoubleX(d);
		}

		private float TransformFloatY(float d)
		{
			return (float) TransformDoubleY(d);
		}

		private double TransformDoubleXWithoutOffset(double d)
		{
			return d * _dXMul / _dXDiv;
		}

		private double TransformDoubleYWithoutOffset(double d)
		{
			return d * _dYMul / _dYDiv;
		}

		/// <summary>
		/// Enum zum Setzen des gewünschten Transformationsmodus.
		/// </summary>
		[Flags]
		public enum TransformationFlags
		{
			Anisotropic		= 0x0000,
			Fixed			= 0x0001,
			Isotropic		= 0x0002,
			/// <summary>
			/// Equals Fixed | Isotropic, so it passes as Fixed and the scale stays unchanged.
			/// </summary>
			Scrollable		= 0x0003
		}

		private bool _bTransformed = false;

		/// <summary>
		/// Randparameter eines Childs, aus dem umgebenden Rectangle bestimmt.
		/// </summary>
		private struct Child
		{
			public double nX, nY;
			public double mX, mY;

			/// <summary>
			/// Normalizes so n is the lower and m the higher coordinate even for rectangles with
			/// negative width or height.
			/// </summary>
			public Child(Rectangle rPosition)
			{	
				nX = Math.Min(rPosition.Left, rPosition.Right);	
				mX = Math.Max(rPosition.Left, rPosition.Right);	
				nY = Math.Min(rPosition.Top, rPosition.Bottom);	
				mY = Math.Max(rPosition.Top, rPosition.Bottom);	
			}
		}
	}
}
