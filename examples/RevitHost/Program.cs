// The example host: it plays Revit for the add-in. Like Revit it reads the add-in's manifest and loads the
// commands it names; it opens a document built in the Revit stand-in (stubs/Revit: two walls joined at a corner,
// a floor, a flat roof and a door hosted in a wall, solids in feet); then it does what ExportDialog does after the
// user signs in, picks a project and names the model: it raises the export's external event and, being the host,
// runs the raised ExportHandler, which reads the document and uploads it as a new model to the cloud stand-in
// (stubs/CloudServer, at OBTEVIA_SERVER_URL, by default http://127.0.0.1:5280; the README starts both). Then it
// loads the registered version back from the server with the library. Only the WPF window is left out.
// With the argument "dashboard" it also runs DashboardCommand, which opens the project's models page through the shell.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obtevia;
using Obtevia.MicroIfc;
using RevitExportPlugin;
using RevitGeometryTranslation.Tests;

// Revit's start: the manifest names the assembly and the command classes.
string manifest = Path.Combine(AppContext.BaseDirectory, "RevitExportPlugin.addin");
var commands = new Dictionary<string, IExternalCommand>();
foreach (XElement addIn in XDocument.Load(manifest).Root.Elements("AddIn"))
{
    Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), (string)addIn.Element("Assembly")));
    var command = (IExternalCommand)Activator.CreateInstance(assembly.GetType((string)addIn.Element("FullClassName"), true));
    commands[command.GetType().Name] = command;
    Console.WriteLine($"Add-in command \"{(string)addIn.Element("Text")}\": {command.GetType().FullName}");
}

Document doc = BuildDocument();
var app = new UIApplication(doc);
Console.WriteLine("Document: " + string.Join(", ", new FilteredElementCollector(doc).WherePasses(new ElementIsElementTypeFilter(true))
    .GroupBy(e => e.Category?.Name ?? e.GetType().Name).Select(g => $"{g.Count()} {g.Key}")));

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
int nextReport = 25;
var handler = new ExportHandler
{
    UpdateProgress = percent =>
    {
        for (; percent >= nextReport; nextReport += 25) Console.WriteLine($"Progress {percent}%");
        return true;
    },
    Finished = (model, error) => { if (error is null) finished.SetResult(model); else finished.SetException(error); },
};
ExternalEvent.Create(handler).Raise();
// Revit, when idle, runs the handlers of raised events in API context.
app.ExecutePendingEvents();
ModelView exported = await finished.Task;
if (exported is null)
{
    Console.WriteLine("The export was cancelled or failed.");
    return 1;
}

// Family instances of classes the exporter doesn't declare (the door) keep their geometry and properties only.
IxnoMex exporter = handler.Exporter;
Console.WriteLine($"Exported: {Classes(exporter.Declarations.GetEnumerator().Select(d => d.id))}; {exporter.ProductMapper.Count} products " +
    $"with geometry, {exporter.Declarations.GetEnumerator().Count(d => exporter.ProductMapper.ContainsKey(d.guid))} of them declared");

// What the server registered, loaded back from its storage with the library.
VersionInfo version = (await ApiClient.GetVersionHistory(DbInfo.InitializeForDbModels(exported.ProjectId, exported.Id))).GetDefaultVersionToOpen();
Console.WriteLine($"Server registered model \"{exported.Name}\" ({exported.Id}), version {version.Id} \"{version.Title}\" ({version.Visibility}, {version.State})");
Model loaded = await ModelSerialization.Load(exported.StorageUrl, version.Id);
var declarations = await loaded.GetDeclarationTable();
GeometryTable geometry = await loaded.GetGeometry();
Console.WriteLine($"Loaded back: {Classes(declarations.GetEnumerator().Select(d => d.Item2))}; " +
    $"{declarations.GetEnumerator().Count(d => geometry.GetGeometry(d.Item1) is not null)} declared products with geometry");
Console.WriteLine($"Thumbnails: {exported.StorageUrl.TrimEnd('/')}/{StoragePaths.Thumbnail(version.Id, 0)} (to Thumbnail3.png)");

if (args.Contains("dashboard"))
{
    string message = "";
    try
    {
        commands["DashboardCommand"].Execute(new ExternalCommandData(app), ref message, new ElementSet());
        Console.WriteLine("Dashboard opened: " + ExportCommand.ModelsUrl);
    }
    catch (Exception e)
    {
        Console.WriteLine($"The shell could not open {ExportCommand.ModelsUrl}: {e.Message}");
    }
}
return 0;

// "2 IfcWall, 1 IfcSlab, ...": the IFC names of the declared classes.
static string Classes(IEnumerable<ObjectId> ids) => string.Join(", ", ids.GroupBy(id => id.AsIfcObjectDefinitionEnum).OrderBy(g => g.Key)
    .Select(g => $"{g.Count()} {Enum.GetNames<IfcObjectDefinitionEnum>().First(n => n.StartsWith("Ifc") && Enum.Parse<IfcObjectDefinitionEnum>(n) == g.Key)}"));

// Two walls joined at a corner, a floor, a flat roof and a door in the first wall, in feet (Revit's internal unit).
// The boxes are built by the stand-in's BRepBuilder (RevitSolids, shared with the tests).
static Document BuildDocument()
{
    var doc = new Document();
    Solid Box(double x, double y, double z, double dx, double dy, double dz) =>
        SolidUtils.CreateTransformed(RevitSolids.Box(dx, dy, dz), Transform.CreateTranslation(new XYZ(x, y, z)));
    var concrete = new Material(doc) { Name = "Concrete", Color = new Color(180, 180, 180) };
    var wallType = new WallType(doc, WallKind.Basic) { Name = "Concrete 200", FamilyName = "Basic Wall" };
    wallType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[] { new CompoundStructureLayer(0.66, concrete.Id) }));
    var front = new Wall(doc, wallType);
    front.SetGeometry(new[] { Box(0, 0, 0, 30, 0.66, 10) });
    new Wall(doc, wallType).SetGeometry(new[] { Box(0, 0.66, 0, 0.66, 19.34, 10) });
    new Floor(doc, new FloorType(doc) { Name = "Slab 300", FamilyName = "Floor" }).SetGeometry(new[] { Box(0, 0, -1, 30, 20, 1) });
    new RoofBase(doc, new HostObjAttributes(doc) { Name = "Flat 300", FamilyName = "Basic Roof" }).SetGeometry(new[] { Box(0, 0, 10, 30, 20, 1) });
    var door = new FamilySymbol(doc) { Name = "900x2100", FamilyName = "Single Door" };
    door.SetGeometry(new[] { Box(0, 0, 0, 3, 0.2, 7) });
    new FamilyInstance(doc, door, Transform.CreateTranslation(new XYZ(12, 0.23, 0)), front) { Category = new Category(BuiltInCategory.OST_Doors) };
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
        catch (HttpRequestException) when (attempt < 150)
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
