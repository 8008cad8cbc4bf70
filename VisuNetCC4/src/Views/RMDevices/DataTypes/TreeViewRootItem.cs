using VisuNetCC4.DataTypes;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A top node of the devices tree ("Remote Monitors", "Dynamic Groups").
    /// </summary>
    public class TreeViewRootItem : TreeViewItemBase
    {
        private string treeName;

        public override string TreeName
        {
            get { return treeName; }
            set { SetProperty(ref treeName, value, () => TreeName); }
        }
    }
}
