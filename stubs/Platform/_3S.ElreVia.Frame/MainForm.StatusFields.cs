// Stand-in for the host platform: the frame's status bar, one field a registered text status field of either
// namespace, its text and visibility read again every quarter second.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using PViews = PELTELOR.ElreVia.Core.Views;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        private void JoinStatusFields()
        {
            var statusBar = new StatusStrip();
            var fields = new List<KeyValuePair<ToolStripStatusLabel, Func<Tuple<bool, string>>>>();
            PlugInCache cache = ComponentManager.Singleton.PlugInCache;
            foreach (Guid g in cache.GetTypesFast(typeof(PViews.ITextStatusField).FullName))
            {
                var field = ComponentManager.Singleton.CreateInstance<PViews.ITextStatusField>(g);
                var label = new ToolStripStatusLabel { AutoSize = false, Width = field.Width, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
                fields.Add(new KeyValuePair<ToolStripStatusLabel, Func<Tuple<bool, string>>>(label, () => Tuple.Create(field.Visible, field.Visible ? field.Text : string.Empty)));
            }
            foreach (Guid g in cache.GetTypesFast(typeof(Core.Views.ITextStatusField).FullName))
            {
                var field = ComponentManager.Singleton.CreateInstance<Core.Views.ITextStatusField>(g);
                var label = new ToolStripStatusLabel { AutoSize = false, Width = field.Width, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
                fields.Add(new KeyValuePair<ToolStripStatusLabel, Func<Tuple<bool, string>>>(label, () => Tuple.Create(field.Visible, field.Visible ? field.Text : string.Empty)));
            }
            if (fields.Count == 0)
                return;
            foreach (var field in fields)
                statusBar.Items.Add(field.Key);
            Controls.Add(statusBar);
            var timer = new Timer { Interval = 250 };
            timer.Tick += (s, e) =>
            {
                foreach (var field in fields)
                {
                    try
                    {
                        Tuple<bool, string> state = field.Value();
                        field.Key.Visible = state.Item1;
                        field.Key.Text = state.Item2;
                    }
                    catch (Exception ex)
                    {
                        field.Key.Text = ex.Message;
                    }
                }
            };
            timer.Start();
            FormClosed += (s, e) => timer.Dispose();
        }
    }
}
