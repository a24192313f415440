using System.IO;

namespace Obtevia.Library
{
    public class PlanningLibraryTable : PlanningTable
    {
        public void ApplyModification(PlanningLibraryModifications libraryModifications)
        {
            // An empty batch leaves the table untouched.
            if (!libraryModifications.Any)
                return;

            // Additions and updates run before deletions, so an id that is both copied in and
            // deleted in one batch ends up removed.
            foreach (var task in libraryModifications.Data.Tasks)
            {
                task.AddCopyTo(this);
            }
            
            foreach (var deletedId in libraryModifications.DeletedItems)
            {
                RemoveTask(deletedId);
            }
        }

        public static PlanningLibraryTable Read(BinaryReader reader)
        {
            var table = new PlanningLibraryTable();
            ReadAndFill(table, reader);
            return table;
        }
    }
}
