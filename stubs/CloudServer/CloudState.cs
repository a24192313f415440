// Stand-in for the cloud API's records (see Program.cs): the projects, models and versions it keeps
// in memory, and the one local user that sign-in gives tokens for.
using System.Text.Json.Serialization;

namespace CloudServer;

public record User(string Id, string Name, string Email);

public class Project
{
    public string Id { get; init; } = Guid.NewGuid().ToString("N");
    public string Name { get; init; } = "";
    public List<Model> Models { get; } = new();
}

public class Model
{
    public string Id { get; init; } = Guid.NewGuid().ToString("N");
    public string Name { get; init; } = "";
    public Project Project { get; init; } = null!;
    public string Bucket { get; init; } = "";
    public List<Version> Versions { get; } = new();
    /// <summary>The personal version each user works on; none means the user follows the last public version.</summary>
    public Dictionary<string, string> PersonalVersionOf { get; } = new();

    public Version? Get(string? versionId) => Versions.FirstOrDefault(v => v.VersionId == versionId);
    public Version? LastPublicVersion => Versions.Where(v => v.IsPublic).MaxBy(v => v.Timestamp);
}

public class Version
{
    public string VersionId { get; set; } = "";
    public string? Title { get; set; }
    public string? Description { get; set; }
    public string? CreatorId { get; set; }
    public string? PublicParentId { get; set; }
    public string? PersonalParentId { get; set; }
    public DateTime Timestamp { get; set; }
    [JsonIgnore] public bool IsPublic { get; set; }
    public string Visibility => IsPublic ? "ePublic" : "ePersonal";
    public string State { get; set; } = "";

    /// <summary>The states a user's pointer may move to, as the client's VersionState.IsValid names them.</summary>
    [JsonIgnore] public bool IsValid => State is not ("NoMasterData" or "Preprocessing" or "Failed" or "Conflict");

    public void Write(BinaryWriter writer)
    {
        writer.Write(VersionId);
        WriteOptional(writer, Description);
        WriteOptional(writer, CreatorId);
        WriteOptional(writer, PublicParentId);
        WriteOptional(writer, PersonalParentId);
        writer.Write(Timestamp.ToBinary());
        writer.Write(Visibility);
        writer.Write(State);
    }

    private static void WriteOptional(BinaryWriter writer, string? value)
    {
        writer.Write(value != null);
        if (value != null)
            writer.Write(value);
    }
}

public class CloudState
{
    public readonly object Lock = new();
    public readonly User LocalUser = new("local-user", "Local User", "local.user@localhost");
    public readonly List<Project> Projects = new() { new Project { Name = "Local Project" } };

    public Model? FindModel(string modelId) => Projects.SelectMany(p => p.Models).FirstOrDefault(m => m.Id == modelId);
}
