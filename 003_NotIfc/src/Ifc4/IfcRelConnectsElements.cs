/*
 * Holds one connection between a relating element and a related element, with optional connection
 * geometry, inside an IfcDatabase. Instances come from parsed STEP attribute strings, from Spawn
 * with a fresh id, or from copies into another database. The public constructor computes a CRC32
 * content hash over every attribute except GlobalId and OwnerHistory, then registers the object.
 * Deep copies reuse a target object whose hash matches and which is deep-equal, and otherwise
 * create a new one and carry over its add-ons. RespawnRelationship drops or rebuilds the relation
 * when ids it references are deprecated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
   public class IfcRelConnectsElements : IfcRelConnects
   {
      /// <summary>
      /// Optional geometry reference; like the other references, it counts only when Data is Value
      /// and the id is not null.
      /// </summary>
      public readonly Entry<IfcId> ConnectionGeometry;
      public readonly Entry<IfcId> RelatingElement;
      /// <summary>
      /// Holds a single id, so GetRelatedObjectIds yields at most one entry.
      /// </summary>
      public readonly Entry<IfcId> RelatedElement;
      public override IfcClassId ClassId() => IfcClassId.IfcRelConnectsElements;

      /// <summary>
      /// Computes the content hash from attributes 3 to 7 and then calls AddToDatabase, so every
      /// object built this way is visible in the database. Two objects that differ only in GlobalId
      /// or OwnerHistory get the same hash.
      /// </summary>
      public IfcRelConnectsElements(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, ComputeContentHash(name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7))
         => AddToDatabase();

      /// <summary>
      /// Does not register the object, so SpawnDeepCopyTo can build a probe with a null database
      /// and a separate registered copy.
      /// </summary>
      protected IfcRelConnectsElements(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, uint contentHash)
         : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
      {
         ConnectionGeometry = connectionGeometry_5;
         RelatingElement = relatingElement_6;
         RelatedElement = relatedElement_7;
      }

      public static IfcRelConnectsElements Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7) {
         // A GlobalId already present in the database is rejected before any id is allocated.
         if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelConnectsElements.Spawn : database already contains guid " + globalId_1.IfcGuid);

         // The new id is one above the current maximum; for example, with a maximum of 41 the
         // object gets 42.
         return new IfcRelConnectsElements(db, new NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7);
      }

      /// <summary>
      /// The data index of each value is one less than its attribute number, so data[1] is
      /// OwnerHistory and data[6] is RelatedElement. If a field fails to parse, a warning is
      /// logged, the field becomes a Null entry and the result flag becomes false.
      /// </summary>
      public static (bool, IfcBase) TryRelConnectsElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
         bool parseSuccessful = true;

         string o;
         // A missing trailing field is read as "$". With only 4 strings, for example,
         // ConnectionGeometry, RelatingElement and RelatedElement all parse from "$".
         o = data.Count > 1 ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(o, out Entry<IfcId> ownerHistory_2)) { parseSuccessful = false; Messages.Handle(Messages.Type.Warning, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
         o = data.Count > 2 ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(o, out Entry<IfcId> name_3)) { parseSuccessful = false; Messages.Handle(Messages.Type.Warning, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
         o = data.Count > 3 ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(o, out Entry<IfcId> description_4)) { parseSuccessful = false; Messages.Handle(Messages.Type.Warning, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
         o = data.Count > 4 ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(o, out Entry<IfcId> connectionGeometry_5)) { parseSuccessful = false; Messages.Handle(Messages.Type.Warning, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o); connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
         o = data.Count > 5 ? data[5] : "$";
         if (!ImportIO.TryFromIfcString(o, out Entry<IfcId> relatingElement_6)) { parseSuccessful = false; Messages.Handle(Messages.Type.Warning, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o); relatingElement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
         o = data.Count > 6 ? data[6] : "$";
         if (!ImportIO.TryFromIfcString(o, out Entry<IfcId> relatedElement_7)) { parseSuccessful = false; Messages.Handle(Messages.Type.Warning, "IfcRelConnectsElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o); relatedElement_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

         // Uses the public constructor, so the object is added to the database even when the
         // returned flag is false.
         return (parseSuccessful, new IfcRelConnectsElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7));
      }

      /// <summary>
      /// Writes the STEP line in attribute order. Name and Description go through SelectToIfcString
      /// together with the Database.
      /// </summary>
      public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSELEMENTS(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(ConnectionGeometry) + "," + ImportIO.ToIfcString(RelatingElement) + "," + ImportIO.ToIfcString(RelatedElement) + ");";
      public override IfcId GetRelatingObjectId() => RelatingElement.Value;
      public override IEnumerable<IfcId> GetRelatedObjectIds() {
         if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return RelatedElement.Value;
      }
      /// <summary>
      /// Yields the base class ids first, then this class's three references in attribute order,
      /// skipping unset or null ones.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds() {
         foreach (var baseId in base.ReferencedIfcIds()) {
            yield return baseId;
         }
         if (ConnectionGeometry.Data == DataEntry.Value && !ConnectionGeometry.Value.IsNull) yield return ConnectionGeometry.Value;
         if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull) yield return RelatingElement.Value;
         if (RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return RelatedElement.Value;
      }
      /// <summary>
      /// Translates every id, including this object's own id, through the map. The caller must
      /// therefore have already filled the map for all referenced objects. GlobalId is kept
      /// unchanged.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
         var idcopy1_0 = IfcId.IfcIdCopy(map);
         var idcopy1_2 = OwnerHistory.IfcIdCopy(map);
         var idcopy1_3 = Name.IfcIdCopy(map);
         var idcopy1_4 = Description.IfcIdCopy(map);
         var idcopy1_5 = ConnectionGeometry.IfcIdCopy(map);
         var idcopy1_6 = RelatingElement.IfcIdCopy(map);
         var idcopy1_7 = RelatedElement.IfcIdCopy(map);

         new IfcRelConnectsElements(other, idcopy1_0, GlobalId, idcopy1_2, idcopy1_3, idcopy1_4, idcopy1_5, idcopy1_6, idcopy1_7);
      }
      public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
         // An object that is already mapped is skipped, so shared or repeated references are
         // copied only once.
         if (!map.ContainsKey(IfcId)) {
            // The referenced objects are spawned first, so the hash and the probe below use ids
            // that are valid in the target.
            var idcopy1_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var idcopy1_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var idcopy1_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var idcopy1_5 = ConnectionGeometry.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var idcopy1_6 = RelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var idcopy1_7 = RelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // A new guid is generated when the target already uses this GlobalId, so Spawn's
            // duplicate check is never hit on the copy.
            var generateGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue;
            var globalId_1 = generateGlobalId ? target.SpawnGuid() : GlobalId;
            uint contentHash = ComputeContentHash(idcopy1_3, idcopy1_4, idcopy1_5, idcopy1_6, idcopy1_7);
            // The unregistered probe carries the content hash that ExistingIfcId uses to find
            // candidate matches in the target.
            if (target.ExistingIfcId(new IfcRelConnectsElements(null, NotIfc.IfcId.Null, globalId_1, idcopy1_2, idcopy1_3, idcopy1_4, idcopy1_5, idcopy1_6, idcopy1_7, contentHash)) is IEnumerable<IfcId> ids) {
               // Sorting by Id makes the result deterministic: the lowest deep-equal id wins.
               foreach (var id in ids.OrderBy(x => x.Id)) {
                  var o = (IfcRelConnectsElements)target.GetObject(id);
                  if (DeepEquals(thisAddOns, o, targetAddOns, false)) {
                     map.Add(IfcId, id);
                     return;
                  }
               }
            }
            // Uses the protected constructor with the hash already computed, so AddToDatabase has
            // to be called explicitly.
            var co = new IfcRelConnectsElements(target, new IfcId(target.MaxIfcId() + 1), globalId_1, idcopy1_2, idcopy1_3, idcopy1_4, idcopy1_5, idcopy1_6, idcopy1_7, contentHash);
            co.AddToDatabase();
            // The mapping is recorded before the add-ons are copied, so add-ons that refer back to
            // this object resolve to co.IfcId.
            map.Add(IfcId, co.IfcId);
            // Add-ons hooked to the source object are copied with the new id as their hook. Ids
            // that do not resolve to an object are skipped.
            if (thisAddOns.TryGetValue(IfcId, out var hookAddOns) && hookAddOns != null) {
               foreach (var it in hookAddOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                  it.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, co.IfcId);
               }
            }
         }
      }
      /// <summary>
      /// Empty because AddOnTo returns no hooks.
      /// </summary>
      public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
      }
      /// <summary>
      /// Returns null when nothing changed, IfcId.Null when the relation is removed, or the id of a
      /// rebuilt copy. For example, if only ConnectionGeometry is deprecated, the relation is
      /// rebuilt without geometry. If RelatingElement is deprecated, the relation is removed even
      /// when the geometry was also nulled.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
         bool diff = false;
         var connectionGeometry_5 = ConnectionGeometry;
         if (ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value)) { diff = true; connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
         if (RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }
         if (RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }
         if (!diff) return null;

         // The old object is removed first, and the replacement gets a new id one above the
         // maximum while keeping the same GlobalId.
         Database.RemoveObject(IfcId);
         return new IfcRelConnectsElements(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, connectionGeometry_5, RelatingElement, RelatedElement).IfcId;
      }
      /// <summary>
      /// SameData is SameContent plus GlobalId and OwnerHistory.
      /// </summary>
      public override bool SameData(IIfcBase item) => item != null && item is IfcRelConnectsElements o && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent(o);
      /// <summary>
      /// SameContent compares the same attributes that ComputeContentHash covers.
      /// </summary>
      public override bool SameContent(IIfcBase item) => item != null && item is IfcRelConnectsElements o && IfcClassId.IfcRelConnectsElements == o.ClassId() && Name == o.Name && Description == o.Description && ConnectionGeometry == o.ConnectionGeometry && RelatingElement == o.RelatingElement && RelatedElement == o.RelatedElement;

      /// <summary>
      /// The order in which fields are added determines the hash, so it has to stay in step with
      /// the hashes that ExistingIfcId matches against.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7) {
         var crc = new Crc32();
         ImportIO.Add(crc, name_3);
         ImportIO.Add(crc, description_4);
         ImportIO.Add(crc, connectionGeometry_5);
         ImportIO.Add(crc, relatingElement_6);
         ImportIO.Add(crc, relatedElement_7);
         return crc.Inverse;
      }

      // deep hash & comparison
      public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
      /// <summary>
      /// Hashes the deep content of the referenced objects rather than their ids, so equal
      /// structures in different databases give equal hashes. The add-ons hooked to this object are
      /// mixed in as well.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
         var crc = new Crc32();
         crc.AddDeepHash(Database, Name, addOns);
         crc.AddDeepHash(Database, Description, addOns);
         crc.AddDeepHash(Database, ConnectionGeometry, addOns);
         crc.AddDeepHash(Database, RelatingElement, addOns);
         crc.AddDeepHash(Database, RelatedElement, addOns);
         // Null when there is no add-on dictionary or no entry for this object.
         List<IfcId> hookAddOns = addOns is null || !addOns.TryGetValue(IfcId, out var hao) ? null : hao;
         crc.Add(Database.DeepHashExpressSet(hookAddOns, addOns, true));
         return crc.Inverse;
      }
      /// <summary>
      /// Follows the same field order as DeepHash and works across two databases, returning false
      /// at the first mismatch.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
         if (item == null) return false;
         if (!(item is IfcRelConnectsElements o)) return false;
         if (IfcClassId.IfcRelConnectsElements != o.ClassId()) return false;
         if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
         if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
         if (!Database.DeepEquals(ConnectionGeometry, thisAddOns, o.Database, o.ConnectionGeometry, itemAddOns)) return false;
         if (!Database.DeepEquals(RelatingElement, thisAddOns, o.Database, o.RelatingElement, itemAddOns)) return false;
         if (!Database.DeepEquals(RelatedElement, thisAddOns, o.Database, o.RelatedElement, itemAddOns)) return false;
         // When either side has no dictionary or no entry, a null list is passed for it.
         List<IfcId> hookAddOns = thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out var hao) ? null : hao;
         List<IfcId> hookItemAddOns = itemAddOns is null || !itemAddOns.TryGetValue(o.IfcId, out var ohao) ? null : ohao;
         // The final check compares the add-on lists hooked to each side.
         return Database.DeepEqualsExpressSet(hookAddOns, thisAddOns, o.Database, hookItemAddOns, itemAddOns, true);
      }
   }
}
