/*
 * Keeps a visual element editor's zoom, painting and input consistent. Setting ZoomFactor rescales
 * the hosted child controls and browser documents, saves the factor and raises ZoomFactorChanged.
 * OnPaint then draws either through the online renderer or through the offline element list, with
 * the canvas-to-control matrix applied. When a paint detects scrolling, it realigns the native
 * controls and reapplies zoom to browser controls still marked as not zoomed. Online, key and
 * mouse input goes into _eventQueue under _eventLock and is run on the primary thread. Offline,
 * keys edit the selection directly: Space opens text editing, Tab moves the selection, and arrows
 * move the selected elements.
 */
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.VisualElem;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PELTELOR.ElreVia.VisualStyle;
using PELTELOR.ElreVia.VisualObject;
using SD = System.Drawing;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualElemRepository;
using OEPrototyping;
using OEPrototyping.InputAssistant;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.Core.WindowFactory;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.ObjectManagerUtilities;
using PELTELOR.ElreVia.LibManObject;
using PELTELOR.ElreVia.OnlineExpressionInterpreter;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.DataSourceObject;
using PELTELOR.ElreVia.UnitConversionObject;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisuElems;
using PELTELOR.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.VisualEditor
{
    #region VisualEditor
    /// <summary>
    /// The VisualEditor is used to display and edit VisualElements.
    /// </summary>
    public partial class VisualEditor : UserControl,
        IVisualEditor2, IVisualEditor3, PELTELOR.ElreVia.PropertyView.IPropertyViewModelProvider4, PELTELOR.ElreVia.PropertyView.IPropertyViewModelProvider3
    {

        #region Open Controls

        /// <summary>
        /// Applies the current zoom factor to the document of a browser control.
        /// </summary>
        /// <param name="control">The browser control.</param>
        /// <returns>True if the zoom could be set.</returns>
        public bool SetZoomOnBrowserControl(Control control)
        {
            // Only ActiveX-hosted controls are treated as browsers; any other control returns
            // false without being touched.
            if (control is AxHost)
            {
                // Builds a CSS zoom rule from the factor, truncated to a whole percent; for
                // example 1.25 gives "zoom:125%;" and 0.333 gives "zoom:33%;".
                string strZoom = string.Format("zoom:{0}%;", (int)(_fZoomFactor * 100f));
                try
                {
                    // Late-bound access to the hosted object's Document.Body.Style; any member
                    // missing at run time, such as a document that has not loaded yet, throws and
                    // is reported as false.
                    dynamic ocx = ((AxHost)control).GetOcx();
                    ocx.Document.Body.Style.cssText = strZoom;
                }
                catch (Exception)
                {
                    // A false result lets OnPaint keep the control marked as not zoomed so it can
                    // retry later.
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the bounds of the currently open controls according to the zoom factor and
        /// the scroll position.
        /// </summary>
        /// <param name="bOnlyNativeControls">If true, only native (ActiveX) controls are updated.</param>
        public void UpdateOpenControls(bool bOnlyNativeControls)
        {
            // _htCurrentOpenControls maps each open control to its bounds in unzoomed canvas
            // units; entries whose value is not a Rectangle are skipped in both modes.
            if (_htCurrentOpenControls.Count > 0)
            {
                // Start values larger than any expected coordinate, so the first native control's
                // position becomes the minimum.
                int iMinX = 10000;
                int iMinY = 10000;
                // Online this is the client area shifted by the scroll offset; offline it is
                // Rectangle.Empty.
                Rectangle rctVisible = DeriveOnlineCurrentlyVisibleRect();

                foreach (Control control in _htCurrentOpenControls.Keys)
                {
                    object objBounds = _htCurrentOpenControls[control];

                    // Native-only mode is the one used after scrolling; all other control types
                    // are left alone in that mode.
                    if (bOnlyNativeControls)
                    {
                        if (control is AxHost)
                        {
                            // Repaints the ActiveX control even when its bounds are left unchanged
                            // below.
                            control.Invalidate();

                            if (objBounds is Rectangle)
                            {
                                Rectangle rctBounds = (Rectangle)objBounds;
                                // The minimum stored position over the native controls is
                                // collected before the skip test, so skipped controls still count
                                // when deciding whether to clear _bZoomFactorChanged.
                                iMinX = Math.Min(iMinX, rctBounds.X);
                                iMinY = Math.Min(iMinY, rctBounds.Y);

                                // ClientRectangle starts at 0,0 and rctVisible already subtracts
                                // AutoScrollPosition, so online these sums come back to 0. A
                                // control with a non-negative stored position is therefore left in
                                // place unless the zoom has changed.
                                if (rctVisible.X + AutoScrollPosition.X <= rctBounds.X &&
                                    rctVisible.Y + AutoScrollPosition.Y <= rctBounds.Y &&
                                    !_bZoomFactorChanged)
                                {
                                    continue;
                                }

                                // The control is first placed one pixel inside its target on every
                                // side. The full-size SetBounds that follows therefore always
                                // differs from the current bounds.
                                Rectangle rctNew = new Rectangle(
                                    (int)(rctBounds.X * _fZoomFactor + AutoScrollPosition.X) + 1,
                                    (int)(rctBounds.Y * _fZoomFactor + AutoScrollPosition.Y) + 1,
                                    (int)(rctBounds.Width * _fZoomFactor) - 2,
                                    (int)(rctBounds.Height * _fZoomFactor) - 2);
                                control.SetBounds(rctNew.X, rctNew.Y, rctNew.Width, rctNew.Height);

                                // Final bounds use the formula zoomed position plus scroll offset;
                                // for example stored (10,20,100,40) at zoom 1.5 with scroll
                                // (-30,0) gives (-15,30,150,60).
                                rctNew = new Rectangle(
                                    (int)(rctBounds.X * _fZoomFactor + AutoScrollPosition.X),
                                    (int)(rctBounds.Y * _fZoomFactor + AutoScrollPosition.Y),
                                    (int)(rctBounds.Width * _fZoomFactor),
                                    (int)(rctBounds.Height * _fZoomFactor));
                                control.SetBounds(rctNew.X, rctNew.Y, rctNew.Width, rctNew.Height);
                            }
                        }
                    }
                    else if (objBounds is Rectangle)
                    {
                        Rectangle rctBounds = (Rectangle)objBounds;
                        // Same mapping as the native branch but without the one-pixel step; values
                        // are truncated toward zero by the int casts.
                        Rectangle rctNew = new Rectangle(
                            (int)(rctBounds.X * _fZoomFactor + AutoScrollPosition.X),
                            (int)(rctBounds.Y * _fZoomFactor + AutoScrollPosition.Y),
                            (int)(rctBounds.Width * _fZoomFactor),
                            (int)(rctBounds.Height * _fZoomFactor));

                        bool bZoomed;
                        // Browser controls also get the CSS zoom reapplied to their document,
                        // whatever their stored flag says.
                        if (_currentOpenBrowserControls.TryGetValue(control, out bZoomed))
                        {
                            SetZoomOnBrowserControl(control);
                        }

                        // Raising MinimumSize to the zoomed size keeps the control from staying
                        // smaller than its zoomed bounds.
                        control.MinimumSize = rctNew.Size;

                        TextBox textBox = control as TextBox;
                        if (textBox != null)
                        {
                            // The font height follows the box height; a zoomed height of 60 gives
                            // a 36 point font. A height of 1 would give 0, which the Font
                            // constructor rejects.
                            int iFontSize = (int)(rctNew.Height * 0.6);
                            textBox.Font = new Font(textBox.Font.FontFamily, (float)iFontSize, textBox.Font.Style);
                        }

                        control.SetBounds(rctNew.X, rctNew.Y, rctNew.Width, rctNew.Height);
                    }
                }

                // The changed-zoom flag is cleared only in native mode, and only when the visible
                // origin lies left of and above every native control's stored origin. Until then,
                // later scroll updates keep moving all native controls.
                if (bOnlyNativeControls && _bZoomFactorChanged && rctVisible.X < iMinX && rctVisible.Y < iMinY)
                {
                    _bZoomFactorChanged = false;
                }
            }
        }

        #endregion

    #region ZoomFactor

        /// <summary>
        /// The zoom factor of the editor.
        /// </summary>
        public float ZoomFactor
        {
            // Read by all coordinate and size conversions in this class.
            get
            {
                return _fZoomFactor;
            }
            set
            {
                // Guards the stored factor rather than the incoming value.
                if (_fZoomFactor <= 0f)
                {
                    throw new ArgumentOutOfRangeException("Zoom factor must be positive.");
                }

                // Assigning the current factor again does nothing, so the zoom menu can be chosen
                // repeatedly without side effects.
                if (value != _fZoomFactor)
                {
                    // The flag is set before the controls are rescaled, so the native-only pass
                    // that runs after the next scroll does not skip any native control.
                    _bZoomFactorChanged = true;
                    _fZoomFactor = value;
                    // Rescales every open control at once, not only the native ones.
                    UpdateOpenControls(false);
                    _zoomControl.ZoomFactor = _fZoomFactor;
                    this.Invalidate();
                    OnZoomFactorChanged(EventArgs.Empty);
                    // Rebuilds the zoom context menu with the new factor.
                    InitZoomContextMenu(_fZoomFactor);
                }
            }
        }

        /// <summary>
        /// RaiseEvent for ZoomFactorChanged event.
        /// </summary>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            // The ZoomFactor is stored in an option (if it is a visualization object and not a copy).
            if (_objectCopy == null)
            {
                // Persists the factor per ObjectGuid through OptionHelper, but only when
                // _objectCopy is null.
                OptionHelper.SetZoomFactor(this.ObjectGuid, _fZoomFactor);
            }

            // Raised after the option is saved, so handlers that read the option see the new
            // factor.
            if (ZoomFactorChanged != null)
            {
                ZoomFactorChanged(this, e);
            }
        } 
        #endregion

    #region Sccolled
        /// <summary>
        /// Passes the scroll arguments on unchanged to Scrolled subscribers; it is called from
        /// OnScroll after the base handling.
        /// </summary>
        protected virtual void OnScrolled(ScrollEventArgs se)
        {
            if (Scrolled != null)
            {
                Scrolled(this, se);
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Raised from OnZoomFactorChanged after every real change of ZoomFactor.
        /// </summary>
        public event EventHandler ZoomFactorChanged;

        /// <summary>
        /// Lets other components follow the editor's scrolling without overriding OnScroll.
        /// </summary>
        public event ScrollEventHandler Scrolled;

        #endregion

        #region Zoom Button

        /// <summary>
        /// A 20 by 20 pixel square in the bottom right corner of the control, in client
        /// coordinates.
        /// </summary>
        internal Rectangle ZoomButtonBounds
        {
            get
            {
                // For example a 400 by 300 control gives (380,280,20,20) before any scroll bar
                // adjustment.
                Rectangle rctZoom = new Rectangle(this.Width - 20, this.Height - 20, 20, 20);
                // Moves the square up by the horizontal scroll bar's height so that it sits above
                // the bar.
                if (this.HScroll)
                {
                    rctZoom.Offset(0, -SystemInformation.HorizontalScrollBarHeight);
                }

                // Moves the square left by the vertical scroll bar's width so that it sits beside
                // the bar.
                if (this.VScroll)
                {
                    rctZoom.Offset(-SystemInformation.VerticalScrollBarWidth, 0);
                }

                return rctZoom;
            }
        }

        #endregion

        #region Event Handler

        #region Zoom Context Menu

        /// <summary>
        /// Each preset handler assigns a fixed factor through the property, so the full update
        /// chain in the setter runs.
        /// </summary>
        private void OnZoom400(object sender, EventArgs e)
        {
            this.ZoomFactor = 4f;
        }
        /// <summary>
        /// Sets the 200 percent preset.
        /// </summary>
        private void OnZoom200(object sender, EventArgs e)
        {
            this.ZoomFactor = 2f;
        }

        /// <summary>
        /// Sets the 150 percent preset.
        /// </summary>
        private void OnZoom150(object sender, EventArgs e)
        {
            this.ZoomFactor = 1.5f;
        }

        /// <summary>
        /// Sets the 125 percent preset.
        /// </summary>
        private void OnZoom125(object sender, EventArgs e)
        {
            this.ZoomFactor = 1.25f;
        }

        /// <summary>
        /// Sets the 100 percent preset, where canvas and control units match before scrolling.
        /// </summary>
        private void OnZoom100(object sender, EventArgs e)
        {
            this.ZoomFactor = 1f;
        }

        /// <summary>
        /// Sets the 75 percent preset.
        /// </summary>
        private void OnZoom75(object sender, EventArgs e)
        {
            this.ZoomFactor = 0.75f;
        }

        /// <summary>
        /// Sets the 50 percent preset.
        /// </summary>
        private void OnZoom50(object sender, EventArgs e)
        {
            this.ZoomFactor = 0.5f;
        }

        /// <summary>
        /// Sets the 25 percent preset.
        /// </summary>
        private void OnZoom25(object sender, EventArgs e)
        {
            this.ZoomFactor = 0.25f;
        }

        /// <summary>
        /// Opens a dialog for a custom factor.
        /// </summary>
        private void OnZoomArbitrary(object sender, EventArgs e)
        {
            ZoomDialog dlgZoom = new ZoomDialog();
            // The dialog is prefilled with the current factor.
            dlgZoom.ZoomFactor = ZoomFactor;

            // Cancelling the dialog leaves the zoom unchanged.
            if (dlgZoom.ShowDialog(this) == DialogResult.OK)
            {
                this.ZoomFactor = dlgZoom.ZoomFactor;
            }
        }

        #endregion

        #endregion

        #region Matrices

        /// <summary>
        /// Converts the given point between control and canvas coordinates.
        /// </summary>
        /// <param name="pointControl">The point to convert (control coordinates).</param>
        /// <returns>The converted point (canvas coordinates).</returns>
        public Point PointToCanvas(Point pointControl)
        {
            // TransformPoints works on arrays, so the single point is wrapped in a one-element
            // array and the result is read back from index 0.
            Point[] puPoints = new Point[1] { pointControl };
            // _controlToCanvas is the inverse direction of _canvasToControl; both are refreshed in
            // OnPaint through UpdateMatrices. The integer overload rounds the transformed result.
            _controlToCanvas.TransformPoints(puPoints);

            return puPoints[0];
        }

        /// <summary>
        /// Converts the given point between canvas and control coordinates.
        /// </summary>
        /// <param name="pointCanvas">The point to convert (canvas coordinates).</param>
        /// <returns>The converted point (control coordinates).</returns>
        public Point PointToControl(Point pointCanvas)
        {
            Point[] puPoints = new Point[1] { pointCanvas };
            // Uses the canvas-to-control matrix, the same one OnPaint sets on the Graphics object
            // while drawing.
            _canvasToControl.TransformPoints(puPoints);

            return puPoints[0];
        }

        /// <summary>
        /// Computes the rectangle of the VisualEditor control in canvas coordinates (i.e. the visible
        /// part of a visualization).
        /// </summary>
        public Rectangle TransformedRectangle
        {
            get
            {
                // Maps the control's top-left corner (0,0) and its bottom-right corner
                // (Width,Height) into canvas space. The difference between the two corners gives
                // the visible size in canvas units.
                Point[] puPoints = new Point[2];
                puPoints[0].X = 0;
                puPoints[0].Y = 0;
                puPoints[1].X = Size.Width;
                puPoints[1].Y = Size.Height;
                _controlToCanvas.TransformPoints(puPoints);

                // The width and height are differences of the transformed corners, so with a zoom
                // of 2 and no scrolling a 400 by 300 control gives about 200 by 150 canvas units.
                return new Rectangle(puPoints[0].X, puPoints[0].Y, puPoints[1].X - puPoints[0].X,
                    puPoints[1].Y - puPoints[0].Y);
            }
        }

        #endregion


        #region PreventUpdateDuringMouseEvents

        /// <summary>
        /// A plain accessor for the flag; this class only stores it.
        /// </summary>
        internal bool PreventUpdateDuringMouseEvents
        {
            get
            {
                return _bPreventUpdateDuringMouseEvents;
            }
            set
            {
                _bPreventUpdateDuringMouseEvents = value;
            }
        }
        #endregion

        #region Keyboard Handling

        /// <summary>
        /// if TRUE keyboard events are processed.
        /// </summary>
        internal bool KeyboardUsageActive
        {
            // Reads and writes a global option, not a field of this editor, so every editor that
            // reads this option sees the same setting.
            get
            {
                return OptionHelper.KeyboardUsageActive;
            }
            set
            {
                OptionHelper.KeyboardUsageActive = value;
            }
        }
        #endregion

        #region Editcontrol
        /// <summary> Place the edit control with the proper size </summary>
        public void SetInputControl(Control editControl, bool bOpen)
        {
            // Captures the scroll offset from the previous layout before anything moves, so the
            // new control can be placed in the scrolled content area.
            _ptInputControlScrollPosition = _ptOldAutoScrollPosition;
            _bUseInputControlScrollPosition = true;

            // Remove old edit control:
            if (m_tbLastOnlineEdit != editControl && editControl != null)
            {
                // The previous edit control is removed only when a different, non-null control is
                // passed in.
                if (m_tbLastOnlineEdit != null)
                {
                    RemoveControl(m_tbLastOnlineEdit);
                }

                // Only a TextBox is remembered; any other control type leaves this field null.
                m_tbLastOnlineEdit = editControl as TextBox;
            }

            if (bOpen)
            {
                // Closing, or opening with null, does not remove the current edit control.
                if (editControl == null)
                {
                    return;
                }

                // Layout is suspended while the control is added and resized, so that intermediate
                // positions are not laid out.
                this.SuspendLayout();

                // since the InputControl is under the scroll position we must set its location under considering the scroll position.
                editControl.Location = new System.Drawing.Point(editControl.Location.X + _ptInputControlScrollPosition.X, editControl.Location.Y + _ptInputControlScrollPosition.Y);
                
                // Hidden while it is added and rescaled, so it is not shown at its unscaled size.
                editControl.Hide();
                AddControl(editControl, "EditControl");

                // Passes the bounds divided by the zoom factor, that is in unzoomed canvas units;
                // for example a width of 200 at zoom 2 is passed as 100.
                SetBoundsOfControl(editControl, (int)(editControl.Bounds.X / _fZoomFactor), (int)(editControl.Bounds.Y / _fZoomFactor), (int)(editControl.Bounds.Width / _fZoomFactor), (int)(editControl.Bounds.Height / _fZoomFactor));

                editControl.Show();

                // Focus is given so that typing goes straight into the edit control.
                editControl.Focus();

                this.ResumeLayout();
                editControl.Show();

                // Refreshes the property view for the element being edited.
                UpdatePropertyView();

                this.Invalidate();
            }
        }
        #endregion

        #region Private Methods

        #region Position / Scrolling

        /// <summary>
        /// Transfers the target fonts which are provided by the fonts provider
        /// to the renderer
        /// </summary>
        /// <param name="renderer">Renderer which receives the target fonts</param>
        private void SetTargetFonts(IVisualEditorRenderer renderer)
        {
            // Target fonts are transferred only when both the renderer's state and the provider
            // implement the extended interfaces.
            if ((renderer != null) && (renderer.VisuState is IVisuState2) &&
                (_targetConstraintsProvider != null) &&
                (_targetConstraintsProvider is IAvailableTargetConstraintsProvider2))
            {
                IVisualTargetFonts targetFonts =
                    ((IAvailableTargetConstraintsProvider2)_targetConstraintsProvider).
                    TargetFonts;

                // A null or empty font list leaves the renderer's current fonts in place.
                if ((targetFonts != null) &&
                    (targetFonts.TargetFonts != null) &&
                    (targetFonts.TargetFonts.Length > 0))
                {
                    ((VisuState)renderer.VisuState).TargetFonts = targetFonts;
                }
            }
        }

        #endregion
        #region Draw

        #region OnScroll
        /// <summary>
        /// Runs the base scroll handling first, so AutoScrollPosition is already updated when
        /// Scrolled subscribers run.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            OnScrolled(se);
        }
        #endregion
        #region OnPaint
        /// <summary>Paints the edit window.</summary>	
        protected override void OnPaint(PaintEventArgs pea)
        {
            // Base painting runs even when painting is paused.
            base.OnPaint(pea);

            // While _omitPainting is above zero, nothing of the editor's content is drawn.
            if (_omitPainting > 0)
            {
                return; // this pauses painting
            }

            Debug.Assert(pea != null);

            // In best-fit online mode the renderer paints with the untransformed Graphics object.
            // Matrices, scroll updates and browser zoom handling are all skipped in this mode.
            if (OptionHelper.BestFit && _onlineRenderer != null && _onlineRenderer.Online)
            {
                // resolution has been changed and might be bigger than the winodw size -> set AutoScroll to false to prevent scrolling
                if (this.AutoScroll)
                {
                    this.AutoScroll = false;
                }

                // Fonts are pushed before every paint, because the provider's list may change
                // between paints.
                SetTargetFonts(_onlineRenderer);
                _onlineRenderer.Paint(pea.Graphics);
            }
            else
            {
                // set Auto of scollbars if resolution has changed glanced to the visualization resilution
                if (!AutoScroll)
                {
                    // Outside best-fit mode, scroll bars are turned back on in case best-fit mode
                    // turned them off.
                    AutoScroll = true;
                }

                bool bScrolled;
                // UpdateMatrices refreshes the transformation matrices and reports through
                // bScrolled whether the scroll position has changed.
                UpdateMatrices(out bScrolled);
                Rectangle rctCurrentlyVisible = DeriveOnlineCurrentlyVisibleRect();
                // Updates the scroll range using the visible rectangle, which is empty offline.
                UpdateAutoScroll(rctCurrentlyVisible);

                Graphics grfxPaint = pea.Graphics;
                // Keeps the caller's transform so that it can be restored in finally even if a
                // renderer throws.
                Matrix matGraphicsTransformation = grfxPaint.Transform;

                try
                {
                    // From here on, all drawing is in canvas coordinates.
                    grfxPaint.Transform = _canvasToControl;

                    if (_onlineRenderer != null && _onlineRenderer.Online)
                    {
                        // The online renderer is told the visible area on the first paint and
                        // after each scroll.
                        if (bScrolled || _bFirstInvalidation)
                        {
                            // Passes the rectangle of canvas content that is currently visible.
                            _onlineRenderer.SpecialEventQueue.DisplayLocationChanged(rctCurrentlyVisible);
                            _bFirstInvalidation = false;
                        }
                        SetTargetFonts(_onlineRenderer);
                        _onlineRenderer.Paint(grfxPaint);
                    }
                    else
                    {
                        // Offline with no element list, only the drag selection rectangle is
                        // drawn.
                        if (CurrentVisualElemList != null)
                        {
                            // Determine Max-Size of all elements in VEList
                            Rectangle maxRect = new Rectangle();            

                            foreach (IVisualElem ve in CurrentVisualElemList)
                            {
                                Rectangle rctElement = new Rectangle();
                                // The two flags are passed through to GetRect; their meaning is
                                // defined by the element implementations.
                                ve.GetRect(ref rctElement, true, true);
                                maxRect = Rectangle.Union(maxRect, rctElement);
                            }

                            // When no element lies left of or above the origin, the top-left size
                            // extension in that direction is reset to zero.
                            if (maxRect.X >= 0)
                            {
                                _sizeExtensionTopLeft.Width = 0;
                            }

                            if (maxRect.Y >= 0)
                            {
                                _sizeExtensionTopLeft.Height = 0;
                            }

                            // Elements are drawn first; the type-specific extras, the selection
                            // marks and the drag rectangle are drawn over them.
                            PaintElementsOffline(grfxPaint);

                            // Render Typesspecific additional painting: FB Instance Names
                            if (CurrentVisualElemList is IVisualElemList4)
                            {
                                ((IVisualElemList4)CurrentVisualElemList).DoAdditionalPainting(grfxPaint);
                            }
                            CurrentVisualElemList.PaintSelection(grfxPaint);
                        }

                        // Draws the rubber-band rectangle, if a drag is in progress, with a black
                        // pen and a white pen.
                        _dragInfo.DrawSelectionRectangleIfNecessary(grfxPaint, _penSelectionBlack, _penSelectionWhite);
                    }

                }
                finally
                {
                    // The original transform is restored even after an exception.
                    grfxPaint.Transform = matGraphicsTransformation;
                }

                // After a scroll, the renderer is notified and another full repaint is requested.
                if (bScrolled)
                {
                    if (_onlineRenderer != null)
                    {
                        _onlineRenderer.SpecialEventQueue.WasScrolled();
                    }
                    Invalidate();
                    // Native controls are then realigned to the new scroll offset.
                    UpdateOpenControls(true);
                }

                if ((_onlineRenderer != null) && (_currentOpenBrowserControls.Count > 0))
                {
                    try
                    {
                        // Browser controls marked false have not had the zoom applied yet, so each
                        // paint tries again and stores the result.
                        foreach (Control control in _currentOpenBrowserControls.Keys)
                        {
                            if (_currentOpenBrowserControls[control] == false)
                            {
                                _currentOpenBrowserControls[control] = SetZoomOnBrowserControl(control);
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
        }



        /// <summary>
        /// Returns the visible part of the scrolled content in content coordinates.
        /// AutoScrollPosition is negative when scrolled, so scrolling down 50 pixels gives Y = 50.
        /// When the editor is not online, the result is Rectangle.Empty.
        /// </summary>
        private Rectangle DeriveOnlineCurrentlyVisibleRect()
        {
            if (_onlineRenderer != null && _onlineRenderer.Online)
            {
                Rectangle rctClient = ClientRectangle;
                rctClient.X = rctClient.X - AutoScrollPosition.X;
                rctClient.Y = rctClient.Y - AutoScrollPosition.Y;

                return rctClient;
            }

            return Rectangle.Empty;
        }



        /// <summary>
        /// Paints the current element list through the offline renderer, with a wait cursor when
        /// the renderer asks for one.
        /// </summary>
        private void PaintElementsOffline(Graphics grfx)
        {
            bool wasCursor=false;
            try
            {
                if (_offlineRenderer.ShowWaitCursor)
                    {
                    wasCursor = true;
                    this.Cursor = Cursors.WaitCursor;
                  }
                // The renderer is handed the current list on every paint, so it always draws the
                // list that is active at that moment.
                _offlineRenderer.ElementsToPaint = CurrentVisualElemList;
                SetTargetFonts(_offlineRenderer);
                _offlineRenderer.Paint(grfx);	
                
            }
            catch (Exception)
            {
                // A renderer exception ends this paint without drawing; the cursor is still
                // restored in finally.
                return;
            }
            finally
            {
                // The default cursor is restored only if the wait cursor was set here.
                if (wasCursor)
               this.Cursor = Cursors.Default;
            }
        }
        #endregion
        #region Alle Keys

        /// <summary>
        /// All characters must be enabled, in order to receive them in all treated Eventhandlers.
        /// </summary>
        protected override bool IsInputChar(char c)
        {
            // Returning true makes every character reach OnKeyPress instead of being used as a
            // mnemonic or for dialog handling.
            return true;
        }

        /// <summary>
        /// All Keys must be enabled, in order to receive them in all treatet Eventhandlers.
        /// </summary>
        protected override bool IsInputKey(Keys key)
        {
            // Returning true keeps Tab, the arrow keys and similar keys from being used for focus
            // navigation, so that HandleEditKeyDown receives them.
            return true;
        }

        #endregion

        #region OnKeyUp
        protected override void OnKeyUp(KeyEventArgs e)
        {
            try
            {
                // The base handler raises KeyUp first; the key is then queued or handled as a key
                // release.
                base.OnKeyUp(e);
                HandleKeyQueued(false, e.KeyCode, e.Modifiers);
            }
            catch (Exception exc)
            {
                // Exceptions are logged as error messages instead of leaving the input handler.
                APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, "Exception during KeyUp: " + exc.ToString()));
            }
        } 
        #endregion

        #region OnKeyDown
        /// <summary>Parse keystrokes.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                base.OnKeyDown(e);
                // Key presses go to HandleKeyQueued with bDown set to true; its return value is
                // not used here.
                HandleKeyQueued(true, e.KeyCode, e.Modifiers);
            }
            catch (Exception exc)
            {
                APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, "Exception during KeyDown: " + exc.ToString()));
            }
        }

        #endregion

        #region On Keypress
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            try
            {
                // Characters are queued only when an online renderer exists; offline, KeyPress is
                // ignored.
                if (_onlineRenderer != null)		// nur im online-Modus
                {
                    // The lock keeps this enqueue from overlapping with mouse handling, which
                    // takes the same lock.
                    lock (_eventLock)
                    {
                        _eventQueue.EnqueueKeyCharEvent(e.KeyChar);
                    }
                    // The queued events are run through ExecuteKeyEvents on the primary thread.
                    APEnvironment.Engine.InvokeInPrimaryThread(new VoidDelegate(ExecuteKeyEvents), null, true);
                }
            }
            catch (Exception exc)
            {
                APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, "Exception during KeyPress: " + exc.ToString()));
            }
        } 
        #endregion
        #endregion

        #region OnClick
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // The cursor position is read at click time, converted to client coordinates, and used
            // as the menu location.
            Point ptMouse = PointToClient(Control.MousePosition);

            if (this.MouseInZoomButton)
            {
                // Only a click inside the zoom button square opens the zoom menu.
                _zoomContextMenu.Show(this, ptMouse);
            }
        }
        #endregion OnClick

        #region ZoomContext Menu
        /// <summary>
        /// Lets callers open the zoom menu at a point they choose, in control coordinates.
        /// </summary>
        internal void ShowZoomContextMenu(Point pointControl)
        {
            _zoomContextMenu.Show(this, pointControl);
        }

        private bool MouseInZoomButton
        {
            get
            {
                // Uses the cursor's position at the moment of reading, not the position from an
                // event's arguments.
                return this.ZoomButtonBounds.Contains(PointToClient(Control.MousePosition));
            }
        }
        #endregion ZoomContext Menu


        #region Private Helpers

        #region On Key Command from SchnittstelleListe

        private void ExecuteKeyEvents()
        {
            try
            {
                // A call that arrives while the queue is already running returns at once, so no
                // nested run is started.
                if (_eventQueue.Executing)
                {
                    return;
                }

                // Runs the queued key and mouse events with this editor as the target.
                _eventQueue.ExecuteAll(this);
            }
            catch (Exception exc)
            {
                APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, "Exception during ExecuteKeyEvents: " + exc.ToString()));
            }
        }

        /// <summary>
        /// Returns true when the key was queued online or handled as an offline key press. It
        /// returns false online when keyboard use is off, and for offline key releases.
        /// </summary>
        private bool HandleKeyQueued(bool bDown, Keys key, Keys modifiers)
        {
            if (_onlineRenderer != null)		// nur im online - Modus
            {
                // Online, the keyboard option decides whether keys reach the running application
                // at all.
                if (KeyboardUsageActive)
                {
                    lock (_eventLock)
                    {
                        // Key events go into the same locked queue that OnKeyPress and
                        // HandleMouseQueued use.
                        _eventQueue.EnqueueKeyEvent(bDown, key, modifiers);
                    }

                    APEnvironment.Engine.InvokeInPrimaryThread(new VoidDelegate(ExecuteKeyEvents), null, true);
                    return true;
                }
            }
            else		// nur im offline - Modus
            {
                // Offline, a single selected element that implements IVisualElem8 sees the key
                // first, together with the last known mouse position.
                IVisualElemList liste = CurrentVisualElemList;

                if (liste != null)
                {
                    IVisualElem[] aSelectedElements = liste.SelectedElements;

                    // With zero or several selected elements, no element receives the key.
                    if (1 == aSelectedElements.Length)
                    {
                        if (aSelectedElements[0] is IVisualElem8)
                        {
                            ((IVisualElem8)aSelectedElements[0]).HandleKeyboardEvent(bDown, key, modifiers, _iLastMouseX, _iLastMouseY);
                        }
                    }
                }
                
                // Only key presses reach the editor's own handling; offline releases stop here.
                if (bDown == true)
                {
                    // VisualEditor handling of Keyboard events
                    HandleEditKeyDown(key, (modifiers & Keys.Shift) != 0, (modifiers & Keys.Control) != 0);
                    return true;
                }
            }

            return false;
        }

        #endregion


        /// <summary>
        /// Carries out the offline editing commands for a pressed key; keys without a case are
        /// ignored.
        /// </summary>
        private void HandleEditKeyDown(Keys key, bool bShift, bool bCtrl)
        {
            switch (key)
            {
                // open text editbox on space
                case (Keys.Space):
                    // Space opens text editing only with no Shift or Ctrl held and exactly one
                    // element selected.
                    IVisualElemList aList = CurrentVisualElemList;
                    if ((aList.Count == 0) || bShift || bCtrl)
                        return;
                    IVisualElem[] aSelectedElements = aList.SelectedElements;
                    if (aSelectedElements.Length != 1)
                    {
                        return;
                    }
                    // _veEdit is set before the text check, so it holds the selection even when
                    // the method returns without opening the editor.
                    _veEdit = aSelectedElements[0];
                    if (!(_veEdit is IVisualElem8) || !((IVisualElem8)(_veEdit)).SupportsText())
                    {
                        return;
                    }
                    // OpenEdit uses the _veEdit set above.
                    this.OpenEdit();

                    return;

                // jump to next element on pressing tab key
                case (Keys.Tab):
                    {
                        // Tab moves the selection forward, or backward with Shift; with Ctrl held
                        // it does nothing.
                        IVisualElemList liste = CurrentVisualElemList;
                        if (liste.Count < 1 || bCtrl)
                            break;
                        IVisualElem[] aSelected = liste.SelectedElements;
                        // The start index stays -1 when zero or several elements are selected.
                        int index = -1;
                        if (aSelected.Length == 1)
                        {
                            index = FindElementIndex(aSelected[0]);
                        }
                        // When the selected index is unchanged, no refresh is needed.
                        if (SelectNextElement(liste, index, bShift) == index)
                            break;
                        UpdatePropertyView();
                        this.Invalidate();
                        break;
                    }

                // move to next position on arrow keys
                case (Keys.Up):
                case (Keys.Down):
                case (Keys.Left):
                case (Keys.Right):
                    {
                        int x = 0, y = 0;
                        // The step is one pixel, or the grid size when the grid is active and
                        // larger than 1. For example, a grid of 10 with Left gives x = -10.
                        int spacing = 1;    // at least 1 pixel

                        bool bGridActive = OptionHelper.GridActive;
                        int gridSize = OptionHelper.GridSize;
                        // A grid size of 0 or 1 falls back to one-pixel steps.
                        if (bGridActive && gridSize > 1)
                        {
                            spacing = gridSize;
                        }

                        switch (key)
                        {
                            case (Keys.Up):
                                y -= spacing;
                                break;
                            case (Keys.Down):
                                y += spacing;
                                break;
                            case (Keys.Left):
                                x -= spacing;
                                break;
                            case (Keys.Right):
                                x += spacing;
                                break;
                        }

                        if (bShift)
                        {
                            // Shift multiplies the step by KEYOFFSET_BIGSTEP.
                            x *= KEYOFFSET_BIGSTEP;
                            y *= KEYOFFSET_BIGSTEP;
                        }

                        // modify the selected elements
                        if (GetObjectToModify() != null)
                        {
                            // Lets the grid logic adjust the offset before it is applied.
                            GetGridOffset(ref x, ref y);
                     
                            // first set the new position
                            OffsetSelectionInElementList(x, y, ShiftPressed, MessageType.MouseMove);

                            // now move back the element into the current undoRecorder
                            IVisualElem[] aSelected = CurrentVisualElemList.SelectedElements;
                            // One undo action per selected element, in the order of
                            // SelectedElements.
                            IUndoableAction[] aUndo = new IUndoableAction[aSelected.Length];
                            int actualElement = 0;
                            MoveVisualElemAction mve = null;
                            foreach (IVisualElem ve in aSelected)
                            {
                                Rectangle rct = new Rectangle();
                                ve.GetRect(ref rct, true, false);
                                // The rectangle is read after the move, and each action runs from
                                // that point to the same point plus the key offset.
                                mve = new MoveVisualElemAction(this, FindElementId(ve), new Point(rct.X, rct.Y), new Point(rct.X + x, rct.Y + y));
                                aUndo[actualElement++] = mve;
                            }

                            // execute an undoableAction without executing the contained changedAction
                            PerformUndoActions(aUndo, false);

                            UpdatePropertyView();
                            this.Invalidate();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts a mouse position from control to canvas coordinates and then runs or queues the
        /// event. Everything, including the conversion, runs under _eventLock.
        /// </summary>
        private void HandleMouseQueued(MessageType mtType, int xIn, int yIn)
        {
            // x,y parameters are in control coordinates and must be converted in canvas coordinates
            lock (_eventLock)
            {
                int x = xIn;
                int y = yIn;
                if (_onlineRenderer != null)
                {
                    // The online renderer, when present, takes precedence over the offline
                    // renderer for the coordinate conversion.
                    _onlineRenderer.OffsetCoordinates(ref x, ref y, _fZoomFactor, IsOnline());
                }
                else if (_offlineRenderer != null)
                {
                    _offlineRenderer.OffsetCoordinates(ref x, ref y, _fZoomFactor, IsOnline());
                }

                // While the queue is running, move, hover and over events are queued for later, so
                // they do not interrupt the run.
                if (_eventQueue.Executing)
                {
                    switch (mtType)
                    {
                        case (MessageType.MouseOver):
                        case (MessageType.MouseHover):
                        case (MessageType.MouseMove):
                            {
                                _eventQueue.EnqueueMouseEvent(mtType, x, y, _onlineRenderer != null);
                                return;
                            }
                    }
                }

                // All other event types, and every event when the queue is idle, are run at once
                // with any queued events.
                _eventQueue.ExecuteAllWithMouseEvent(this, mtType, x, y);
            }
        }
        #endregion


        #region OnMouseDoubleClick
        protected override void OnMouseDoubleClick(MouseEventArgs mea)
        {
            try
            {
                switch (mea.Button)
                {
                    // Only a left double-click is forwarded to the queue; other buttons reach only
                    // the base call.
                    case (MouseButtons.Left):
                        HandleMouseQueued(MessageType.MouseDoubleClick, mea.X, mea.Y);
                        break;
                }

                base.OnMouseDown(mea);
            }
            catch (Exception exc)
            {
                // As with the key handlers, exceptions become error messages instead of leaving
                // the handler.
                APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, "Exception during MouseDoubleClick: " + exc.ToString()));
            }
        } 
        #endregion

        #endregion


    }
    #endregion
}
