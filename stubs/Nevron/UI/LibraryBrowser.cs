// Stand-in for the diagram library's UI (Nevron.UI, Nevron.UI.WinForm.Controls): the library
// browser, a stack of bands, each a library group of masters (device shapes) shown as a list.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nevron.Diagram;
using Nevron.Diagram.WinForm;
using Nevron.Dom;
using Nevron.GraphicsCore;

namespace Nevron.UI
{
    public enum TextRenderMode
    {
        Default
    }
}

namespace Nevron.UI.WinForm.Controls
{
    public enum ColorScheme
    {
        Custom
    }

    public enum LibraryViewStyle
    {
        IconsAndDetails
    }

    public class NItemStyle
    {
        public TextRenderMode TextRenderMode { get; set; }
    }

    public class NCaptionItem
    {
        public NItemStyle Style { get; } = new NItemStyle();
    }

    public class NPalette
    {
        public ColorScheme Scheme { get; set; }
    }

    /// <summary>A band of the browser: a caption button and its content.</summary>
    public class NNavigationPaneBand : Panel
    {
        public Image Image { get; set; }

        public Image SmallImage { get; set; }

        public bool ShowCaptionImage { get; set; } = true;

        private bool _isVisible = true;

        /// <summary>Whether the band is offered in the browser (its caption button shown).</summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                IsVisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsVisibleChanged;
    }

    /// <summary>A device shape offered by a library group, with its icon and tooltip.</summary>
    [Serializable]
    public class NMaster : NDiagramElementCollection
    {
        public NMaster(INDiagramElement element, NGraphicsUnit unit, string name, string prompt)
        {
            Name = name;
            Prompt = prompt;
            AddChild(element);
        }

        public Bitmap IconImage { get; set; }

        public string Prompt { get; set; }

        public NAbilities Protection { get; set; }
    }

    /// <summary>The masters of a library group.</summary>
    public class NLibraryDocument : NDiagramElementCollection
    {
        public NAbilities Protection { get; set; }

        public event EventHandler Changed;

        public override void AddChild(INNode node)
        {
            base.AddChild(node);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NItemLayout
    {
        public NSizeF IconsAndDetailsSize { get; set; } = new NSizeF(200, 40);
    }

    /// <summary>The list a library group shows its masters in.</summary>
    public class NLibraryView : ListView
    {
        public NLibraryView()
        {
            View = System.Windows.Forms.View.Tile;
            Dock = DockStyle.Fill;
            LargeImageList = new ImageList { ImageSize = new Size(32, 32) };
            MultiSelect = false;
            Selection = new NLibrarySelection(this);
            // An item is dragged as its master, which a drawing view takes.
            ItemDrag += (s, e) => DoDragDrop(new DataObject(typeof(NMaster).FullName, ((ListViewItem)e.Item).Tag), DragDropEffects.Copy);
            ItemSelectionChanged += (s, e) =>
            {
                if (e.IsSelected)
                {
                    NodeSelected?.Invoke(new NNodeEventArgs((INNode)e.Item.Tag));
                }
            };
        }

        public NLibrarySelection Selection { get; }

        public NController Controller { get; } = new NController();

        public NItemLayout ItemLayout { get; } = new NItemLayout();

        public event NodeEventHandler NodeSelected;

        /// <summary>Lists the document's masters; a list disposed with its closed window shows nothing.</summary>
        internal void Show(NLibraryDocument document)
        {
            if (IsDisposed)
                return;
            Items.Clear();
            LargeImageList.Images.Clear();
            foreach (NMaster master in document)
            {
                if (master.IconImage != null)
                {
                    LargeImageList.Images.Add(master.IconImage);
                }
                Items.Add(new ListViewItem(master.Name, master.IconImage != null ? LargeImageList.Images.Count - 1 : -1)
                {
                    Tag = master,
                    ToolTipText = master.Prompt
                });
            }
        }
    }

    public class NLibrarySelection
    {
        private readonly NLibraryView _view;

        internal NLibrarySelection(NLibraryView view)
        {
            _view = view;
        }

        public void DeselectAll() => _view.SelectedItems.Clear();
    }

    public class NLibraryGroup : NNavigationPaneBand
    {
        public NLibraryGroup(string text)
        {
            Text = text;
            Dock = DockStyle.Fill;
            View = new NLibraryView();
            Document = new NLibraryDocument();
            Document.Changed += (s, e) => View.Show(Document);
            Controls.Add(View);
        }

        public NLibraryDocument Document { get; }

        public NLibraryView View { get; }
    }

    /// <summary>The browser: a caption button per band; the active band's group fills the rest.</summary>
    public class NLibraryBrowser : Panel, System.ComponentModel.ISupportInitialize
    {
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown };
        private readonly List<NNavigationPaneBand> _bands = new List<NNavigationPaneBand>();
        private NNavigationPaneBand _activeBand;

        public NLibraryBrowser()
        {
            Controls.Add(_buttons);
        }

        public NNavigationPaneBand[] Bands => _bands.ToArray();

        public NNavigationPaneBand ActiveBand
        {
            get { return _activeBand; }
            set
            {
                _activeBand = value;
                foreach (NNavigationPaneBand band in _bands)
                {
                    band.Visible = band == value;
                }
            }
        }

        public Size ButtonSize { get; set; } = new Size(0, 24);

        public int ButtonsPreferredHeight { get; set; }

        public NCaptionItem CaptionItem { get; } = new NCaptionItem();

        public ContextMenu ContextMenuGroup { get; set; }

        public bool DisplayOptionsCommand { get; set; }

        public bool DrawBorder { get; set; }

        public bool IsCollapsible { get; set; }

        public NPalette Palette { get; } = new NPalette();

        public int SelectedIndex { get; set; }

        public LibraryViewStyle ViewStyle { get; set; }

        public NLibraryGroup NewEmptyLibraryGroup(string text)
        {
            var group = new NLibraryGroup(text) { Visible = false };
            _bands.Add(group);
            Controls.Add(group);
            group.BringToFront();
            var button = new Button { Text = text, Width = 200, Height = ButtonSize.Height };
            button.Click += (s, e) => ActiveBand = group;
            group.IsVisibleChanged += (s, e) => button.Visible = group.IsVisible;
            _buttons.Controls.Add(button);
            if (_activeBand == null)
            {
                ActiveBand = group;
            }
            return group;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is NNavigationPaneBand band && _bands.Remove(band))
            {
                _buttons.Controls.Clear();
                foreach (NNavigationPaneBand rest in _bands)
                {
                    var button = new Button { Text = rest.Text, Width = 200, Height = ButtonSize.Height, Visible = rest.IsVisible };
                    button.Click += (s, a) => ActiveBand = rest;
                    rest.IsVisibleChanged += (s, a) => button.Visible = rest.IsVisible;
                    _buttons.Controls.Add(button);
                }
                if (_activeBand == band)
                {
                    ActiveBand = _bands.FirstOrDefault();
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
