using System;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obtevia;

namespace RevitExportPlugin
{
    /// <summary>
    /// The export, run by Revit in API context when the modeless ExportDialog raises its external
    /// event: reads the document into tables, creates the model set in ExportCommand's ProjectId,
    /// ModelName, Discipline and DefaultRole, and uploads the tables as its first version.
    /// </summary>
    public class ExportHandler : IExternalEventHandler
    {
        /// <summary>
        /// Progress from 0 to 100: reading the document takes the first half, the upload the
        /// second. Returning false cancels.
        /// </summary>
        public Func<int, bool> UpdateProgress { get; set; } = percent => true;

        /// <summary>
        /// Called when an export started by Execute ends, on a thread-pool thread: with the created
        /// model, or null when cancelled or failed, and the exception if one ended it.
        /// </summary>
        public Action<ModelView, Exception> Finished { get; set; } = (model, error) => { };

        /// <summary>The tables the last Execute read from the document (for the host to report).</summary>
        internal IxnoMex Exporter { get; private set; }

        public string GetName() => "Obtevia export";

        public void Execute(UIApplication app)
        {
            Task<ModelView> export;
            try
            {
                export = Export(app.ActiveUIDocument.Document);
            }
            catch (Exception e)
            {
                export = Task.FromException<ModelView>(e);
            }
            export.ContinueWith(t => Finished(t.IsCompletedSuccessfully ? t.Result : null, t.Exception?.InnerException));
        }

        /// <summary>
        /// Reads the document at once, on the calling thread, which must be in Revit's API context;
        /// the model creation and upload go on in the returned task. The result is null when the
        /// user cancelled or the reading failed.
        /// </summary>
        public Task<ModelView> Export(Document doc)
        {
            bool cancelled = false;
            // Once the user has cancelled, every later call reports the cancel too.
            bool Progress(int percent)
            {
                cancelled = cancelled || !UpdateProgress(percent);
                return !cancelled;
            }

            IxnoMex exporter = Exporter = new IxnoMex(doc);
            if (!exporter.ExportRevitDB(percent => Progress(percent / 2)))
            {
                return Task.FromResult<ModelView>(null);
            }

            return Task.Run(async () =>
            {
                CreateModelProperties properties = new CreateModelProperties
                {
                    Name = ExportCommand.ModelName,
                    Discipline = ExportCommand.Discipline,
                    DefaultRole = ExportCommand.DefaultRole,
                };
                ModelView model = await ApiClient.CreateModel(ExportCommand.ProjectId, properties);
                await exporter.SaveMasterAndDerivedData(model, percent => Progress(50 + percent / 2));
                return cancelled ? null : model;
            });
        }
    }
}
