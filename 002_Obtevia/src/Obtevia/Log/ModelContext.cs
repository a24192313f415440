/*
 * Keeps a set of model URIs and flattens them into a string dictionary of log properties. Either
 * SetModelData overload replaces the stored set, and GetProperties reads it, returning an empty
 * dictionary until one has been set.
 */
using System;
using System.Collections.Generic;

namespace Obtevia.Log
{
    public class ModelContext
    {
        private IEnumerable<ModelUri> _modelData;

        public void SetModelData(IEnumerable<ModelUri> modelUris)
        {
            if (modelUris == null)
                return;

            _modelData = modelUris;
        }

        public void SetModelData(string storagePath, string versionId)
        {
            ModelUriWithVersionId mUri = new(storagePath, storagePath, ModelAccess.Full, versionId);
            _modelData = new List<ModelUri>() { mUri };
        }

        public Dictionary<string, string> GetProperties()
        {
            Dictionary<string, string> p = new();

            if (_modelData == null)
                return p;

            int i = 0;
            foreach (var md in _modelData)
            {
                // The first model gets bare keys and later ones get numbered suffixes, e.g. the
                // third model's keys end in _2.
                string suffix = (i == 0) ? "" : string.Format("_{0}", i);
                string version = (md is ModelUriWithVersion mu) ? mu.Version.Id : "";
                // Cuts the base URI at the first '?', so any query string is left out of the
                // logged ModelUri value.
                var sepIndex = md.BaseUri.IndexOf("?", StringComparison.Ordinal);
                var modelUri = (sepIndex == -1) ? md.BaseUri : md.BaseUri.Substring(0, sepIndex);

                p.Add("ModelUri" + suffix, modelUri);
                p.Add("ModelId" + suffix, md.ModelId);
                p.Add("ProjectId" + suffix, md.ProjectId);
                p.Add("VersionId" + suffix, version);
                ++i;
            }

            return p;
        }
    }
}
