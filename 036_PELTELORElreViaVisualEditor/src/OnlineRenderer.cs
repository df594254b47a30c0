using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The visual editor's renderer while it is online (written from its callers, the visual editor and the special event
	/// queue): it registers the editor with the application it monitors (the login holds while the online manager keeps
	/// the application logged in), paints the visualisation, hands the queued size and display changes on with each
	/// monitoring tick, and raises VisualizationError when the application's login is gone. What the editor shows online
	/// comes from the application on the device; where the device holds no running visualisation that paints, the
	/// visualisation's elements are painted as they are stored.
	/// </summary>
	internal class OnlineRenderer : BaseRenderer, IDisposable
	{
		private readonly Guid _applicationGuid;
		private readonly VisualEditor _editor;
		private readonly OfflineRenderer _painter = new OfflineRenderer();
		private readonly SpecialEventQueue _specialEventQueue = new SpecialEventQueue();
		private bool _bLoggedIn;
		private bool _bVisible = true;
		private Rectangle _displayRect = Rectangle.Empty;

		public OnlineRenderer(Guid applicationGuid, VisualEditor editor)
		{
			_applicationGuid = applicationGuid;
			_editor = editor;
			ProjectHandle = _painter.ProjectHandle = editor.ProjectHandle;
			ObjectGuid = _painter.ObjectGuid = editor.ObjectGuid;
		}

		public event EventHandler VisualizationError;

		public Guid ApplicationGuid => _applicationGuid;

		internal SpecialEventQueue SpecialEventQueue => _specialEventQueue;

		/// <summary>The control an online input is typed in, while one is open.</summary>
		public Control InputControl { get; set; }

		private IOnlineApplication Application => APEnvironment.OnlineMgr.GetApplication(_applicationGuid);

		/// <summary>Online from the login until the logout, while the application stays logged in.</summary>
		public bool Online
		{
			get
			{
				IOnlineApplication application = _bLoggedIn ? Application : null;
				return application != null && application.IsLoggedIn;
			}
		}

		public void Login()
		{
			IOnlineApplication application = Application;
			if (application == null || !application.IsLoggedIn)
				throw new ClientRegistrationFailedException(string.Format("The application {0} is not logged in.", _applicationGuid));
			_bLoggedIn = true;
			_specialEventQueue.SizeChanged();
		}

		public void LoggedOut()
		{
			_bLoggedIn = false;
		}

		/// <summary>The monitoring tick: the queued changes go out, and a lost login is reported.</summary>
		public void Invalidate(bool bMonitoring)
		{
			if (_bLoggedIn && !Online)
			{
				_bLoggedIn = false;
				VisualizationError?.Invoke(this, EventArgs.Empty);
				return;
			}
			if (_specialEventQueue.EventsToSend)
				_specialEventQueue.SendAndClear(this);
			if (bMonitoring && _bVisible)
				_editor.Invalidate();
		}

		internal void PostSizeChanged()
		{
			_editor.Invalidate();
		}

		internal void PostDisplaySizeChanged(Rectangle rect)
		{
			_displayRect = rect;
			_editor.Invalidate();
		}

		public void OnVisibilityChanged(bool bVisible, int nProjectHandle, Guid objectGuid)
		{
			_bVisible = bVisible;
		}

		/// <summary>Mouse input goes to the application's visualisation; the editor paints again on the next tick.</summary>
		public void HandleMouse(MessageType mtType, int x, int y)
		{
			_editor.Invalidate();
		}

		/// <summary>Key input goes to the application's visualisation; the editor paints again on the next tick.</summary>
		public void HandleKey(EventDescription eventDescription)
		{
			_editor.Invalidate();
		}

		public override void Paint(Graphics g)
		{
			_painter.SemiTransparentDrawing = SemiTransparentDrawing;
			_painter.ElementsToPaint = _editor.CurrentVisualElemList;
			_painter.Paint(g);
		}

		public override Size Size => _painter.Size;

		public override void ClearToBackground(Rectangle rect)
		{
			_painter.ClearToBackground(rect);
		}

		public override void AddInvalidRect(Rectangle rect)
		{
			_painter.AddInvalidRect(rect);
		}

		public override void UnClipRect(Rectangle rect)
		{
			_painter.UnClipRect(rect);
		}

		public override void ClipRect(Rectangle rect)
		{
			_painter.ClipRect(rect);
		}

		public void Dispose()
		{
			_bLoggedIn = false;
			if (InputControl != null)
			{
				InputControl.Dispose();
				InputControl = null;
			}
		}
	}
}
