/*
 * A single content panel holds three pages, and only the one passed to ShowPage is visible.
 * StartExport copies the chosen project, name, discipline and role into ExportCommand's static
 * properties before raising the external event. The handler reports back through two delegates,
 * UpdateProgress and Finished, that queue their work on the window's dispatcher. Cancelling sets a
 * volatile flag, and UpdateProgress passes it back to the handler as its return value. Closing the
 * window sets that flag too, disposes the event and calls ExportCommand.DiscardDialog.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using Obtevia;

namespace RevitExportPlugin.Views
{
    /// <summary>
    /// The modeless export window, built in code: sign in, pick a project that allows creating
    /// models, name the model, then export with a progress bar that can cancel. The export itself
    /// runs in ExportHandler, which Revit calls in API context when this window raises its
    /// external event.
    /// </summary>
    public class ExportDialog : Window
    {
        readonly ExportHandler _handler = new ExportHandler();
        readonly ExternalEvent _exportEvent;
        /// <summary>
        /// Volatile so that a read in UpdateProgress sees a write made by the Cancel button or by
        /// closing, even from another thread.
        /// </summary>
        volatile bool _cancelled;

        readonly TextBlock _status = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) };
        readonly StackPanel _signInPage = new StackPanel();
        readonly StackPanel _projectPage = new StackPanel();
        readonly StackPanel _progressPage = new StackPanel();
        readonly ComboBox _projects = new ComboBox();
        readonly TextBox _modelName = new TextBox();
        /// <summary>
        /// The box is editable, so the discipline can be free text; StartExport reads Text, not
        /// SelectedItem.
        /// </summary>
        readonly ComboBox _discipline = new ComboBox { IsEditable = true, ItemsSource = new[] { "Architecture", "Structure", "MEP", "Civil", "Other" }, SelectedIndex = 0 };
        readonly ComboBox _role = new ComboBox { ItemsSource = new[] { "Viewer", "Contributor" }, SelectedIndex = 0 };
        readonly ProgressBar _progress = new ProgressBar { Height = 18, Minimum = 0, Maximum = 100 };
        readonly Button _cancel = new Button { Content = "Cancel" };

        public ExportDialog()
        {
            Title = "Export to Obtevia";
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;

            Button signIn = new Button { Content = "Sign in" };
            // Mandatory mode reports a failed sign-in in the status line, while the silent attempt
            // in SetInitialPage stays quiet.
            signIn.Click += async (s, e) => await SignIn(AuthMode.Mandatory);
            _signInPage.Children.Add(new TextBlock { Text = "Sign in to Obtevia to export this model.", TextWrapping = TextWrapping.Wrap });
            _signInPage.Children.Add(signIn);

            Button export = new Button { Content = "Export", Margin = new Thickness(0, 8, 0, 0) };
            export.Click += (s, e) => StartExport();
            AddField(_projectPage, "Project", _projects);
            AddField(_projectPage, "Model name", _modelName);
            AddField(_projectPage, "Discipline", _discipline);
            AddField(_projectPage, "Default role", _role);
            _projectPage.Children.Add(export);

            // This only sets the flag; the export learns of it the next time it calls
            // UpdateProgress and gets false.
            _cancel.Click += (s, e) => _cancelled = true;
            _progressPage.Children.Add(_progress);
            _progressPage.Children.Add(_cancel);

            StackPanel content = new StackPanel { Margin = new Thickness(12) };
            content.Children.Add(_signInPage);
            content.Children.Add(_projectPage);
            content.Children.Add(_progressPage);
            content.Children.Add(_status);
            Content = content;

            // Created here, inside ExportCommand.Execute, where Revit allows it.
            _exportEvent = ExternalEvent.Create(_handler);
            // InvokeAsync queues the bar update and returns at once, so the handler never waits on
            // the window; the return value tells it whether to go on.
            _handler.UpdateProgress = percent =>
            {
                Dispatcher.InvokeAsync(() => _progress.Value = percent);
                return !_cancelled;
            };
            _handler.Finished = (model, error) => Dispatcher.InvokeAsync(() => ShowResult(model, error));

            // A closed window cancels any running export and disposes the event, so it can no
            // longer be raised.
            Closed += (s, e) =>
            {
                _cancelled = true;
                _exportEvent.Dispose();
                ExportCommand.DiscardDialog();
            };
        }

        /// <summary>
        /// Starts on the sign-in page and moves on to the projects when a silent sign-in succeeds.
        /// </summary>
        public async void SetInitialPage()
        {
            ShowPage(_signInPage);
            // The sign-in page stays shown unless this attempt finds a token.
            await SignIn(AuthMode.Public);
        }

        static void AddField(Panel page, string label, Control field)
        {
            page.Children.Add(new Label { Content = label, Padding = new Thickness(0, 6, 0, 2) });
            page.Children.Add(field);
        }

        void ShowPage(Panel page)
        {
            // Collapsed pages take no space, so SizeToContent fits the height to the visible page.
            foreach (Panel p in new[] { _signInPage, _projectPage, _progressPage })
            {
                p.Visibility = p == page ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        async System.Threading.Tasks.Task SignIn(AuthMode mode)
        {
            try
            {
                _status.Text = "";
                await ApiClient.Initialize(mode);
                // No token means nobody signed in, so the sign-in page stays.
                if (ApiClient.Token == null)
                {
                    return;
                }
                _status.Text = "Signed in as " + ApiClient.CurrentEmail;
                // Only projects that allow creating models are listed; if none are, nothing is
                // selected and StartExport refuses.
                _projects.ItemsSource = (await ApiClient.ListProjects()).Where(project => project.CanCreateModels()).ToList();
                _projects.SelectedIndex = 0;
                ShowPage(_projectPage);
            }
            catch (Exception e)
            {
                // A failed silent attempt clears the status instead of showing an error.
                _status.Text = mode == AuthMode.Public ? "" : "Sign-in failed: " + e.Message;
            }
        }

        void StartExport()
        {
            // This rejects a missing project and a name that is empty or only whitespace.
            if (_projects.SelectedItem is not ProjectView project || string.IsNullOrWhiteSpace(_modelName.Text))
            {
                _status.Text = "Choose a project and enter a model name.";
                return;
            }

            // These are set before Raise so they are in place when the handler runs.
            ExportCommand.ProjectId = project.Id;
            ExportCommand.ModelName = _modelName.Text.Trim();
            ExportCommand.Discipline = _discipline.Text;
            ExportCommand.DefaultRole = _role.Text;

            // This resets the state left by an earlier run, so a new export starts uncancelled at
            // 0%.
            _cancelled = false;
            _progress.Value = 0;
            _cancel.IsEnabled = true;
            _status.Text = "Exporting " + ExportCommand.ModelName + "...";
            ShowPage(_progressPage);
            // Raise returns at once; the outcome arrives later through Finished.
            _exportEvent.Raise();
        }

        void ShowResult(ModelView model, Exception error)
        {
            // Cancel is disabled once the export has ended.
            _cancel.IsEnabled = false;
            if (model != null)
            {
                _progress.Value = 100;
                // On success the progress page stays shown, with the bar full.
                _status.Text = ExportCommand.ModelName + " was exported. Its project's models: " + ExportCommand.ModelsUrl;
                return;
            }
            // A null model without an error covers cancellation; the project page comes back with
            // its fields kept, ready for another try.
            _status.Text = error != null ? "The export failed: " + error.Message : "The export was cancelled or failed.";
            ShowPage(_projectPage);
        }
    }
}
