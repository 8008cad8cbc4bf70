using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using VisuNetCC4.Models;

// The image and clone wizards are not joined yet (see the exclusion list in the project file):
// until they are, these entry points of the device lists refuse to start.
namespace VisuNetCC4.Commands
{
    public class ApplyImageWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The applyimage wizard is not joined yet.");
        }
    }

    public class CaptureImageWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The captureimage wizard is not joined yet.");
        }
    }

    public class CloneDeviceWizardCommand
    {
        public CloneDeviceWizardCommand(IDialogService dialogService)
        {
        }

        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The clone wizard is not joined yet.");
        }
    }
}
