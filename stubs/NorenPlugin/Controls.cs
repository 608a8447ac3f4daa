/*
 * Stand-in for the terminal SDK (assembly NorenPlugin): the terminal's themed controls, each the
 * DevExpress or WPF control the plug-ins treat it as.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PropertyGrid;

namespace NorenPlugin
{
    public class UFT_DockLayoutManager : DockLayoutManager
    {
    }

    public class UFT_DocumentGroup : DocumentGroup
    {
    }

    public class UFT_DocumentPanel : DocumentPanel
    {
    }

    public class UFT_PropGrid : PropertyGridControl
    {
    }

    public class UFT_TextBox : TextBox
    {
    }

    public class UFT_DataGrid : GridControl
    {
    }

    public class UFT_DgTableView : TableView
    {
    }
}
