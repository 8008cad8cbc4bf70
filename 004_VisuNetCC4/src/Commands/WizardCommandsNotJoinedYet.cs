using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using VisuNetCC4.Models;

// The wizards and the action service's tasks are not joined yet (see the exclusion list in the
// project file): until they are, these entry points of the device lists refuse to start.
namespace VisuNetCC4.Commands
{
    public class FirmwareUpdateWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The firmwareupdate wizard is not joined yet.");
        }
    }

    public class RestartWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The restart wizard is not joined yet.");
        }
    }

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

    public class ShutdownWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The shutdown wizard is not joined yet.");
        }
    }

    public class DownloadWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The download wizard is not joined yet.");
        }
    }

    public class UploadWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The upload wizard is not joined yet.");
        }
    }

    public class CleanupWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The cleanup wizard is not joined yet.");
        }
    }

    public class ThemeWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The theme wizard is not joined yet.");
        }
    }

    public class ConvertWizardCommand
    {
        public void Execute(List<XmlRMDevice> devices)
        {
            throw new NotSupportedException("The convert wizard is not joined yet.");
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
