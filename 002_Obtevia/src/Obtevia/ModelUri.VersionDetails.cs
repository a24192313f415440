namespace Obtevia
{
    // The ModelUri members that reach the database info and the version history (part of the model cycle).
    public partial class ModelUriWithVersion
    {
        /// <summary>
        /// The database info of a model known to the API by project and model id; null when the
        /// ids are not known, so the info is read from storage instead.
        /// </summary>
        public DbInfo ExtractOnlineDbInfo()
            => string.IsNullOrEmpty(ProjectId) || string.IsNullOrEmpty(ModelId) ? null : DbInfo.InitializeForDbModels(ProjectId, ModelId);
    }

    public partial class ModelUriWithVersionId
    {
        public ModelUriWithVersion AddVersionInfo(VersionHistorySnapshot history)
            => CopyDetailsTo(new ModelUriWithVersion(BaseUri, WriteUri, Access, history.Get(VersionId)));
    }

    public partial class ModelUriLastVersion
    {
        public ModelUriWithVersion AddVersionInfo(VersionHistorySnapshot history)
            => CopyDetailsTo(new ModelUriWithVersion(BaseUri, WriteUri, Access, history.GetDefaultVersionToOpen()));
    }
}
