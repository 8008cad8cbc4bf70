/*
 * Shows the about page. The constructor fills ten scroll viewers with RTF license texts from the
 * Resources folder next to the executable. The hyperlink handler opens a clicked link with the
 * system's default handler. Each license loads in two dispatcher steps. First, a "loading"
 * placeholder is queued at Render priority. Then the file content is queued at SystemIdle
 * priority, so the page is painted before the RTF parsing runs. A viewer that already holds a
 * document is left as it is.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Threading;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Properties;

namespace VisuNetCC4.Views.Main
{
    /// <summary>
    ///     Interaction logic for MainAboutView.xaml
    /// </summary>
    public partial class MainAboutView : UserControl
    {
        public MainAboutView()
        {
            InitializeComponent();

            // Each path is the execution folder plus "Resources" plus a file name, so these names
            // must match the files deployed there exactly.
            LoadLicense(pfEula, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "PF_EULA_TDOCT-5314__eng.rtf"));
            LoadLicense(controlzExLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_ControlzEx.rtf"));
            LoadLicense(devexpressLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_Devexpress.rtf"));
            LoadLicense(discUtilsLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_Discutil.rtf"));
            LoadLicense(log4NetLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_Log4Net.rtf"));
            LoadLicense(mahAppsMetroLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_MathAppsMetro.rtf"));
            LoadLicense(ninjectLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_Ninject.rtf"));
            LoadLicense(nUnitLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_NUnit.rtf"));
            LoadLicense(smartcodeLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_SCode.rtf"));
            LoadLicense(wpfBindingErrorsLic, Path.Combine(HelperFunctions.GetExecutionFolder(), "Resources", "License_WpfBindingErrors.rtf"));
        }


        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Starts the absolute URI through Process.Start, which hands it to the system's
            // registered handler for that scheme.
            Process.Start(e.Uri.AbsoluteUri);
        }

        /// <summary>
        /// Loads a license document to a flowDocumentScrollViewer.
        /// </summary>
        private void LoadLicense(FlowDocumentScrollViewer viewer, string file)
        {
            // Makes the call idempotent: a viewer that already shows a document is never reloaded
            // or reset to the placeholder.
            if (viewer.Document != null)
                return;

            Log.Debug(this, "Loading License file: " + file);

            // Both queued lambdas capture this variable. The first replaces it with the
            // placeholder document. The second loads the RTF into that same placeholder.
            FlowDocument doc = new FlowDocument();

            // Render is a higher priority than SystemIdle, so this placeholder step always runs
            // before the loading step queued below.
            this.Dispatcher.BeginInvoke(new Action(() =>
                                                   {
                                                       doc = new FlowDocument(new Paragraph(new Run(Strings.AboutLicenseView_LoadingLicense)));
                                                       viewer.Document = doc;
                                                   }), DispatcherPriority.Render);
            
            // SystemIdle work runs only when the dispatcher has nothing more urgent, so the view
            // and its placeholders appear first.
            this.Dispatcher.BeginInvoke(new Action(() =>
                                                   {
                                                       try
                                                       {
                                                           // The range spans the whole placeholder, so loading
                                                           // into it replaces the loading text with the license
                                                           // content.
                                                           TextRange range = new TextRange(doc.ContentStart, doc.ContentEnd);
                                                           // The file is opened read-only with FileShare.Read,
                                                           // so other readers of the same file do not block
                                                           // this one.
                                                           using (FileStream fs = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                                                           {
                                                               range.Load(fs, DataFormats.Rtf);
                                                           }
                                                       }
                                                       catch (Exception ex)
                                                       {
                                                           // Concatenating the exception uses its ToString, so
                                                           // the viewer shows the full exception text, not only
                                                           // its message.
                                                           doc = new FlowDocument(new Paragraph(new Run(Strings.AboutLicenseView_FailedLoadingLicense + " " + ex)));
                                                       }
                                                       // On success this reassigns the same placeholder
                                                       // object, which now holds the license. On failure it
                                                       // swaps in the error document.
                                                       viewer.Document = doc;
                                                   }), DispatcherPriority.SystemIdle);
        }
    }
}
