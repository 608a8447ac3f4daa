/*
 * Stand-in for DevExpress docking (DevExpress.Xpf.Docking and DevExpress.Xpf.Layout.Core): a layout
 * manager whose controller docks panels into a document group, laid out by a WPF DockPanel, and
 * that saves and restores the docked panels' sizes as plain XML.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Xpf.Layout.Core;

namespace DevExpress.Xpf.Layout.Core
{
    /// <summary>
    /// Where an item goes relative to its dock target.
    /// </summary>
    public enum DockType
    {
        Right,
        Fill
    }
}

namespace DevExpress.Xpf.Docking
{
    /// <summary>
    /// Anything that can be docked or docked into.
    /// </summary>
    public class BaseLayoutItem : ContentControl
    {
    }

    /// <summary>
    /// A panel showing one view.
    /// </summary>
    public class DocumentPanel : BaseLayoutItem
    {
    }

    /// <summary>
    /// Holds the docked panels; the last Fill panel takes the space the side panels leave.
    /// </summary>
    public class DocumentGroup : BaseLayoutItem
    {
        internal readonly DockPanel Host = new DockPanel { LastChildFill = true };

        public DocumentGroup()
        {
            Content = Host;
        }
    }

    /// <summary>
    /// The root of a docking layout; its content is the document group panels are docked into.
    /// </summary>
    public class DockLayoutManager : ContentControl
    {
        /// <summary>
        /// Docks items into a target group.
        /// </summary>
        public DockLayoutManager DockController => this;

        /// <summary>
        /// Right panels go before the fill panels, so the DockPanel gives the rest to the last fill.
        /// </summary>
        public bool Dock(BaseLayoutItem item, BaseLayoutItem target, DockType type)
        {
            if (!(target is DocumentGroup group) || item == null)
                return false;
            (item.Parent as Panel)?.Children.Remove(item);
            if (type == DockType.Fill)
            {
                group.Host.Children.Add(item);
                return true;
            }
            DockPanel.SetDock(item, System.Windows.Controls.Dock.Right);
            group.Host.Children.Insert(0, item);
            return true;
        }

        private DocumentGroup[] Groups => Content is DocumentGroup g ? new[] { g } : new DocumentGroup[0];

        /// <summary>
        /// Writes each docked panel's position and size in docking order.
        /// </summary>
        public void SaveLayoutToXml(string path)
        {
            var root = new XElement("Layout",
                Groups.SelectMany(g => g.Host.Children.OfType<BaseLayoutItem>()).Select(i =>
                    new XElement("Item",
                        new XAttribute("Dock", DockPanel.GetDock(i)),
                        new XAttribute("Width", double.IsNaN(i.Width) ? "" : i.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)))));
            root.Save(path);
        }

        /// <summary>
        /// Applies saved sizes to the panels docked in the same order; a file of another form
        /// changes nothing.
        /// </summary>
        public void RestoreLayoutFromXml(string path)
        {
            var saved = XDocument.Load(path).Root.Elements("Item").ToList();
            var items = Groups.SelectMany(g => g.Host.Children.OfType<BaseLayoutItem>()).ToList();
            for (int i = 0; i < Math.Min(saved.Count, items.Count); i++)
            {
                if (double.TryParse((string)saved[i].Attribute("Width"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double w))
                    items[i].Width = w;
            }
        }
    }
}
