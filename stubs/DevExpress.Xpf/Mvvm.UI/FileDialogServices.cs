// Stand-in for DevExpress WPF types, written from this program's callers: the open file, save
// file and folder browser dialog services.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace DevExpress.Mvvm.UI
{
    public class OpenFileDialogService : ServiceBase, IOpenFileDialogService
    {
        public string Title { get; set; }

        public string Filter { get; set; }

        public IFileInfo File { get; private set; }

        /// <summary>
        /// The fileOK argument is ignored in this stub: the library calls it from the dialog's
        /// FileOk event so the callback can cancel the choice, but here the file is taken as soon
        /// as the dialog returns true.
        /// </summary>
        public bool ShowDialog(Action<CancelEventArgs> fileOK = null, string directoryName = null)
        {
            var dialog = new OpenFileDialog { Title = this.Title, Filter = this.Filter, InitialDirectory = directoryName };
            if (dialog.ShowDialog(this.GetOwnerWindow()) != true)
            {
                return false;
            }

            this.File = new FileInfoWrapper(dialog.FileName);
            return true;
        }
    }

    public class SaveFileDialogService : ServiceBase, ISaveFileDialogService
    {
        public string Filter { get; set; }

        public string DefaultExt { get; set; }

        public IFileInfo File { get; private set; }

        public bool ShowDialog()
        {
            var dialog = new SaveFileDialog { Filter = this.Filter, DefaultExt = this.DefaultExt };
            if (dialog.ShowDialog(this.GetOwnerWindow()) != true)
            {
                return false;
            }

            this.File = new FileInfoWrapper(dialog.FileName);
            return true;
        }
    }

    public class FolderBrowserDialogService : ServiceBase, IFolderBrowserDialogService
    {
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(FolderBrowserDialogService));

        public string Description
        {
            get => (string)this.GetValue(DescriptionProperty);
            set => this.SetValue(DescriptionProperty, value);
        }

        public string ResultPath { get; private set; }

        public bool ShowDialog()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = this.Description, SelectedPath = this.ResultPath })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }

                this.ResultPath = dialog.SelectedPath;
                return true;
            }
        }
    }

    public class FileInfoWrapper : IFileInfo
    {
        private readonly FileInfo fileInfo;

        public FileInfoWrapper(string fileName)
            : this(new FileInfo(fileName))
        {
        }

        public FileInfoWrapper(FileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
        }

        public string DirectoryName => this.fileInfo.DirectoryName;

        public string Name => this.fileInfo.Name;
    }
}
