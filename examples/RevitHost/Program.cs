// The example host: it plays Revit for the add-in. Like Revit it reads the add-in's manifest and loads the
// commands it names; it opens a document built in the Revit stand-in (two walls, a floor, a roof and a family
// instance, each with solid geometry); then it does what ExportDialog does after the user signs in, picks a
// project and names the model: it raises the export's external event, and, being the host, runs the raised
// ExportHandler, which reads the document and uploads it as a new model to the cloud stand-in (stubs/CloudServer,
// at OBTEVIA_SERVER_URL, by default http://127.0.0.1:5280; the README starts both). Only the WPF window is left out.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using Obtevia;
using RevitExportPlugin;
using RevitGeometryTranslation.ObteviaToRevit;

// Revit's start: the manifest names the assembly and the command classes.
string manifest = Path.Combine(AppContext.BaseDirectory, "RevitExportPlugin.addin");
foreach (XElement addIn in XDocument.Load(manifest).Root.Elements("AddIn"))
{
    Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), (string)addIn.Element("Assembly")));
    var command = (IExternalCommand)Activator.CreateInstance(assembly.GetType((string)addIn.Element("FullClassName"), true));
    Console.WriteLine($"Add-in command \"{(string)addIn.Element("Text")}\": {command.GetType().FullName}");
}

var app = new UIApplication(BuildDocument());

// The dialog's part: sign in (this host plays the browser for the stand-in's sign-in page), choose a project that
// allows new models, name the model.
await WaitForServer();
await ApiClient.Initialize(new JsonHttpClient(QEnvironment.ApiUrl), new BinaryHttpClient(QEnvironment.ApiUrl), new HostBrowser(), AuthMode.Mandatory);
ProjectView project = (await ApiClient.ListProjects()).First(p => p.CanCreateModels());
ExportCommand.ProjectId = project.Id;
ExportCommand.ModelName = "RevitHost example";
ExportCommand.Discipline = "Architecture";
ExportCommand.DefaultRole = "Viewer";
Console.WriteLine($"Signed in as {ApiClient.CurrentEmail}; exporting to project \"{project.Name}\"");

var finished = new TaskCompletionSource<ModelView>();
var handler = new ExportHandler
{
    UpdateProgress = percent => { Console.Write($"\rProgress {percent,3}%"); return true; },
    Finished = (model, error) => { if (error is null) finished.SetResult(model); else finished.SetException(error); },
};
ExternalEvent.Create(handler).Raise();
// Revit, when idle, runs the handlers of raised events in API context.
app.ExecutePendingEvents();
ModelView exported = await finished.Task;
Console.WriteLine();
Console.WriteLine(exported is null ? "The export was cancelled or failed." : $"Exported model {exported.Name} ({exported.Id}) to {exported.StorageUrl}");
Console.WriteLine($"The dashboard command opens {ExportCommand.ModelsUrl}");
return exported is null ? 1 : 0;

// Two walls, a floor, a flat roof and a family instance, in feet (Revit's internal unit). The boxes are made by
// the kernel and built into Revit solids by the geometry translation.
static Document BuildDocument()
{
    var doc = new Document();
    Solid Box(double x, double y, double z, double dx, double dy, double dz) => SolidUtils.CreateTransformed(
        new Brep(PrimitiveCreation.CreateBox(dx, dy, dz)).TranslateToRevit(), Transform.CreateTranslation(new XYZ(x, y, z)));
    var concrete = new Material(doc) { Name = "Concrete", Color = new Color(180, 180, 180) };
    var wallType = new WallType(doc, WallKind.Basic) { Name = "Concrete 200", FamilyName = "Basic Wall" };
    wallType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[] { new CompoundStructureLayer(0.66, concrete.Id) }));
    new Wall(doc, wallType).SetGeometry(new[] { Box(0, 0, 0, 30, 0.66, 10) });
    new Wall(doc, wallType).SetGeometry(new[] { Box(0, 19.34, 0, 30, 0.66, 10) });
    new Floor(doc, new FloorType(doc) { Name = "Slab 300", FamilyName = "Floor" }).SetGeometry(new[] { Box(0, 0, -1, 30, 20, 1) });
    new RoofBase(doc, new HostObjAttributes(doc) { Name = "Flat 300", FamilyName = "Basic Roof" }).SetGeometry(new[] { Box(0, 0, 10, 30, 20, 1) });
    var table = new FamilySymbol(doc) { Name = "1800x900", FamilyName = "Table" };
    table.SetGeometry(new[] { Box(0, 0, 0, 6, 3, 2.5) });
    new FamilyInstance(doc, table, Transform.CreateTranslation(new XYZ(12, 8, 0)), null);
    return doc;
}

// The cloud stand-in may still be starting when the README's command starts this host.
static async Task WaitForServer()
{
    using var client = new HttpClient();
    for (int attempt = 0; ; attempt++)
    {
        try
        {
            (await client.GetAsync(QEnvironment.ApiUrl + "projects")).Dispose();
            return;
        }
        catch (HttpRequestException) when (attempt < 100)
        {
            await Task.Delay(200);
        }
    }
}

/// <summary>The desktop sign-in, with the browser played by the host: it follows the sign-in page's redirect.</summary>
class HostBrowser : DesktopAuthClient
{
    public override void OpenUrl(string url) => Task.Run(async () =>
    {
        using var browser = new HttpClient();
        (await browser.GetAsync(url)).Dispose();
    });

    public override string GetSecureStoragePath() => Path.Combine(Path.GetTempPath(), "RevitHost-signin");
}
