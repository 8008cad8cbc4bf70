using VisuNetCC4.DataTypes;
using VisuNetCC4.Models;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A device group in the devices tree; its children are its devices and subgroups.
    /// </summary>
    public class TreeViewGroup : TreeViewItemBase
    {
        public TreeViewGroup(XmlGroup group)
        {
            ReferencedGroup = group;
            FollowName(group);
        }

        public XmlGroup ReferencedGroup { get; }

        public override string TreeName
        {
            get { return ReferencedGroup.Name; }
            set { ReferencedGroup.Name = value; }
        }
    }
}
