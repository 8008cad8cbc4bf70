using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Models;
using VisuNetCC4.Properties;
using VisuNetCC4.Services;
using VisuNetCC4.Wizards.General.Models.FactoryReset;
using VisuNetLanroLin4ServiceClient.Interfaces;

namespace VisuNetCC4.Wizards.General.Tasks.FactoryReset
{
    /// <summary>
    /// Sends the device its autorun script, with the share password in plain text, so that it
    /// restarts into its factory reset and applies or captures the image. A device that accepted
    /// the script is followed through its factory reset.
    /// </summary>
    internal class ExecuteAutoRunScriptStep : FactoryResetActionStep
    {
        private readonly string actionType;

        public ExecuteAutoRunScriptStep(string actionType)
        {
            this.actionType = actionType;
        }

        public override string Title => "Start Factory Reset";

        public override Action<string> MessageCallback { get; set; }

        protected override async Task<bool> OnExecute(ILanroLin4MaintenanceServiceClient channel, InstanceContext context, XmlRMDevice rmDevice, AutoRunScriptWrapper autoRunScriptWrapper)
        {
            try
            {
                MessageCallback.Invoke($"Send the autorun script ({autoRunScriptWrapper.AutoRunScript.AutoRunType}, {autoRunScriptWrapper.AutoRunScript.ImageFilePath})");
                if (!await channel.ExecuteFactoryResetAutoRunScriptAsync(autoRunScriptWrapper.AutoRunScript, autoRunScriptWrapper.NetworkSharePasswordPlainText))
                {
                    Log.Warn(this, $"{rmDevice.HostName} refused the autorun script.");
                    MessageCallback.Invoke(Strings.MaintenanceStep_DeviceRefused);
                    return false;
                }

                // The device's progress reports and its absence while it restarts belong to the
                // factory reset from now on.
                IoC.Instance.Get<FactoryResetStateService>().Start(rmDevice, this.actionType);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(this, "Could not start the factory reset.", ex);
                MessageCallback.Invoke("Could not start the factory reset. Exception: " + ex.Message);
                return false;
            }
        }
    }
}
