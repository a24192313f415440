/*
 * Stores project tasks by id and maps each task id to the external reference Guids it is assigned
 * to. ApplyModification changes those assignments from a PlanningTableModifications entry. It
 * copies the needed tasks from the entry's own table and returns an undo entry that holds the
 * prior tasks and the inverted assignment changes. Binary persistence writes the tasks followed by
 * the assignment mapping, and ReadAndFill reads them back in that order. FilteredClone and
 * ImportFrom move only the tasks reached through given Guids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Obtevia.Library
{
    public class PlanningTable
        : MasterDataSegment<PlanningTableModifications>, IAsyncBinarySerializable
    {
        /// <summary>
        /// An immutable task record; once constructed its fields cannot be changed.
        /// </summary>
        public class ProjectTask
        {
            public readonly LibraryDataId Id;
            public readonly string Name;
            public readonly DateTime StartTime;
            public readonly DateTime FinishTime;
            public readonly bool IsMilestone;
            public readonly bool IsCritical;
            public readonly LibraryDataId ParentId;
            public readonly ReadOnlyCollection<LibraryDataId> PredecessorTaskIds;

            public ProjectTask(LibraryDataId id, string name, DateTime startTime, DateTime finishTime, bool isMilestone, bool isCritical, LibraryDataId parentId, ReadOnlyCollection<LibraryDataId> predecessorTaskIds)
            {
                this.Id = id;
                this.Name = name;
                this.StartTime = startTime;
                this.FinishTime = finishTime;
                this.IsMilestone = isMilestone;
                this.IsCritical = isCritical;
                this.ParentId = parentId;
                this.PredecessorTaskIds = predecessorTaskIds;
            }

            /// <summary>
            /// Returns the target table's task with the same Id if there is one, even when its
            /// fields differ, and creates a copy only when the Id is absent.
            /// </summary>
            public ProjectTask AddCopyTo(PlanningTable otherTable)
            {
                if (! otherTable._tasks.TryGetValue(Id, out var task))
                {
                    return otherTable.CreateTask(Id, Name, StartTime, FinishTime, IsMilestone, IsCritical, ParentId, PredecessorTaskIds);
                }
                else
                {
                    return task;
                }
            }

            public void Serialize(BinaryWriter writer)
            {
                Id.Serialize(writer);
                writer.Write(Name);
                // ToBinary keeps the DateTime Kind along with the ticks, and FromBinary in Read
                // restores both.
                writer.Write(StartTime.ToBinary());
                writer.Write(FinishTime.ToBinary());
                writer.Write(IsMilestone);
                writer.Write(IsCritical);
                ParentId.Serialize(writer);
                writer.Write(PredecessorTaskIds.Count);
                foreach (var predecessorId in PredecessorTaskIds)
                {
                    predecessorId.Serialize(writer);
                }
            }

            /// <summary>
            /// Mirrors Serialize field by field; the predecessor count tells how many ids follow
            /// before the next task.
            /// </summary>
            public static ProjectTask Read(BinaryReader reader)
            {
                var id = LibraryDataId.Deserialize(reader);
                var name = reader.ReadString();
                var startTime = DateTime.FromBinary(reader.ReadInt64());
                var finishTime = DateTime.FromBinary(reader.ReadInt64());
                var isMilestone = reader.ReadBoolean();
                var isCritical = reader.ReadBoolean();
                var parentId = LibraryDataId.Deserialize(reader);
                var predecessorCount = reader.ReadInt32();
                var predecessorTaskIds = new List<LibraryDataId>();
                for (int i = 0; i < predecessorCount; ++ i)
                {
                    predecessorTaskIds.Add(LibraryDataId.Deserialize(reader));
                }
                return new ProjectTask(id, name, startTime, finishTime, isMilestone, isCritical, parentId, predecessorTaskIds.AsReadOnly());
            }
        }

        /// <summary>
        /// A shared table; Read and FilteredClone create separate tables that are not this one.
        /// </summary>
        public static PlanningTable Instance = new PlanningTable();

        /// <summary>
        /// Tasks keyed by id; adding a task with an existing id replaces the stored task.
        /// </summary>
        private readonly Dictionary<LibraryDataId, ProjectTask> _tasks = new Dictionary<LibraryDataId, ProjectTask>();
        /// <summary>
        /// Links task ids to the external reference Guids they are assigned to; GetItems gives the
        /// task ids for a Guid.
        /// </summary>
        private readonly LibraryMultiMapping _taskAssignment = new LibraryMultiMapping();

        public IEnumerable<ProjectTask> Tasks => _tasks.Values;

        public ProjectTask GetTask(LibraryDataId id)
        {
            return _tasks.GetValueOrDefault(id);
        }

        public List<LibraryDataId> GetTaskIds(QGuid guid)
        {
            return _taskAssignment.GetItems(guid);
        }

        public List<ProjectTask> GetTasks(QGuid guid)
        {
            // A mapped id without a task is skipped.
            return _taskAssignment.GetItems(guid).Select(GetTask).Where(task => task != null).ToList();
        }

        /// <summary>
        /// Writes the task count, each task, then the assignment mapping; ReadAndFill reads in that
        /// order.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(_tasks.Count);
            foreach (var task in _tasks.Values)
            {
                task.Serialize(writer);
            }
            _taskAssignment.SerializeBinary(writer);
        }

        public IEnumerable<QGuid> ExternalReferenceIds(LibraryDataId id)
        {
            return _taskAssignment.GetExternalReferenceIds(id);
        }

        public static PlanningTable Read(BinaryReader reader)
        {
            var table = new PlanningTable();
            ReadAndFill(table, reader);
            return table;
        }

        /// <summary>
        /// Overwrites any task already stored under the same id.
        /// </summary>
        public ProjectTask CreateTask(LibraryDataId id, string name, DateTime start, DateTime finish, bool isMilestone, bool isCritical, LibraryDataId parentId, ReadOnlyCollection<LibraryDataId> predecessorTaskIds)
        {
            var task = new ProjectTask(id, name, start, finish, isMilestone, isCritical, parentId, predecessorTaskIds);
            _tasks[id] = task;
            return task;
        }

        public void AssignTask(LibraryDataId taskId, QGuid guid)
        {
            _taskAssignment.RegisterExternalReference(taskId, guid);
        }

        public bool IsMapped(LibraryDataId taskId)
        {
            return _taskAssignment.IsMapped(taskId);
        }

        /// <summary>
        /// Removes only the task record; assignments naming the id remain, and GetTasks then skips
        /// that id.
        /// </summary>
        protected void RemoveTask(LibraryDataId id)
        {
            _tasks.Remove(id);
        }

        /// <summary>
        /// If the stream holds two tasks with one id, the later one replaces the earlier.
        /// </summary>
        protected static void ReadAndFill(PlanningTable planningTable, BinaryReader reader)
        {
            int nTasks = reader.ReadInt32();
            for (int i = 0; i < nTasks; ++ i)
            {
                var task = ProjectTask.Read(reader);
                planningTable._tasks[task.Id] = task;
            }
            planningTable._taskAssignment.ReadBinary(reader);
        }

        /// <summary>
        /// Runs synchronously: nothing in the body is awaited.
        /// </summary>
        public override async Task<PlanningTableModifications> ApplyModification(PlanningTableModifications modifications)
        {
            var newTasks = modifications.ModificationData;

            var taskAssignmentModifications = modifications.TaskAssignmentModifications;
            // The snapshot is taken before any assignment changes, so the undo entry holds the
            // tasks as they were for every removed or changed Guid.
            var taskModifications = FilteredClone(taskAssignmentModifications.RemovedOrChanged);

            foreach (var externalReferenceId in taskAssignmentModifications.Removed)
            {
                // Remove assignment
                _taskAssignment.UnRegisterAllExternalReferences(externalReferenceId);
            }
            // For added Guids the tasks come from the modification's own table. AddCopyTo reuses a
            // task already stored here under the same Id.
            foreach (var externalReferenceId in taskAssignmentModifications.Added)
            {
                foreach (var task in newTasks.GetTasks(externalReferenceId))
                {
                    AssignTask(task.AddCopyTo(this).Id, externalReferenceId);
                }
            }
            // A changed Guid first loses all its assignments and then receives exactly the
            // modification's tasks, e.g. a Guid assigned tasks A and B that changes to C ends with
            // only C.
            foreach (var externalReferenceId in taskAssignmentModifications.Changed)
            {
                // Override assignment
                _taskAssignment.UnRegisterAllExternalReferences(externalReferenceId);
                foreach (var task in newTasks.GetTasks(externalReferenceId))
                {
                    AssignTask(task.AddCopyTo(this).Id, externalReferenceId);
                }
            }

            // Pairs the snapshot with the inverted assignment changes, so applying this entry
            // reverses the one just applied.
            var undoModificationEntry = new PlanningTableModifications(taskModifications, modifications.TaskAssignmentModifications.Invert());
            return undoModificationEntry;
        }

        /// <summary>
        /// Completes synchronously by calling the plain Serialize.
        /// </summary>
        public async Task SerializeAsync(BinaryWriter writer)
        {
            Serialize(writer);
        }

        /// <summary>
        /// The clone holds only tasks reached through the given Guids, with their assignments to
        /// those Guids.
        /// </summary>
        public PlanningTable FilteredClone(IEnumerable<QGuid> filter)
        {
            var clone = new PlanningTable();
            clone.ImportFrom(this, filter);
            return clone;
        }

        /// <summary>
        /// A Guid that already has tasks here is skipped unless overrideIfPresent is set. With it
        /// set, the other table's tasks are assigned in addition, because nothing is unregistered
        /// here.
        /// </summary>
        public void ImportFrom(PlanningTable other, IEnumerable<QGuid> filter, bool overrideIfPresent = false)
        {
            foreach (var guid in filter)
            {
                if (overrideIfPresent || GetTasks(guid).IsNullOrEmpty())
                {
                    foreach (var task in other.GetTasks(guid))
                    {
                        AssignTask(task.AddCopyTo(this).Id, guid);
                    }
                }
            }
        }
    }
}
