// Stand-in for the cloud API (see Program.cs): the signed-in user, the project list, models with a
// storage URL on this server, each model's versions as the client reports them, and the dashboard's
// plain pages of projects and models that the add-in opens in a browser.
using System.Net;

namespace CloudServer;

public class Api
{
    private readonly CloudState _state;
    private readonly Storage _storage;

    public record CreateModelProperties(string? Name, string? Discipline, string? FileName, string? DefaultRole);
    public record VersionProperties(string? VersionId, string? Title, string? Description, string? PublicParentId, string? PersonalParentId, string? Visibility, string? State);
    public record PublishProperties(string? Title);

    public Api(CloudState state, Storage storage)
    {
        _state = state;
        _storage = storage;
    }

    public void Map(WebApplication app)
    {
        app.MapGet("/api/client/me", (HttpContext context) => Results.Bytes(UserBinary(CurrentUser(context)), "application/octet-stream"));
        app.MapGet("/api/projects", () => Errors.Answer(() => ListProjects()));
        app.MapPost("/api/projects/{projectId}/models", (HttpContext context, string projectId, CreateModelProperties properties) =>
            Errors.Answer(() => CreateModel(context, projectId, properties)));
        app.MapPut("/api/projects/{projectId}/models/{modelId}/notify-revit-export", (HttpContext context, string projectId, string modelId, VersionProperties properties) =>
            Errors.Answer(() => NotifyRevitExport(CurrentUser(context), GetModel(projectId, modelId), properties)));
        app.MapGet("/api/client/models/{modelId}/version-history", (HttpContext context, string modelId) =>
            Errors.Answer(() =>
            {
                var history = History(GetModel(null, modelId), CurrentUser(context));
                return new { history.LastPublicVersion, history.LastPersonalVersion, history.CurrentConflictVersion, history.Versions };
            }));
        app.MapPut("/api/projects/{projectId}/models/{modelId}/save", Save);
        app.MapPut("/api/projects/{projectId}/models/{modelId}/publish", (HttpContext context, string projectId, string modelId, PublishProperties properties) =>
            Errors.Answer(() => Publish(CurrentUser(context), GetModel(projectId, modelId), properties.Title)));
        app.MapGet("/dashboard/projects", () => Page("Projects", _state.Projects.Select(p => p.Name)));
        app.MapGet("/dashboard/projects/{projectId}/models", (string projectId) =>
            _state.Projects.FirstOrDefault(p => p.Id == projectId) is { } project
                ? Page(project.Name, project.Models.Select(m => m.Name))
                : Results.NotFound());
    }

    private IResult Page(string title, IEnumerable<string> items)
    {
        lock (_state.Lock)
        {
            var list = string.Concat(items.Select(item => $"<li>{WebUtility.HtmlEncode(item)}</li>"));
            return Results.Content($"<html><body><h1>{WebUtility.HtmlEncode(title)}</h1><ul>{list}</ul></body></html>", "text/html");
        }
    }

    private static User CurrentUser(HttpContext context) => (User)context.Items[nameof(User)]!;

