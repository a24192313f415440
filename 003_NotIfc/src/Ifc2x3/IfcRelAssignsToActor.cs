/*
 * Models the IFC 2x3 relationship that assigns a set of related objects to one actor, with an
 * optional acting role, on top of the fields shared through IfcRelAssigns. Instances are made by
 * Spawn for new entities, by TryRelAssignsToActorFromIfcString when reading a STEP record, by
 * AddCopyTo when copying into another database, and by RespawnRelationship when pruning. Each of
 * these routes goes through the public constructor, which computes a content hash and then calls
 * AddToDatabase. ToString writes the fields in the same order the parser reads them. SameData,
 * SameContent, DeepHash and DeepEquals compare entities at increasing depth.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Numerics;

namespace NotIfc.Ifc2x3
{
    public class IfcRelAssignsToActor : IfcRelAssigns
    {
        /// <summary>
        /// Id of the actor the related objects are assigned to. GetRelatingObjectId returns it, and
        /// RespawnRelationship removes the relationship when it is unset, null or deprecated.
        /// </summary>
        public readonly Entry<IfcId> RelatingActor;
        /// <summary>
        /// Optional role id. RespawnRelationship clears it to a null entry rather than dropping the
        /// whole relationship.
        /// </summary>
        public readonly Entry<IfcId> ActingRole;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelAssignsToActor;
        }

        /// <summary>
        /// Computes the content hash from the content fields before chaining to the protected
        /// constructor, so the hash is ready before AddToDatabase runs.
        /// </summary>
        public IfcRelAssignsToActor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8))
        {
            this.AddToDatabase();
        }

        /// <summary>
        /// Creates a brand-new entity and rejects a GlobalId that the database already maps to an
        /// id.
        /// </summary>
        public static IfcRelAssignsToActor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcRelAssignsToActor.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum; for example, a database whose highest id
            // is 120 gives the new relationship id 121.
            int maxIfcId = db.MaxIfcId();
            return new IfcRelAssignsToActor(db, new IfcId(maxIfcId + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8);
        }

        protected IfcRelAssignsToActor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
        {
            this.RelatingActor = relatingActor_7;
            this.ActingRole = actingRole_8;
        }

        /// <summary>
        /// Parses the raw argument list of a STEP record, in which index 0 is the GlobalId already
        /// supplied as globalId_1. Parsing continues after a failure, so every bad field is
        /// reported, and the entity is still built with that field set to a null entry while
        /// success comes back false.
        /// </summary>
        public static (bool success, IfcBase item) TryRelAssignsToActorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool _success = true;
            // An index past the end of the list is read as "$", the STEP unset marker, so a short
            // record with only five items gets unset entries for indexes 5, 6 and 7 instead of
            // throwing.
            string s = 1 >= data.Count ? "$" : data[1];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> _ownerHistory_2))
            {
                _success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                _ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 >= data.Count ? "$" : data[2];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> _name_3))
            {
                _success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                _name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 >= data.Count ? "$" : data[3];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> _description_4))
            {
                _success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                _description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 >= data.Count ? "$" : data[4];
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> _relatedObjects_5))
            {
                _success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Falls back to the shared empty id collection rather than a null reference, so
                // later reads of the value never meet null.
                _relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 5 >= data.Count ? "$" : data[5];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcObjectTypeEnum> _relatedObjectsType_6))
            {
                _success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + s);
                _relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
            }

            s = 6 >= data.Count ? "$" : data[6];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> _relatingActor_7))
            {
                _success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                _relatingActor_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 >= data.Count ? "$" : data[7];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> _actingRole_8))
            {
                _success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                _actingRole_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The object is built even when success is false, so the caller must check the flag
            // before trusting the fields.
            return (_success, new IfcRelAssignsToActor(database, id, globalId_1, _ownerHistory_2, _name_3, _description_4,
                _relatedObjects_5, _relatedObjectsType_6, _relatingActor_7, _actingRole_8));
        }

        /// <summary>
        /// Writes the STEP line as "#id= IFCRELASSIGNSTOACTOR(...);" in parser order. Name and
        /// Description go through SelectToIfcString with the database, while the other fields use
        /// plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCRELASSIGNSTOACTOR(" +
               GlobalId.ToIfcString() + "," +
              OwnerHistory.ToIfcString() + "," +
              Name.SelectToIfcString(this.Database) + "," +
              Description.SelectToIfcString(this.Database) + "," +
              RelatedObjects.ToIfcString() + "," +
              RelatedObjectsType.ToIfcString() + "," +
              RelatingActor.ToIfcString() + "," +
              ActingRole.ToIfcString() + ");";
        }

        /// <summary>
        /// Returns the stored value even when the entry's Data is not Value, so callers may receive
        /// a null id.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return RelatingActor.Value;
        }

        /// <summary>
        /// Yields nothing unless the list is a real value, and skips null ids inside it.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (IfcId item in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return item;
        }
        /// <summary>
        /// Yields the base class references first, then the actor and the role, each only when it
        /// holds a non-null value.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId item in base.ReferencedIfcIds())
                yield return item;
            if (RelatingActor.Data == DataEntry.Value && !RelatingActor.Value.IsNull)
                yield return RelatingActor.Value;
            if (ActingRole.Data == DataEntry.Value && !ActingRole.Value.IsNull)
                yield return ActingRole.Value;
        }

        /// <summary>
        /// Rebuilds the entity in the other database, mapping its own id and every id-valued field
        /// through map. GlobalId and RelatedObjectsType are passed through unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcIdCopy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name = this.Name.IfcIdCopy(map);
            Entry<IfcId> description = this.Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedObjects = this.RelatedObjects.IfcIdCopy(map);
            Entry<IfcId> relatingActor = this.RelatingActor.IfcIdCopy(map);
            Entry<IfcId> actingRole = this.ActingRole.IfcIdCopy(map);
            new IfcRelAssignsToActor(other, ifcIdCopy, this.GlobalId, ownerHistory, name, description, relatedObjects, this.RelatedObjectsType, relatingActor, actingRole);
        }

        /// <summary>
        /// Returns IfcId.Null when the relationship is removed, null when nothing needed to change,
        /// or the id of a rebuilt replacement.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool changed = false;
            // A missing or empty list, or one whose members are all deprecated, leaves nothing to
            // relate, so the relationship is removed.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null ||
                RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                this.Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            Entry<ReadOnlyCollection<IfcId>> relatedObjects = RelatedObjects;
            // Keeps only the members that are not deprecated. For example, [#5, #6, #7] with #6
            // deprecated becomes [#5, #7].
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value,
                    new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                changed = true;
            }

            // This runs after the list has been filtered, so a deprecated actor removes the
            // relationship even when its list was only partly deprecated.
            if (RelatingActor.Data != DataEntry.Value || RelatingActor.Value.IsNull || deprecations.Contains(RelatingActor.Value))
            {
                this.Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            // The role is optional, so a deprecated role is cleared to a null entry instead of
            // dropping the whole relationship.
            Entry<IfcId> actingRole = ActingRole;
            if (ActingRole.Data == DataEntry.Value && deprecations.Contains(ActingRole.Value))
            {
                changed = true;
                actingRole = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            if (!changed)
                return null;
            // The old entity is removed before the replacement is created, so MaxIfcId reflects
            // the database without it.
            this.Database.RemoveObject(this.IfcId);

            // The replacement keeps the same GlobalId; removing the old entity first keeps Spawn's
            // duplicate-guid rule from being broken.
            return new IfcRelAssignsToActor(Database, new IfcId(this.Database.MaxIfcId() + 1),
                GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatedObjectsType, RelatingActor, actingRole).IfcId;
        }

        /// <summary>
        /// Adds the GlobalId and OwnerHistory checks to SameContent, so two entities match only
        /// when they are the same record with the same content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                return item is IfcRelAssignsToActor ifcRelAssignsToActor &&
                       GlobalId == ifcRelAssignsToActor.GlobalId &&
                      OwnerHistory == ifcRelAssignsToActor.OwnerHistory &&
                      SameContent(ifcRelAssignsToActor);
            return false;
        }

        /// <summary>
        /// Ignores GlobalId and OwnerHistory, and compares RelatedObjects as an EXPRESS set through
        /// ContentEqualsExpressSet instead of by plain equality.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                return item is IfcRelAssignsToActor ifcRelAssignsToActor &&
                IfcClassId.IfcRelAssignsToActor == ifcRelAssignsToActor.ClassId() &&
                Name == ifcRelAssignsToActor.Name &&
                Description == ifcRelAssignsToActor.Description &&
                RelatedObjects.ContentEqualsExpressSet(ifcRelAssignsToActor.RelatedObjects) &&
                RelatedObjectsType == ifcRelAssignsToActor.RelatedObjectsType &&
                RelatingActor == ifcRelAssignsToActor.RelatingActor &&
                ActingRole == ifcRelAssignsToActor.ActingRole;
            return false;
        }

        /// <summary>
        /// Hashes the same fields that SameContent compares, so entities that differ only in
        /// GlobalId or OwnerHistory get equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.AddExpressSet(relatedObjects_5);
            // The enum's Data flag is always hashed, but its value only when it is set, so two
            // unset entries hash alike whatever value they carry.
            crc32.Add((byte)relatedObjectsType_6.Data);
            if (relatedObjectsType_6.Data == DataEntry.Value)
                crc32.Add((byte)relatedObjectsType_6.Value);
            crc32.Add(relatingActor_7);
            crc32.Add(actingRole_8);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this relationship names no other entity to attach itself
        /// to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the same content as ComputeContentHash, but through the deep-hash helpers, which
        /// receive the database and the add-on map. It then mixes in the add-on ids registered
        /// under this entity's own id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            crc32.Add((byte)RelatedObjectsType.Data);
            if (RelatedObjectsType.Data == DataEntry.Value)
                crc32.Add((byte)RelatedObjectsType.Value);
            crc32.AddDeepHash(Database, RelatingActor, addOns);
            crc32.AddDeepHash(Database, ActingRole, addOns);
            // A missing map or missing key gives a null list, which is handed to
            // DeepHashExpressSet as it is.
            List<IfcId> listId1 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value1) ? value1 : null;
            crc32.Add(Database.DeepHashExpressSet(listId1, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns false on the first field that differs. RelatedObjectsType is compared directly
        /// with != because it holds an enum, while every id-valued field is compared through the
        /// two databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcRelAssignsToActor ifcRelAssignsToActor))
                return false;
            if (IfcClassId.IfcRelAssignsToActor != ifcRelAssignsToActor.ClassId())
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, ifcRelAssignsToActor.Database, ifcRelAssignsToActor.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, ifcRelAssignsToActor.Database, ifcRelAssignsToActor.Description, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, ifcRelAssignsToActor.Database, ifcRelAssignsToActor.RelatedObjects, itemAddOns))
                return false;
            if (RelatedObjectsType != ifcRelAssignsToActor.RelatedObjectsType)
                return false;
            if (!Database.DeepEquals(RelatingActor, thisAddOns, ifcRelAssignsToActor.Database, ifcRelAssignsToActor.RelatingActor, itemAddOns))
                return false;
            if (!Database.DeepEquals(ActingRole, thisAddOns, ifcRelAssignsToActor.Database, ifcRelAssignsToActor.ActingRole, itemAddOns))
                return false;
            // Each side's add-on list is looked up under that side's own id, in that side's own
            // map, before the two lists are compared as sets.
            List<IfcId> listId1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> value1) ? value1 : null;
            List<IfcId> listId2 = itemAddOns != null && itemAddOns.TryGetValue(ifcRelAssignsToActor.IfcId, out List<IfcId> value2) ? value2 : null;
            return Database.DeepEqualsExpressSet(listId1, thisAddOns, ifcRelAssignsToActor.Database, listId2, itemAddOns, true);
        }
    }
}
