/*
 * Tracks per-guid task assignments against a PlanningTable, holding copied tasks in
 * ModificationData and the affected guids in a single change set.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.Library;

namespace Obtevia
{
    public class PlanningTableModifications : CompositeDataModificationsWithData<PlanningTable>
    {
        public enum SubModifications
        {
            TaskAssignment,
        }

        public readonly AddRemoveChange<QGuid> TaskAssignmentModifications;

        public PlanningTableModifications(PlanningTable data, AddRemoveChange<QGuid> taskAssignmentModifications) :
            base(data)
        {
            TaskAssignmentModifications = taskAssignmentModifications;
        }

        /// <summary>
        /// Same as Empty: a new empty PlanningTable with an empty change set.
        /// </summary>
        public static PlanningTableModifications StartNew()
        {
            return Empty();
        }

        public static PlanningTableModifications Empty()
        {
            return new PlanningTableModifications(new PlanningTable(), new AddRemoveChange<QGuid>());
        }

        public override IEnumerable<(int, IDataModification)> NonEmptyModifications()
        {
            if(TaskAssignmentModifications.Any)
                yield return ((int) SubModifications.TaskAssignment, TaskAssignmentModifications);
        }

        /// <summary>
        /// Returns without recording when three conditions hold: the task is already assigned to
        /// guid in planningTable, the guid has not been removed here, and either the guid is not
        /// marked changed or this delta already holds the task. Otherwise every task of the guid
        /// plus the new one is copied into ModificationData and assigned. With two existing tasks
        /// the list has three, so the guid is logged as Change; a guid with no tasks gives a list
        /// of one, logged as Add.
        /// </summary>
        public void AssignTask(PlanningTable.ProjectTask task, QGuid guid, PlanningTable planningTable)
        {
            if (ModificationData == null)
                return;
            if(planningTable.GetTasks(guid).Any(i=> i.Equals(task)) && !TaskAssignmentModifications.Removed.Contains(guid)
                &&(!TaskAssignmentModifications.Changed.Contains(guid) || ModificationData.GetTasks(guid).Any(i=> i.Equals(task)))
                )
                return;
            var taskList = planningTable.GetTasks(guid);
            taskList.Add(task);
            foreach (var p in taskList)
            {
                ModificationData.AssignTask(p.AddCopyTo(ModificationData).Id, guid);
            }
            bool changed = taskList.Count > 1;
            TaskAssignmentModifications.Apply(changed ? ModificationType.Change : ModificationType.Add, guid);
        }
    }
}
