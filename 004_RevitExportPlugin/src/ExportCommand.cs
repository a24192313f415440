/*
 * Provides two Revit commands: one opens the export dialog as a single modeless window, and the
 * other opens the dashboard page in the browser. The dialog lives in a static field, so clicking
 * the button again only focuses the open window. DiscardDialog clears that field; until it is
 * called, Execute keeps focusing the old dialog. The static project settings build the dashboard
 * URL.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitExportPlugin.Views;
using Obtevia;
using System.Windows;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows.Threading;
using Sentry;

namespace RevitExportPlugin 
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class ExportCommand : IExternalCommand
    {
        /// <summary>
        /// Holds the one open dialog; while it is non-null, Execute focuses it instead of building
        /// a new one.
        /// </summary>
        static ExportDialog _dlg = null;

        public static string ProjectId { get; set; }
        public static string ModelName { get; set; }
        public static string Discipline { get; set; }
        public static string DefaultRole { get; set; }

        /// <summary>
        /// With no ProjectId set, the link falls back to the project list; with ProjectId "p1" it
        /// becomes DashboardUrl + "/projects/p1/models".
        /// </summary>
        public static string ModelsUrl =>
            string.IsNullOrEmpty(ProjectId)
                ? QEnvironment.DashboardUrl + "/projects/"
                : QEnvironment.DashboardUrl + "/projects/" + ProjectId + "/models";

        /// <summary>
        /// Clears the singleton so the next Execute creates a fresh dialog.
        /// </summary>
        public static void DiscardDialog()
        {
            _dlg = null; 
        }

        public Result Execute(
            ExternalCommandData commandData,
            ref string message,
            ElementSet elements)
        {
            if(_dlg != null)
            {
                // Since this is a singleton the user has probably clicked the button more than once
                _dlg.Focus(); 
                return Result.Succeeded;
            }

            _dlg = new ExportDialog();

            _dlg.SetInitialPage(); 
            // Show is modeless, so Execute returns Succeeded while the dialog stays open.
            _dlg.Show();
            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class DashboardCommand : IExternalCommand
    {
        public Result Execute(
            ExternalCommandData commandData,
            ref string message,
            ElementSet elements)
        {
            // UseShellExecute lets the operating system open the URL in the default browser.
            Process.Start(new ProcessStartInfo(ExportCommand.ModelsUrl ?? "") { UseShellExecute = true });
            return Result.Succeeded;
        }
    }
}
