namespace Obtevia
{
    /// <summary>
    /// Where a model is stored (read and write base addresses) and what the user may do with it,
    /// with the project and model it belongs to. The kinds below say which version to open.
    /// </summary>
    public abstract class ModelUri
    {
        public readonly string BaseUri;
        public readonly string WriteUri;
        public readonly ModelAccess Access;

        public string ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string ModelId { get; set; }
        public string ModelName { get; set; }
        public int ModelSize { get; set; }
        public bool IsReadyToLoad { get; set; } = true;
        public bool MultiThreaded { get; set; } = true;

        protected ModelUri(string baseUri, string writeUri, ModelAccess access)
        {
            BaseUri = baseUri;
            WriteUri = writeUri;
            Access = access;
        }

        protected T CopyDetailsTo<T>(T other) where T : ModelUri
        {
            other.ProjectId = ProjectId;
            other.ProjectName = ProjectName;
            other.ModelId = ModelId;
            other.ModelName ??= ModelName;
            other.ModelSize = ModelSize;
            other.IsReadyToLoad = IsReadyToLoad;
            other.MultiThreaded = MultiThreaded;
            return other;
        }

        public override string ToString() => BaseUri;
    }

    /// <summary>
    /// A model at a known version.
    /// </summary>
    public partial class ModelUriWithVersion : ModelUri
    {
        public readonly VersionInfo Version;

        public ModelUriWithVersion(string baseUri, string writeUri, ModelAccess access, VersionInfo version, string modelName = null)
            : base(baseUri, writeUri, access)
        {
            Version = version;
            ModelName = modelName;
        }

        public override string ToString() => $"{BaseUri} (version {Version?.Id})";
    }

    /// <summary>
    /// A model at a version given by id; the version's details come from the version history.
    /// </summary>
    public partial class ModelUriWithVersionId : ModelUri
    {
        public readonly string VersionId;

        public ModelUriWithVersionId(string baseUri, string writeUri, ModelAccess access, string versionId)
            : base(baseUri, writeUri, access)
        {
            VersionId = versionId;
        }

        public override string ToString() => $"{BaseUri} (version {VersionId})";
    }

    /// <summary>
    /// A model at the version the history opens by default: the user's last personal version, else
    /// the last public one.
    /// </summary>
    public partial class ModelUriLastVersion : ModelUri
    {
        public ModelUriLastVersion(string baseUri, string writeUri, ModelAccess access)
            : base(baseUri, writeUri, access) { }

        public override string ToString() => $"{BaseUri} (last version)";
    }
}
