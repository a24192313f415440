/*
 * Extends PlanningTable so it can merge a PlanningLibraryModifications and can be built from a
 * binary stream. ApplyModification first creates each task in the modification's table, then
 * removes each deleted id.
 */
using System.IO;

namespace Obtevia.Library
{
    public class PlanningLibraryTable : PlanningTable
    {
        public void ApplyModification(PlanningLibraryModifications libraryModifications)
        {
            // An empty modification changes nothing.
            if (!libraryModifications.Any)
                return;

            foreach (var task in libraryModifications.Data.Tasks)
            {
                CreateTask(task.Id, task.Name, task.StartTime, task.FinishTime, task.IsMilestone, task.IsCritical, task.ParentId, task.PredecessorTaskIds);
            }
            
            foreach (var deletedId in libraryModifications.DeletedItems)
            {
                RemoveTask(deletedId);
            }
        }

        public static PlanningLibraryTable Read(BinaryReader reader)
        {
            var table = new PlanningLibraryTable();
            // The new table is filled through the base class reader.
            ReadAndFill(table, reader);
            return table;
        }
    }
}
