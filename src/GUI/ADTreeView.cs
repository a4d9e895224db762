using System.Windows.Forms;

namespace AD_Tool.GUI
{
    /// <summary>
    /// ADFilterForm の OU ツリー
    /// </summary>
    public class ADTreeView : TreeView
    {
    }
}
