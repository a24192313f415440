/*
 * Models an IFC 2x3 relationship that assigns a list of related objects to a single group entity,
 * stored as Entry-wrapped references in an IfcDatabase. Spawn, TryRelAssignsToGroupFromIfcString
 * and AddCopyTo all create instances through the public constructor, which hashes the content and
 * registers the object. RespawnRelationship may delete or recreate the object when ids are
 * deprecated. Unlike the control variant, it names its group through AddOnTo. DeepHash and
 * DeepEquals leave the group reference out when callAsAddOn is true, so comparing it as part of
 * its group depends on its own attributes and members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Obtevia;
using System.Linq.Expressions;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// The class is sealed and its full constructor is private, so the type test in SameContent and
  /// DeepEquals is enough to fix the exact class without a ClassId check.
  /// </summary>
  public sealed class IfcRelAssignsToGroup : IfcRelAssigns
  {
      #region Attributes

      /// <summary>
      /// Check that Data is DataEntry.Value before trusting Value; AddOnTo, ReferencedIfcIds and
      /// RespawnRelationship all do this.
      /// </summary>
      public readonly Entry<IfcId> RelatingGroup;

      #endregion
 
      #region Overrides

      public override IfcClassId ClassId() => IfcClassId.IfcRelAssignsToGroup;

      #endregion

      #region Constructors

      /// <summary>
      /// Hashes Name, Description, RelatedObjects, RelatedObjectsType and RelatingGroup, then
      /// registers the object only once every field has been assigned.
      /// </summary>
      public IfcRelAssignsToGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7))
      {
        AddToDatabase();
      }

      /// <summary>
      /// Callable only from the public overload. It stores fields and the hash and never registers
      /// the object.
      /// </summary>
      private IfcRelAssignsToGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
      {
          RelatingGroup = relatingGroup_7;
      }

      /// <summary>
      /// Throws when the GlobalId is already present, and otherwise numbers the new object one
      /// above MaxIfcId(), so #121 follows a highest id of 120.
      /// </summary>
      public static IfcRelAssignsToGroup Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7)
      {
          if (db.GetIfcIdForGuid(globalId_1) != null)
              throw new Exception("IfcRelAssignsToGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);
          return new IfcRelAssignsToGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7);
      }

      /// <summary>
      /// Reads OwnerHistory to RelatingGroup from data[1] to data[6], while the GlobalId is passed
      /// in already parsed. A parse failure logs an error, substitutes a Null entry and sets
      /// success to false. The remaining fields are still read, and the object is built and
      /// registered either way.
      /// </summary>
      public static (bool success, IfcBase item) TryRelAssignsToGroupFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
          var success = true;
          string pName;
          // A short list yields "$" for the absent positions; for example, a data.Count of 3 sends
          // Description and every later field through "$".
          pName = data.Count > 1 ? data[1] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcId> ownerHistory_2))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + pName);
              ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          pName = data.Count > 2 ? data[2] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcId> name_3))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + pName);
              name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          pName = data.Count > 3 ? data[3] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcId> description_4))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + pName);
              description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          pName = data.Count > 4 ? data[4] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + pName);
              // The list fallback holds ImportIO.EmptyIfcIdCollection as its value instead of a
              // plain Null id.
              relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
          }
          pName = data.Count > 5 ? data[5] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcObjectTypeEnum> relatedObjectsType_6))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + pName);
              relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
          }
          pName = data.Count > 6 ? data[6] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcId> relatingGroup_7))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + pName);
              relatingGroup_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          return (success, new IfcRelAssignsToGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7));
      }

      #endregion

      #region Methods

      /// <summary>
      /// Serialize to Ifc string data.
      /// </summary>
      public override string ToString()
      {
          // Attributes are written in declaration order. Only Name and Description use the
          // database-aware SelectToIfcString.
          return ($"{IfcId.ToIfcString()}= IFCRELASSIGNSTOGROUP(" +
              $"{GlobalId.ToIfcString()}," +
              $"{OwnerHistory.ToIfcString()}," +
              $"{Name.SelectToIfcString(Database)}," +
              $"{Description.SelectToIfcString(Database)}," +
              $"{RelatedObjects.ToIfcString()}," +
              $"{RelatedObjectsType.ToIfcString()}," +
              $"{RelatingGroup.ToIfcString()});");
      }

      /// <summary>
      /// Data is not consulted here, so an unset group gives the value stored with it, such as
      /// IfcId.Null after a failed parse.
      /// </summary>
      public override IfcId GetRelatingObjectId()
      {
          return RelatingGroup.Value;
      }

      /// <summary>
      /// An unset or null list yields nothing, and members with IsNull are skipped. For example,
      /// (#3, IfcId.Null) yields only #3.
      /// </summary>
      public override IEnumerable<IfcId> GetRelatedObjectIds()
      {
          if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
          {
              foreach (var id in from id in RelatedObjects.Value where !id.IsNull select id)
                  yield return id;
          }
      }

      /// <summary>
      /// The group id follows the base references only when it is set and not null.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
          foreach (var i in base.ReferencedIfcIds())
              yield return i;

          if (RelatingGroup.Data == DataEntry.Value && !RelatingGroup.Value.IsNull)
              yield return RelatingGroup.Value;
      }

      /// <summary>
      /// This object's id and all referenced ids are translated through map, while GlobalId and
      /// RelatedObjectsType are carried over unchanged. Construction registers the copy in other.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
          var iIfcId = IfcId.IfcIdCopy(map);
          var iOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
          var iName_3 = Name.IfcIdCopy(map);
          var iDescription_4 = Description.IfcIdCopy(map);
          var iRelatedObjects_5 = RelatedObjects.IfcIdCopy(map);
          var iRelatingGroup_7 = RelatingGroup.IfcIdCopy(map);
          new IfcRelAssignsToGroup(other, iIfcId, GlobalId, iOwnerHistory_2, iName_3, iDescription_4, iRelatedObjects_5, RelatedObjectsType, iRelatingGroup_7);
      }

      /// <summary>
      /// Returns null when unchanged, IfcId.Null after deletion, or the new id after a rebuild. For
      /// example, list (#5, #7) with deprecations {#5} and a valid group becomes (#7). The object
      /// is then recreated under the same GlobalId with id MaxIfcId()+1.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
      {
          //changed lists
          bool changed = false;
          // An unset, null, empty or fully deprecated list deletes the object. Because this runs
          // first, the filtering below always works on a set, non-empty list.
          if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
          {
              Database.RemoveObject(IfcId);
              return IfcId.Null;
          }
          var relatedObjects = RelatedObjects;
          if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
          {
              // Keeps the surviving ids in their original order.
              relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
              changed = true;
          }

          // check single
          if ((RelatingGroup.Data != DataEntry.Value) || RelatingGroup.Value.IsNull || deprecations.Contains(RelatingGroup.Value))
          {
              // A group that is unset, null or deprecated deletes the object even when the list
              // was only filtered.
              Database.RemoveObject(IfcId);
              return IfcId.Null;
          }

          // With no deprecated member and a valid group, nothing is removed or rebuilt.
          if (!changed)
              return null;

          // The old object is removed first; the replacement then takes the same GlobalId under a
          // new id.
          Database.RemoveObject(IfcId);

          var r = new IfcRelAssignsToGroup(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatedObjectsType, RelatingGroup);
          return r.IfcId;
      }

      /// <summary>
      /// GlobalId and OwnerHistory must match before SameContent compares the other attributes.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
          if (item is IfcRelAssignsToGroup ifc)
          {
              if (GlobalId == ifc.GlobalId && OwnerHistory == ifc.OwnerHistory)
                  return SameContent(ifc);
          }
          return false;
      }

      /// <summary>
      /// Compares the same attributes as ComputeContentHash, with RelatedObjects compared through
      /// ContentEqualsExpressSet.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
          if (item is IfcRelAssignsToGroup ifc)
          {
              if ((Name == ifc.Name) &&
                  (Description == ifc.Description) &&
                  (RelatedObjects.ContentEqualsExpressSet(ifc.RelatedObjects)) &&
                  (RelatedObjectsType == ifc.RelatedObjectsType) &&
                  (RelatingGroup == ifc.RelatingGroup))
                  return true;
          }
          return false;
      }

      /// <summary>
      /// GlobalId and OwnerHistory are left out. The Data tag of RelatedObjectsType is always
      /// hashed, but its enum byte only when the entry is set.
      /// </summary>
      static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7)
      {
          var crc = new Crc32();

          crc.Add(name_3);
          crc.Add(description_4);
          crc.AddExpressSet(relatedObjects_5);
          crc.Add((byte)relatedObjectsType_6.Data);
          if (relatedObjectsType_6.Data == DataEntry.Value)
              crc.Add((byte)relatedObjectsType_6.Value);
          crc.Add(relatingGroup_7);

          return crc.Inverse;
      }

      /// <summary>
      /// Lists the group as the entity this assignment is an add-on of, so RelatingGroup #40 yields
      /// {#40}. An unset or null group yields an empty sequence.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo()
      {
          if (RelatingGroup.Data == DataEntry.Value && !RelatingGroup.Value.IsNull)
              return new[] { RelatingGroup.Value };
          return Enumerable.Empty<IfcId>();
      }

      /// <summary>
      /// Follows references through the database for the content attributes, then adds a set hash
      /// of the add-ons recorded for this IfcId, using null when the map or its entry is absent.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
          var crc = new Crc32();
          crc.AddDeepHash(Database, Name, addOns);
          crc.AddDeepHash(Database, Description, addOns);
          crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
          crc.Add((byte)RelatedObjectsType.Data);
          if (RelatedObjectsType.Data == DataEntry.Value)
              crc.Add((byte)RelatedObjectsType.Value);
          // Skipped when hashing as an add-on, so that hash depends only on the assignment's own
          // attributes and members.
          if (!callAsAddOn)
              crc.AddDeepHash(Database, RelatingGroup, addOns);
          var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var addOnsList)) ? addOnsList : null;
          crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
          return crc.Inverse;
      }

      /// <summary>
      /// Returns false at the first difference, following references across both databases, then
      /// compares the add-on lists each side keeps under its own IfcId.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
          if (item == null)
              return false;
          var o = item as IfcRelAssignsToGroup;
          if (o == null)
              return false;
          if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns))
              return false;
          if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns))
              return false;
          if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, o.Database, o.RelatedObjects, itemAddOns))
              return false;
          if (RelatedObjectsType != o.RelatedObjectsType)
              return false;
          // As in DeepHash, the group is compared only when callAsAddOn is false.
          if (!callAsAddOn && !Database.DeepEquals(RelatingGroup, thisAddOns, o.Database, o.RelatingGroup, itemAddOns))
              return false;
          var thisDeepAddons = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnsList)) ? thisAddOnsList : null;
          var itemDeepAddons = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var itemAddOnsList)) ? itemAddOnsList : null;
          return Database.DeepEqualsExpressSet(thisDeepAddons, thisAddOns, o.Database, itemDeepAddons, itemAddOns, true);
      }

      #endregion
  }
}
