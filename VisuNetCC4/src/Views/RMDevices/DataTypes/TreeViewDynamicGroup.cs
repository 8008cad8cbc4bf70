using VisuNetCC4.DataTypes;
using VisuNetCC4.Models;

namespace VisuNetCC4.Views.RMDevices.DataTypes
{
    /// <summary>
    /// A dynamic group (a filter by connection status) in the devices tree.
    /// </summary>
    public class TreeViewDynamicGroup : TreeViewItemBase
    {
        public TreeViewDynamicGroup(XmlDynamicGroup dynamicGroup)
        {
            ReferencedDynamicGroup = dynamicGroup;
            FollowName(dynamicGroup);
        }

        public XmlDynamicGroup ReferencedDynamicGroup { get; }

        public override string TreeName
        {
            get { return ReferencedDynamicGroup.Name; }
            set { ReferencedDynamicGroup.Name = value; }
        }
    }
}