    /// <summary>
    /// The user in the client's binary UserLaunchDataViewArray form, as a one-element array.
    /// </summary>
    private static byte[] UserBinary(User user)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);
        writer.Write(1);
        writer.Write(user.Id);
        writer.Write(user.Name);
        writer.Write(user.Email);
        writer.Write(0);
        writer.Write(false);
        writer.Write(0);
        writer.Flush();
        return stream.ToArray();
    }

    private object ListProjects()
    {
        lock (_state.Lock)
        {
            return new
            {
                Data = _state.Projects.Select(p => new
                {
                    p.Id,
                    p.Name,
                    CurrentUserAccess = "Owner",
                    IsSampleProject = false,
                    ModelCount = p.Models.Count,
                    Organization = new { Name = "Local Organization", SubscriptionPlan = new { MaxModelsPerProject = new { IsUnlimited = true }, CanExportModels = true } },
                }).ToArray()
            };
        }
    }

    private object CreateModel(HttpContext context, string projectId, CreateModelProperties properties)
    {
        if (string.IsNullOrWhiteSpace(properties.Name))
            throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", "A model needs a name.");
        var user = CurrentUser(context);
        Model model;
        lock (_state.Lock)
        {
            var project = _state.Projects.FirstOrDefault(p => p.Id == projectId)
                          ?? throw new ApiException(HttpStatusCode.NotFound, "NotFound", $"No project {projectId}.");
            model = new Model { Name = properties.Name, Project = project, Bucket = "models" };
            project.Models.Add(model);
        }
        var storageUrl = $"{Storage.BaseUrl(context.Request)}/storage/{model.Bucket}/{model.Id}";
        return new
        {
            model.Id,
            model.Name,
            ProjectId = model.Project.Id,
            ProjectName = model.Project.Name,
            StorageUrl = storageUrl,
            ReadStorageUrl = storageUrl,
            WriteStorageUrl = storageUrl,
            UserAccess = "Full",
            User = new { user.Id, user.Name, user.Email, Avatar = Array.Empty<byte>() },
        };
    }

    private Model GetModel(string? projectId, string modelId)
    {
        lock (_state.Lock)
        {
            var model = _state.FindModel(modelId);
            if (model == null || (projectId != null && model.Project.Id != projectId))
                throw new ApiException(HttpStatusCode.NotFound, "NotFound", $"No model {modelId} in project {projectId}.");
            return model;
        }
    }

    private object NotifyRevitExport(User user, Model model, VersionProperties properties)
    {
        if (string.IsNullOrEmpty(properties.VersionId) || string.IsNullOrEmpty(properties.State))
            throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", "A version needs an id and a state.");
        lock (_state.Lock)
            AddVersion(model, NewVersion(user, properties, properties.Visibility != "ePersonal"));
        return new { };
    }

    /// <summary>
    /// Reads ModelVersionProperties and the modifications that follow them, stores the modifications
    /// in the model's storage as the version's Modifications.bin and answers the binary history.
    /// </summary>
    private async Task<IResult> Save(HttpContext context, string projectId, string modelId)
    {
        try
        {
            var user = CurrentUser(context);
            var model = GetModel(projectId, modelId);
            using var body = new MemoryStream();
            await context.Request.Body.CopyToAsync(body);
            body.Position = 0;
            using var reader = new BinaryReader(body);
            VersionProperties properties;
            try
            {
                properties = new VersionProperties(reader.ReadString(), reader.ReadString(), reader.ReadBoolean() ? reader.ReadString() : null,
                    reader.ReadString(), reader.ReadBoolean() ? reader.ReadString() : null, reader.ReadString(), reader.ReadString());
            }
            catch (EndOfStreamException)
            {
                throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", "The body holds no complete ModelVersionProperties.");
            }
            if (properties.Visibility != "ePersonal" || properties.State != "OnlyModifications")
                throw new ApiException(HttpStatusCode.BadRequest, "BadRequest", $"{properties.VersionId} is not a personal modifications version.");
            lock (_state.Lock)
            {
                if (model.Get(properties.PublicParentId) is not { IsPublic: true } || (properties.PersonalParentId != null && model.Get(properties.PersonalParentId) == null))
                    throw new ApiException(HttpStatusCode.BadRequest, "InvalidVersion", $"The parents of {properties.VersionId} are not versions of model {model.Id}.");
            }

            Storage.WriteFile(_storage.ObjectPath(model.Bucket, $"{model.Id}/Versions/{properties.VersionId}/Modifications.bin"), body.ToArray()[(int)body.Position..]);
            using var answer = new MemoryStream();
            using var writer = new BinaryWriter(answer);
            lock (_state.Lock)
            {
                AddVersion(model, NewVersion(user, properties, false));
                var (lastPublic, personal, conflict, versions) = History(model, user);
                lastPublic.Write(writer);
                writer.Write(personal != null);
                personal?.Write(writer);
                writer.Write(conflict != null);
                conflict?.Write(writer);
                writer.Write(versions.Count);
                versions.ForEach(v => v.Write(writer));
            }
            writer.Flush();
            return Results.Bytes(answer.ToArray(), "application/octet-stream");
        }
        catch (ApiException e)
        {
            return Errors.Result(e.Status, e.Error, e.Message);
        }
    }

    /// <summary>
    /// Makes the user's personal version public: the new public version takes its parents, state and
    /// stored files, and the user follows the public versions again.
    /// </summary>
    private object Publish(User user, Model model, string? title)
    {
        Version current, published;
        lock (_state.Lock)
        {
            var lastPublic = model.LastPublicVersion ?? throw new ApiException(HttpStatusCode.NotFound, "NotFound", $"Model {model.Id} has no public version.");
            if (!model.PersonalVersionOf.TryGetValue(user.Id, out var personalId))
                return lastPublic;
            current = model.Get(personalId)!;
            if (current.PublicParentId != lastPublic.VersionId)
                throw new ApiException(HttpStatusCode.BadRequest, "InvalidVersion", $"{current.VersionId} is not in sync with the latest public version {lastPublic.VersionId}.");
            published = new Version
            {
                VersionId = Guid.NewGuid().ToString("N"), Title = title, Description = current.Description, CreatorId = user.Id,
                PublicParentId = current.PublicParentId, PersonalParentId = current.PersonalParentId, IsPublic = true, State = current.State,
            };
        }
        var from = _storage.ObjectPath(model.Bucket, $"{model.Id}/Versions/{current.VersionId}/.");
        if (Directory.Exists(from))
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                Storage.WriteFile(_storage.ObjectPath(model.Bucket, $"{model.Id}/Versions/{published.VersionId}/{Path.GetRelativePath(from, file)}"), File.ReadAllBytes(file));
        }
        lock (_state.Lock)
            AddVersion(model, published);
        return published;
    }

    private static Version NewVersion(User user, VersionProperties properties, bool isPublic) => new()
    {
        VersionId = properties.VersionId!, Title = properties.Title, Description = properties.Description, CreatorId = user.Id,
        PublicParentId = properties.PublicParentId, PersonalParentId = properties.PersonalParentId, IsPublic = isPublic, State = properties.State!,
    };

    /// <summary>
    /// Adds or replaces a version. A valid public version makes its creator follow the public
    /// versions; a valid personal one becomes its creator's current version.
    /// </summary>
    private static void AddVersion(Model model, Version version)
    {
        version.Timestamp = DateTime.UtcNow;
        model.Versions.RemoveAll(v => v.VersionId == version.VersionId);
        model.Versions.Add(version);
        if (version.IsValid && version.IsPublic)
            model.PersonalVersionOf.Remove(version.CreatorId!);
        else if (version.IsValid)
            model.PersonalVersionOf[version.CreatorId!] = version.VersionId;
    }

    /// <summary>
    /// The model's history as the user sees it: the last public version, the user's current personal
    /// version, the user's newest version if it is a conflict, and the public and the user's versions.
    /// </summary>
    private (Version LastPublicVersion, Version? LastPersonalVersion, Version? CurrentConflictVersion, List<Version> Versions) History(Model model, User user)
    {
        lock (_state.Lock)
        {
            var lastPublic = model.LastPublicVersion ?? throw new ApiException(HttpStatusCode.NotFound, "NotFound", $"Model {model.Id} has no public version.");
            var personal = model.PersonalVersionOf.TryGetValue(user.Id, out var id) ? model.Get(id) : null;
            var newest = model.Versions.Where(v => v.CreatorId == user.Id).MaxBy(v => v.Timestamp);
            return (lastPublic, personal, newest?.State == "Conflict" ? newest : null, model.Versions.Where(v => v.IsPublic || v.CreatorId == user.Id).ToList());
        }
    }
}
