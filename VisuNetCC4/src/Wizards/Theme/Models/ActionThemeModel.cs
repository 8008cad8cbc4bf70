using System.Collections.Generic;
using VisuNetCC4.Models;
using VisuNetCC4.Views.RMDevices.DataTypes;
using VisuNetCC4.Wizards.General.Models;
using VisuNetCC4.Wizards.General.Tasks;
using VisuNetCC4.Wizards.General.Tasks.WallpaperLogo;

namespace VisuNetCC4.Wizards.Theme.Models
{
    /// <summary>
    /// Gives each device the chosen wallpaper and logo, in maintenance mode: the image files are
    /// transferred, then the theme settings that select them are uploaded. The default items keep
    /// the device's own images.
    /// </summary>
    public class ActionThemeModel : ActionModelBase
    {
        public ActionThemeModel(List<XmlRMDevice> devices, string actionType) : base(devices, actionType)
        {
        }

        public IImageItem SelectedWallpaper { get; set; } = new ImageItemDefault();

        public IImageItem SelectedLogo { get; set; } = new ImageItemDefault();

        public override bool ForceMaintenanceMode => true;

        public override string Details => "Wallpaper: " + this.SelectedWallpaper.DisplayedName + ", Logo: " + this.SelectedLogo.DisplayedName;

        internal override IEnumerable<ActionStep> CreateSteps(XmlRMDevice rmDevice)
        {
            yield return new TransferWallpaperFileStep(rmDevice.HostName, this.SelectedWallpaper);
            yield return new TransferLogoFileStep(rmDevice.HostName, this.SelectedLogo);
            yield return new UploadThemeConfigStep(this.SelectedWallpaper, this.SelectedLogo);
        }
    }
}
