/*
 * Collects model URIs and writes each one's string form into a caller-supplied dictionary under
 * numbered keys.
 */
using System.Collections.Generic;

namespace Obtevia.Log
{
    public class ObteviaData
    {
        public List<ModelUri> ModelUris = new();

        public void Add(ModelUri uri)
        {
            ModelUris?.Add(uri);
        }

        public void Add(List<ModelUri> uri)
        {
            if (uri == null)
                return;
            ModelUris?.AddRange(uri);
        }

        public void Add(string storagePath, string versionId)
        {
            // Uses the storage path for both of the first two constructor arguments, with full
            // access.
            ModelUriWithVersionId mUri = new(storagePath, storagePath, ModelAccess.Full, versionId);
            ModelUris?.Add(mUri);
        }

        public void AddProperties(Dictionary<string, string> properties)
        {
            if (ModelUris == null || properties == null)
                return;

            int i = 0;
            foreach (var modelUri in ModelUris)
            {
                // Keys run ModelUri, ModelUri_1, ModelUri_2; Dictionary.Add throws if one is
                // already present.
                properties.Add(i == 0 ? "ModelUri" : string.Format("ModelUri_{0}", i), modelUri.ToString());
                ++i;
            }
        }
    }
}
