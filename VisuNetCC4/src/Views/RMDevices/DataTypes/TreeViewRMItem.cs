using VisuNetCC4.DataTypes;
using VisuNetCC4.Models;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A device in the devices tree, shown by its name.
    /// </summary>
    public class TreeViewRMItem : TreeViewItemBase
    {
        public TreeViewRMItem(XmlRMDevice device)
        {
            ReferencedDevice = device;
            FollowName(device);
        }

        public XmlRMDevice ReferencedDevice { get; }

        public override string TreeName
        {
            get { return ReferencedDevice.Name; }
            set { ReferencedDevice.Name = value; }
        }
    }
}
