/*
 * Models an IFC 2x3 relationship that assigns a list of related objects to one controlling entity,
 * stored as Entry-wrapped id references inside an IfcDatabase. New instances come from Spawn, from
 * TryRelAssignsToControlFromIfcString for parsed STEP records, or from AddCopyTo for copies into
 * another database; all three go through the public constructor, which hashes the content and
 * registers the object. ToString writes the record back out. RespawnRelationship deletes or
 * rebuilds the object when referenced ids are deprecated. SameData, SameContent, DeepHash and
 * DeepEquals compare instances at increasing depth.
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
  /// The class is not sealed and has a protected constructor, so derived instances can pass a plain
  /// type test; SameContent and DeepEquals check ClassId for that reason.
  /// </summary>
  public class IfcRelAssignsToControl : IfcRelAssigns
  {
      #region Attributes

      /// <summary>
      /// Read Value only after checking that Data is DataEntry.Value, as ReferencedIfcIds and
      /// RespawnRelationship do.
      /// </summary>
      public readonly Entry<IfcId> RelatingControl;

      #endregion

      #region Overrides

      public override IfcClassId ClassId() => IfcClassId.IfcRelAssignsToControl;

      #endregion

      #region Constructors

      /// <summary>
      /// The content hash is computed from the five content attributes before chaining, with
      /// GlobalId and OwnerHistory left out. AddToDatabase runs only after the base constructor and
      /// the RelatingControl assignment, so the object is complete when it is registered.
      /// </summary>
      public IfcRelAssignsToControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7))
      {
        AddToDatabase();
      }

      /// <summary>
      /// Only assigns state and takes a precomputed hash. It never registers the object, so
      /// registration is left to the public overload or a derived type.
      /// </summary>
      protected IfcRelAssignsToControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
      {
          RelatingControl = relatingControl_7;
      }

      /// <summary>
      /// Rejects a GlobalId the database already holds and takes the next free id, MaxIfcId()+1.
      /// For example, if the highest id is 120, the new object gets #121.
      /// </summary>
      public static IfcRelAssignsToControl Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
      {
          if (db.GetIfcIdForGuid(globalId_1) != null)
              throw new Exception("IfcRelAssignsToControl.Spawn : database already contains guid " + globalId_1.IfcGuid);
          return new IfcRelAssignsToControl(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7);
      }

      /// <summary>
      /// Builds the object from the split fields of one STEP record: data[1] to data[6] map to
      /// OwnerHistory through RelatingControl, while the GlobalId arrives already parsed. Each
      /// field that fails to parse is logged, replaced by a Null entry, and sets success to false.
      /// Parsing carries on, and the object is still constructed and registered, so the caller
      /// receives it even when success is false.
      /// </summary>
      public static (bool success, IfcBase item) TryRelAssignsToControlFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
          var success = true;
          string pName;
          // A field past the end of the list is read as "$". For example, with data.Count of 5,
          // both RelatedObjectsType and RelatingControl are parsed from "$".
          pName = data.Count > 1 ? data[1] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcId> ownerHistory_2))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + pName);
              ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          pName = data.Count > 2 ? data[2] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcId> name_3))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + pName);
              name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          pName = data.Count > 3 ? data[3] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcId> description_4))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + pName);
              description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          pName = data.Count > 4 ? data[4] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + pName);
              // Unlike the id fallbacks, the list fallback carries ImportIO.EmptyIfcIdCollection
              // as its value.
              relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
          }
          pName = data.Count > 5 ? data[5] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcObjectTypeEnum> relatedObjectsType_6))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + pName);
              relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
          }
          pName = data.Count > 6 ? data[6] : "$";
          if (!ImportIO.TryFromIfcString(pName, out Entry<IfcId> relatingControl_7))
          {
              success = false;
              Messages.Handle(Messages.Type.Error, "IfcRelAssignsToControl " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + pName);
              relatingControl_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
          }
          return (success, new IfcRelAssignsToControl(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7));
      }

      #endregion

      #region Methods

      /// <summary>
      /// Serialize to Ifc string data.
      /// </summary>
      public override string ToString()
      {
          // Writes one STEP line in attribute order. Name and Description go through
          // SelectToIfcString with the database, and the other attributes through plain
          // ToIfcString.
          return ($"{IfcId.ToIfcString()}= IFCRELASSIGNSTOCONTROL(" +
              $"{GlobalId.ToIfcString()}," +
              $"{OwnerHistory.ToIfcString()}," +
              $"{Name.SelectToIfcString(Database)}," +
              $"{Description.SelectToIfcString(Database)}," +
              $"{RelatedObjects.ToIfcString()}," +
              $"{RelatedObjectsType.ToIfcString()}," +
              $"{RelatingControl.ToIfcString()});");
      }

      /// <summary>
      /// Returns the stored value without looking at Data, so an unset entry gives whatever it
      /// holds, such as IfcId.Null after a failed parse.
      /// </summary>
      public override IfcId GetRelatingObjectId()
      {
          return RelatingControl.Value;
      }

      /// <summary>
      /// Yields nothing when the list is unset or null, and skips members whose IsNull is true. For
      /// example, (#5, IfcId.Null, #9) yields #5 and then #9.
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
      /// Adds RelatingControl to the base references only when it is set and not null.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
          foreach (var i in base.ReferencedIfcIds())
              yield return i;

          if (RelatingControl.Data == DataEntry.Value && !RelatingControl.Value.IsNull)
              yield return RelatingControl.Value;
      }

      /// <summary>
      /// Maps this object's id and every id-valued attribute through map, and keeps GlobalId and
      /// RelatedObjectsType unchanged. The public constructor registers the copy in other, so
      /// nothing is returned.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
          var iIfcId = IfcId.IfcIdCopy(map);
          var iOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
          var iName_3 = Name.IfcIdCopy(map);
          var iDescription_4 = Description.IfcIdCopy(map);
          var iRelatedObjects_5 = RelatedObjects.IfcIdCopy(map);
          var iRelatingControl_7 = RelatingControl.IfcIdCopy(map);
          new IfcRelAssignsToControl(other, iIfcId, GlobalId, iOwnerHistory_2, iName_3, iDescription_4, iRelatedObjects_5, RelatedObjectsType, iRelatingControl_7);
      }

      /// <summary>
      /// Returns null when nothing changes, IfcId.Null when the object is deleted, or the id of a
      /// replacement. For example, with list (#5, #7, #9), deprecations {#7} and a valid
      /// RelatingControl, the list becomes (#5, #9). The old object is removed, and a new one with
      /// the same GlobalId gets id MaxIfcId()+1.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
      {
          //changed lists
          bool changed = false;
          // Deletes the object when the list is unset, null, empty or entirely deprecated.
          // Checking this first means the Any and Where calls below only see a set, non-empty
          // list.
          if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
          {
              Database.RemoveObject(IfcId);
              return IfcId.Null;
          }
          var relatedObjects = RelatedObjects;
          if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
          {
              relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
              changed = true;
          }

          // check single
          if ((RelatingControl.Data != DataEntry.Value) || RelatingControl.Value.IsNull || deprecations.Contains(RelatingControl.Value))
          {
              // This check also runs after the list was filtered, so a bad RelatingControl deletes
              // the object instead of rebuilding it.
              Database.RemoveObject(IfcId);
              return IfcId.Null;
          }

          // When the list has no deprecated member and RelatingControl is valid, the object is
          // left untouched.
          if (!changed)
              return null;

          // The old object is removed before the replacement, which reuses its GlobalId, is
          // constructed and registered.
          Database.RemoveObject(IfcId);

          var r = new IfcRelAssignsToControl(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatedObjectsType, RelatingControl);
          return r.IfcId;
      }

      /// <summary>
      /// GlobalId and OwnerHistory must match first; SameContent then compares the remaining
      /// attributes.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
          if (item is IfcRelAssignsToControl ifc)
          {
              if (GlobalId == ifc.GlobalId && OwnerHistory == ifc.OwnerHistory)
                  return SameContent(ifc);
          }
          return false;
      }

      /// <summary>
      /// Compares the attributes the content hash covers. RelatedObjects is compared through
      /// ContentEqualsExpressSet and the rest with ==.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
          if (item is IfcRelAssignsToControl ifc)
          {
              if (IfcClassId.IfcRelAssignsToControl == ifc.ClassId())
              {
                  if ((Name == ifc.Name) &&
                      (Description == ifc.Description) &&
                      (RelatedObjects.ContentEqualsExpressSet(ifc.RelatedObjects)) &&
                      (RelatedObjectsType == ifc.RelatedObjectsType) &&
                      (RelatingControl == ifc.RelatingControl))
                      return true;

              }
          }
          return false;
      }

      /// <summary>
      /// Hashes the attributes SameContent compares. The Data tag of RelatedObjectsType is always
      /// added, but the enum byte only when the entry is set, so an unset entry hashes the same
      /// whatever placeholder it holds.
      /// </summary>
      static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
      {
          var crc = new Crc32();

          crc.Add(name_3);
          crc.Add(description_4);
          crc.AddExpressSet(relatedObjects_5);
          crc.Add((byte)relatedObjectsType_6.Data);
          if (relatedObjectsType_6.Data == DataEntry.Value)
              crc.Add((byte)relatedObjectsType_6.Value);
          crc.Add(relatingControl_7);

          return crc.Inverse;
      }

      /// <summary>
      /// This relationship registers as an add-on of no entity.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo()
      {
          return Enumerable.Empty<IfcId>();
      }

      /// <summary>
      /// Hashes content by following referenced entities through the database, then folds in a set
      /// hash of the add-ons listed for this IfcId, hashed with callAsAddOn true. If the map is
      /// missing or has no entry for this id, null is passed for the list. RelatingControl is
      /// hashed whatever callAsAddOn is.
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
          crc.AddDeepHash(Database, RelatingControl, addOns);
          var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var addOnsList)) ? addOnsList : null;
          crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
          return crc.Inverse;
      }

      /// <summary>
      /// Stops at the first attribute that differs, following references across both databases. It
      /// then compares the add-on lists each side records under its own IfcId.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
          if (item == null)
              return false;
          var o = item as IfcRelAssignsToControl;
          if (o == null)
              return false;
          if (IfcClassId.IfcRelAssignsToControl != o.ClassId())
              return false;
          if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns))
              return false;
          if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns))
              return false;
          if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, o.Database, o.RelatedObjects, itemAddOns))
              return false;
          if (RelatedObjectsType != o.RelatedObjectsType)
              return false;
          if (!Database.DeepEquals(RelatingControl, thisAddOns, o.Database, o.RelatingControl, itemAddOns))
              return false;
          var thisDeepAddons = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnsList)) ? thisAddOnsList : null;
          var itemDeepAddons = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var itemAddOnsList)) ? itemAddOnsList : null;
          return Database.DeepEqualsExpressSet(thisDeepAddons, thisAddOns, o.Database, itemDeepAddons, itemAddOns, true);
      }

      #endregion
  }
}
