/*
 * Records per-guid material and material layer set assignments as a delta against an original
 * MaterialTable. The two AddRemoveChange sets track which guids were added, changed or removed,
 * and ModificationData holds copies of the assigned materials and layer sets. Assigning one kind
 * to a guid detaches the other kind and logs a Remove for it. The static combinators first merge
 * the change sets, then rebuild a fresh table through Filter, pulling in only the entries the
 * merged sets list as added or changed. Read rebuilds an instance from a stream of numbered
 * sub-modifications followed by an optional table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtevia.Library;

namespace Obtevia
{
    public class MaterialTableModifications : CompositeDataModificationsWithData<MutableMaterialTable>
    {
        /// <summary>
        /// Guids whose material assignment was added, changed or removed; it is exposed under
        /// SubModifications.MaterialAssignment.
        /// </summary>
        public readonly AddRemoveChange<QGuid> MaterialAssignmentModifications;
        public readonly AddRemoveChange<QGuid> LayerSetModifications;

        /// <summary>
        /// Read casts stored ints to these members and NonEmptyModifications yields them as ints,
        /// so reordering the members changes how stored data is read back.
        /// </summary>
        public enum SubModifications
        {
            MaterialAssignment,
            LayerSet
        }

        public static MaterialTableModifications StartNew()
        {
            return new MaterialTableModifications(new MutableMaterialTable());
        }

        /// <summary>
        /// Nothing is recorded when ModificationData is null, as in an instance from Empty().
        /// </summary>
        public void AssignMaterial(MaterialTable.Material material, QGuid guid, MaterialTable originalTable)
        {
            if (ModificationData == null)
                return;
            // A guid counts as existing if the original table or this delta already has a material
            // for it, and then it is logged as Change rather than Add. For example, a guid whose
            // material is only in originalTable is logged as Change.
            bool existed = originalTable.GetMaterial(guid) != null || ModificationData.GetMaterial(guid)!=null;
            // A material owned by another table is first copied into ModificationData, so the
            // delta refers only to its own entries.
            ModificationData.AssignMaterial((material.MaterialTable == ModificationData) ? material : material.AddCopyTo(ModificationData), guid);
            MaterialAssignmentModifications.Apply(existed ? ModificationType.Change : ModificationType.Add, guid);
            // A guid carries either a material or a layer set, so a layer set found in either
            // table is detached here and logged as Remove.
            if (ModificationData.GetMaterialLayerSet(guid) != null || originalTable.GetMaterialLayerSet(guid) != null)
            {
                ModificationData.DetachMaterialLayerSet(guid);
                LayerSetModifications.Apply(ModificationType.Remove, guid);
            }
        }

        /// <summary>
        /// Mirrors AssignMaterial with the roles of material and layer set swapped: the existence
        /// check picks Add or Change, and any material on the guid is detached and logged as
        /// Remove.
        /// </summary>
        public void AssignMaterialLayerSet(MaterialTable.MaterialLayerSet layerSet, QGuid guid, MaterialTable originalTable)
        {
            if (ModificationData == null)
                return;
            bool existed = originalTable.GetMaterialLayerSet(guid) != null || ModificationData.GetMaterialLayerSet(guid) != null;
            ModificationData.AssignMaterialLayerSet((layerSet.MatTable == ModificationData) ? layerSet : layerSet.AddCopyTo(ModificationData), guid);
            LayerSetModifications.Apply(existed ? ModificationType.Change : ModificationType.Add, guid);
            if (ModificationData.GetMaterial(guid) != null || originalTable.GetMaterial(guid)!=null)
            {
                ModificationData.DetachMaterial(guid);
                MaterialAssignmentModifications.Apply(ModificationType.Remove, guid);
            }
        }

        /// <summary>
        /// Unlike the assign methods, this throws when ModificationData is null. Each kind is
        /// detached and logged as Remove only if the guid had it in the delta or in the original
        /// table, so detaching a guid that has neither records nothing.
        /// </summary>
        public void DetachMaterial(QGuid guid, MaterialTable originalTable)
        {
            if(ModificationData==null)
                throw new InvalidOperationException("ModificationData is null");
            if (ModificationData.GetMaterial(guid) != null || originalTable.GetMaterial(guid)!=null)
            {
                ModificationData.DetachMaterial(guid);
                MaterialAssignmentModifications.Apply(ModificationType.Remove, guid);
            }

            if (ModificationData.GetMaterialLayerSet(guid) != null || originalTable.GetMaterialLayerSet(guid)!=null)
            {
                ModificationData.DetachMaterialLayerSet(guid);
                LayerSetModifications.Apply(ModificationType.Remove, guid);
            }
        }

        /// <summary>
        /// Null ModificationData with empty change sets; the assign methods return without
        /// recording on such an instance.
        /// </summary>
        public static MaterialTableModifications Empty()
        {
            return new MaterialTableModifications(null, AddRemoveChange<QGuid>.Empty(), AddRemoveChange<QGuid>.Empty());
        }

        /// <summary>
        /// Builds a delta holding copies of only those source entries whose guids are listed as
        /// added or changed, since removed guids need no data. The change sets are kept as passed.
        /// </summary>
        public static MaterialTableModifications CreateFromSource(MaterialTable source, AddRemoveChange<QGuid> addRemoveChangeMaterial, AddRemoveChange<QGuid> addRemoveChangeLayerSets)
        {
            MutableMaterialTable mutableMaterialAssignment = new MutableMaterialTable();
            mutableMaterialAssignment.ImportAssignMaterialFrom(source, addRemoveChangeMaterial.AddedOrChanged);
            mutableMaterialAssignment.ImportLayerSetFrom(source, addRemoveChangeLayerSets.AddedOrChanged);
            return new MaterialTableModifications(mutableMaterialAssignment, addRemoveChangeMaterial, addRemoveChangeLayerSets);
        }

        /// <summary>
        /// The change sets are merged first-then-second, and Filter then draws the result's table
        /// data from both inputs.
        /// </summary>
        public static MaterialTableModifications OrderedMerge(MaterialTableModifications toBeDoneFirst, MaterialTableModifications toBeDoneSecond)
        {
            return Filter(AddRemoveChange<QGuid>.OrderedMerge(toBeDoneFirst.MaterialAssignmentModifications, toBeDoneSecond.MaterialAssignmentModifications)
                , AddRemoveChange<QGuid>.OrderedMerge(toBeDoneFirst.LayerSetModifications, toBeDoneSecond.LayerSetModifications)
                , toBeDoneFirst, toBeDoneSecond);
        }

        /// <summary>
        /// Only toBeDone's table data is passed to Filter, so entries listed by the prioritised
        /// change sets are copied from it alone.
        /// </summary>
        public static MaterialTableModifications PrioritiseAlreadyDone(MaterialTableModifications alreadyDone, MaterialTableModifications toBeDone)
        {
            return Filter(AddRemoveChange<QGuid>.PrioritiseAlreadyDone(alreadyDone.MaterialAssignmentModifications, toBeDone.MaterialAssignmentModifications)
                , AddRemoveChange<QGuid>.PrioritiseAlreadyDone(alreadyDone.LayerSetModifications, toBeDone.LayerSetModifications)
                , toBeDone);
        }

        /// <summary>
        /// Same shape as PrioritiseAlreadyDone, but the change sets are combined by
        /// PrioritiseToBeDone.
        /// </summary>
        public static MaterialTableModifications PrioritiseToBeDone(MaterialTableModifications alreadyDone, MaterialTableModifications toBeDone)
        {
            return Filter(AddRemoveChange<QGuid>.PrioritiseToBeDone(alreadyDone.MaterialAssignmentModifications, toBeDone.MaterialAssignmentModifications)
                , AddRemoveChange<QGuid>.PrioritiseToBeDone(alreadyDone.LayerSetModifications, toBeDone.LayerSetModifications)
                , toBeDone);
        }

        /// <summary>
        /// Inputs are walked in reverse, so for OrderedMerge the second modification's entries are
        /// imported before the first's. Inputs whose Any is false are skipped, and layer sets are
        /// imported before material assignments.
        /// </summary>
        private static MaterialTableModifications Filter(AddRemoveChange<QGuid> materialAssignmentModifications, AddRemoveChange<QGuid> layerSetModifications, params MaterialTableModifications[] toBeDone)
        {
            MutableMaterialTable mutableMaterialTable = new MutableMaterialTable();
            foreach (var m in toBeDone.Reverse())
            {
                if (m.Any)
                {
                    mutableMaterialTable.ImportLayerSetFrom(m.ModificationData, layerSetModifications.AddedOrChanged);
                    mutableMaterialTable.ImportAssignMaterialFrom(m.ModificationData, materialAssignmentModifications.AddedOrChanged);
                }
            }
            return new MaterialTableModifications(mutableMaterialTable, materialAssignmentModifications, layerSetModifications);
        }

        /// <summary>
        /// Stream layout: an int count, then that many pairs of an int sub-modification id and its
        /// change set, then a bool telling whether a MutableMaterialTable follows. Sections that
        /// never appear stay empty.
        /// </summary>
        public static MaterialTableModifications Read(BinaryReader reader)
        {
            AddRemoveChange<QGuid> materialAssignment = AddRemoveChange<QGuid>.Empty();
            AddRemoveChange<QGuid> layerSetModifications = AddRemoveChange<QGuid>.Empty();
            MutableMaterialTable materialTable = null;
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var subModification = (SubModifications) reader.ReadInt32();
                switch (subModification)
                {
                    case SubModifications.MaterialAssignment:
                        materialAssignment = reader.ReadQGuidModifications();
                        break;
                    case SubModifications.LayerSet:
                        layerSetModifications = reader.ReadQGuidModifications();
                        break;
                }
            }
            if (reader.ReadBoolean())
                materialTable = MutableMaterialTable.Read(reader);

            return new MaterialTableModifications(materialTable, materialAssignment, layerSetModifications);
        }

        /// <summary>
        /// Null change sets are replaced by new empty ones, so both fields are never null;
        /// modificationData itself may stay null.
        /// </summary>
        public MaterialTableModifications(MutableMaterialTable modificationData=null, AddRemoveChange<QGuid> materialAssignmentModifications=null, AddRemoveChange<QGuid> layerSetModifications=null): base(modificationData)
        {
            MaterialAssignmentModifications = materialAssignmentModifications ?? new AddRemoveChange<QGuid>();
            LayerSetModifications = layerSetModifications ?? new AddRemoveChange<QGuid>();
        }

        /// <summary>
        /// Yields only the non-empty change sets, each tagged with its SubModifications id.
        /// </summary>
        public override IEnumerable<(int, IDataModification)> NonEmptyModifications()
        {
            if (MaterialAssignmentModifications.Any)
                yield return ((int) SubModifications.MaterialAssignment, MaterialAssignmentModifications);
            if (LayerSetModifications.Any)
                yield return ((int) SubModifications.LayerSet, LayerSetModifications);
        }

        /// <summary>
        /// Equality and the hash use only the two change sets; ModificationData is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is MaterialTableModifications md)
                   && MaterialAssignmentModifications.Equals(md.MaterialAssignmentModifications)
                   && LayerSetModifications.Equals(md.LayerSetModifications);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(MaterialAssignmentModifications, LayerSetModifications);
        }
    }
}
