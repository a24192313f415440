/*
 * Groups the brep geometry ids that each externally referenced product geometry reaches, splitting
 * groups wherever two products' id sets overlap. The constructor feeds every product through
 * AddProductGeometry, which gathers the ids and hands them to HandleNewGroup. HandleNewGroup
 * repeatedly splits existing groups into shared and unshared parts until nothing of the new set is
 * left. _groups and _idToGroup are kept in step by AddGroup and RemoveGroup. GetBrepGroups turns
 * the stored id groups back into geometry objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.Utils;
using Newtonsoft.Json;

namespace Obtevia
{
    public class BrepGrouping
    {
        

        /// <summary>
        /// A set of geometry ids whose equality and hash ignore element order, so HashSet lookups
        /// in _groups match groups by content rather than by reference.
        /// </summary>
        private class IdGroup
        {
            

            public readonly uint[] Ids;

            public IdGroup(uint[] ids)
            {
                Ids = ids;
            }
            public IdGroup(IEnumerable<uint> ids)
            {
                Ids = ids.ToArray();
            }

            public override bool Equals(object obj)
            {
                IdGroup other = obj as IdGroup;
                return other != null && (this == other || this.Ids.ScrambledEquals(other.Ids));
            }

            public override int GetHashCode()
            {
                return Ids.GetOrderIndependentHashCode();
            }

            public override string ToString()
            {
                var idList = Ids.ToList();
                // Sorting a copied list gives the same text for groups holding the same ids in any
                // order.
                idList.Sort();
                return "(" + string.Join(", ", idList) + ")";
            }
        }

        private HashSet<IdGroup> _groups;
        /// <summary>
        /// Maps each id to the group object that last claimed it through AddGroup; it is used to
        /// find which stored groups a new set overlaps.
        /// </summary>
        private Dictionary<uint, IdGroup> _idToGroup;
        private GeometryTable _geomTable;

        /// <summary>
        /// When true only BrepValueGeometry ids are grouped, otherwise any BrepGeometry id.
        /// </summary>
        private bool _onlyValueGeometry = true;
        
        public BrepGrouping(GeometryTable geomTable, bool onlyValueGeometry = true)
        {
            _groups = new HashSet<IdGroup>();
            _idToGroup = new Dictionary<uint, IdGroup>();
            _geomTable = geomTable;
            _onlyValueGeometry = onlyValueGeometry;
            foreach (var geom in _geomTable.GetExternalReferenceGuids().Select(s => _geomTable.GetGeometry(s)))
                AddProductGeometry(geom);
        }


        public IList<IList<GeometryTable.BrepGeometry>> GetBrepGroups()
        {
            // The `as` cast yields a null entry for any id whose geometry is not a BrepGeometry.
            return _groups.Select(g => g.Ids.Select(id => _geomTable.GetGeometry(id) as GeometryTable.BrepGeometry).ToArray()).ToArray();
        }

        private void AddProductGeometry(GeometryTable.Geometry productGeometry)
        {
            if (_onlyValueGeometry)
            {
                // A product that is itself a brep forms a one-id group; otherwise its referenced
                // geometry ids are collected and filtered by type.
                if (productGeometry is GeometryTable.BrepValueGeometry)
                {
                    HandleNewGroup(new IdGroup(Std.Enumerate(productGeometry.Id)));
                    return;
                }

                var geometryIds = new HashSet<uint>();
                productGeometry.AddAllReferencedGeometryIds(geometryIds);
                var geometries = geometryIds.Where(id => _geomTable.GetGeometry(id) is GeometryTable.BrepValueGeometry);
                HandleNewGroup(new IdGroup(geometries));
                return;

            }
            if (productGeometry is GeometryTable.BrepGeometry)
            {
                HandleNewGroup(new IdGroup(Std.Enumerate(productGeometry.Id)));
                return;
            }
            var geoms = new HashSet<uint>();
            productGeometry.AddAllReferencedGeometryIds(geoms);
            HandleNewGroup(new IdGroup(geoms.Where(id => _geomTable.GetGeometry(id) is GeometryTable.BrepGeometry)));
        }

        private void HandleNewGroup(IdGroup newGroup)
        {
            IdGroup groupToHandle = newGroup;
            // Each pass returns the part of the set not yet placed, or null when done. Each
            // returned remainder is smaller than its input, so the loop ends.
            while ((groupToHandle = InsertOrAdjustGroup(groupToHandle)) != null) { }
        }

        /// <summary>
        /// Handles only the first overlapping stored group found. Example: stored {1,2,3} and new
        /// {2,3,4} intersect in {2,3}. So {1,2,3} is replaced by {1} and {2,3}, and {4} is returned
        /// for the next pass, which stores it as a group of its own.
        /// </summary>
        private IdGroup InsertOrAdjustGroup(in IdGroup newGroup)
        {
            // An equal group is already stored, so there is nothing to place.
            if (_groups.Contains(newGroup))
                return null;

            HashSet<IdGroup> groupsToCheck = new HashSet<IdGroup>();
            foreach (var id in newGroup.Ids)
            {
                if (_idToGroup.TryGetValue(id, out var conflictingGroup))
                    groupsToCheck.Add(conflictingGroup);
            }
            foreach (var group in groupsToCheck)
            {
                var intersectedGroup = IntersectGroups(newGroup, group);
                if (intersectedGroup != null)
                {
                    var groupWithoutCommon = RemoveSubGroup(group, intersectedGroup);
                    // Null means the stored group lies wholly inside the new set, so it stays as
                    // it is and only the new set shrinks.
                    if (groupWithoutCommon != null)
                    {
                        RemoveGroup(group);
                        AddGroup(groupWithoutCommon);
                        AddGroup(intersectedGroup);
                    }

                    
                    return RemoveSubGroup(newGroup, intersectedGroup);
                }
            }
            

            AddGroup(newGroup);
            return null;
        }

        private static IdGroup IntersectGroups(IdGroup group1, IdGroup group2)
        {
            // Only the operand order changes with length; the result is the same id set either
            // way, or null when no id is shared.
            var smallerFirst = group2.Ids.Length > group1.Ids.Length;
            var intersection = smallerFirst ? group2.Ids.Intersect(group1.Ids) : group1.Ids.Intersect(group2.Ids);
            if (!intersection.Any())
                return null;
            var intersetionArray = intersection.ToArray();
            return new IdGroup(intersetionArray);
        }

        private static IdGroup RemoveSubGroup(IdGroup group, IdGroup subGroup)
        {
            var remaining = group.Ids.Except(subGroup.Ids);
            // Null signals that nothing remains once subGroup's ids are removed.
            if (!remaining.Any())
                return null;
            return new IdGroup(remaining.ToArray());
        }

        private void RemoveGroup(IdGroup group)
        {
            // Ids are unmapped before the set removal so that no entry in _idToGroup points to a
            // group that is no longer stored.
            foreach (var id in group.Ids)
                _idToGroup.Remove(id);
            _groups.Remove(group);
        }

        private void AddGroup(IdGroup group)
        {
            _groups.Add(group);
            foreach (var id in group.Ids)
                _idToGroup[id] = group;
        }
    }

}
