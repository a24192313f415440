/*
 * Holds one table per library kind and refreshes three of them from the API client, fetching only
 * the changes since each table's LastUpdated.
 */
using System;
using System.Threading.Tasks;

namespace Obtevia.Library
{
    public class LibraryContext
    {
        public readonly ClassificationLibraryTable Classifications = new ClassificationLibraryTable();
        public readonly MaterialLibraryTable Materials = new MaterialLibraryTable();
        public readonly PropertyLibraryTable Properties = new PropertyLibraryTable();
        public readonly PlanningLibraryTable Planning = new PlanningLibraryTable();

        public async Task UpdateClassifications()
        {
            // The time is taken before the request, so the next update asks from a time no later
            // than when this one was sent. If nothing comes back, LastUpdated stays as it was and
            // the same period is requested again.
            var lastUpdated = DateTime.Now.ToUniversalTime();
            var modifications = await ApiClient.GetClassificationLibraryModifications(Classifications.LastUpdated);
            if (modifications != null)
            {
                Classifications.ApplyModification(modifications, lastUpdated);
            }
        }

        public async Task UpdateMaterials()
        {
            var lastUpdated = DateTime.Now.ToUniversalTime();
            var modifications = await ApiClient.GetMaterialLibraryModifications(Materials.LastUpdated);
            if (modifications != null)
            {
                Materials.ApplyModification(modifications, lastUpdated);
            }
        }

        public async Task UpdateProperties()
        {
            var lastUpdated = DateTime.Now.ToUniversalTime();
            var modifications = await ApiClient.GetPropertyLibraryModifications(Properties.LastUpdated);
            if (modifications != null)
            {
                Properties.ApplyModification(modifications, lastUpdated);
            }
        }
    }
}
