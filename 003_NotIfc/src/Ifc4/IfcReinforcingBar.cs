/*
 * Models an IFC4 reinforcing bar record. The base class holds the global id, owner history and
 * seven id-valued attributes, and this class adds three numeric and two enumerated values. Objects
 * enter an IfcDatabase in one of four ways: the public constructor, which hashes the content and
 * registers the object; Spawn, which also rejects a duplicate GlobalId and takes the next free id;
 * the import parser, which turns STEP attribute strings into entries; or the copy methods.
 * ToString writes attributes in the positions the parser reads. The content hash, SameContent,
 * DeepHash and DeepEquals all cover the same twelve attributes, leaving out GlobalId and
 * OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
/// <summary>
/// Sealed leaf entity whose own state is the five readonly entries below. Every constructor path
/// forwards the remaining attributes to IfcReinforcingElement together with a content hash.
/// </summary>
public sealed class IfcReinforcingBar : IfcReinforcingElement {
    /// <summary>
    /// Each entry pairs a DataEntry state with a value. When a value fails to parse, its state is
    /// Null and its value is 0. The fields are readonly, so an object never changes after
    /// construction, and UpdateWithGeometry builds a replacement object instead.
    /// </summary>
    public readonly Entry<double> NominalDiameter;
    public readonly Entry<double> CrossSectionArea;
    public readonly Entry<double> BarLength;
    public readonly Entry<IfcReinforcingBarTypeEnum> PredefinedType;
    public readonly Entry<IfcReinforcingBarSurfaceEnum> BarSurface;

    /// <summary>
    /// Lets generic database code identify the concrete entity type without a type test.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcReinforcingBar; }

    // Entry-based constructor
    public IfcReinforcingBar(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> nominalDiameter_10, Entry<double> crossSectionArea_11, Entry<double> barLength_12, Entry<IfcReinforcingBarTypeEnum> predefinedType_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, nominalDiameter_10, crossSectionArea_11, barLength_12, predefinedType_13, barSurface_14, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,steelGrade_9,nominalDiameter_10,crossSectionArea_11,barLength_12,predefinedType_13,barSurface_14)) { AddToDatabase(); }

    // private constructor
    private IfcReinforcingBar(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> nominalDiameter_10, Entry<double> crossSectionArea_11, Entry<double> barLength_12, Entry<IfcReinforcingBarTypeEnum> predefinedType_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash) { NominalDiameter = nominalDiameter_10; CrossSectionArea = crossSectionArea_11; BarLength = barLength_12; PredefinedType = predefinedType_13; BarSurface = barSurface_14; }

    // Creation function
    public static IfcReinforcingBar Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> nominalDiameter_10, Entry<double> crossSectionArea_11, Entry<double> barLength_12, Entry<IfcReinforcingBarTypeEnum> predefinedType_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14) { if ( db.GetIfcIdForGuid( globalId_1).HasValue ) throw new Exception("IfcReinforcingBar.Spawn : database already contains guid " + globalId_1.IfcGuid); return new IfcReinforcingBar( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, nominalDiameter_10, crossSectionArea_11, barLength_12, predefinedType_13, barSurface_14 ); }

    // Import Parsing function
    public static (bool,IfcBase) TryReinforcingBarFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
      // A failed attribute clears this flag but does not stop parsing. The object is still built
      // with a null entry in that slot, so the caller receives a usable but partial object
      // together with false.
      var success = true;
      // Any position past the end of data is treated as "$", the STEP unset marker, so a short
      // list is parsed and never indexed out of range. For example, a list with 10 items fills
      // positions 10 to 13 with "$".
      string s;
      // Position 0 is not read here because the global id arrives already parsed as globalId_1.
      // Positions 1 to 13 follow the attribute order that ToString writes. On failure a warning
      // naming the entity id and the raw text is raised, and a null entry holding IfcId.Null is
      // substituted.
      s=1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s ); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s ); name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s ); description_4 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcId> objectType_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s ); objectType_5 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcId> objectPlacement_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s ); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcId> representation_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s ); representation_7 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcId> tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s ); tag_8 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcId> steelGrade_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s ); steelGrade_9 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      // Numeric attributes fall back to a Null-state entry holding 0. The hash and the comparisons
      // therefore see the same value for every failed number.
      s=9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<double> nominalDiameter_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + s ); nominalDiameter_10 = new Entry<double>(DataEntry.Null,0);}
      s=10 < data.Count ? data[10] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<double> crossSectionArea_11)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + s ); crossSectionArea_11 = new Entry<double>(DataEntry.Null,0);}
      s=11 < data.Count ? data[11] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<double> barLength_12)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<double> from " + s ); barLength_12 = new Entry<double>(DataEntry.Null,0);}
      // Enum attributes fall back to the NULL member with Null state, so ComputeContentHash hashes
      // only the state byte for them.
      s=12 < data.Count ? data[12] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcReinforcingBarTypeEnum> predefinedType_13)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4.IfcReinforcingBarTypeEnum> from " + s ); predefinedType_13 = new Entry<IfcReinforcingBarTypeEnum>(DataEntry.Null,IfcReinforcingBarTypeEnum.NULL); }
      s=13 < data.Count ? data[13] : "$"; if (!ImportIO.TryFromIfcString (s, out Entry<IfcReinforcingBarSurfaceEnum> barSurface_14)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcReinforcingBar " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4.IfcReinforcingBarSurfaceEnum> from " + s ); barSurface_14 = new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null,IfcReinforcingBarSurfaceEnum.NULL); }
      // Create
      return (success,new IfcReinforcingBar( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, nominalDiameter_10, crossSectionArea_11, barLength_12, predefinedType_13, barSurface_14 ));
    }

    // Export function
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCREINFORCINGBAR(" + global::ImportIO.ToIfcString(GlobalId)+"," + ImportIO.ToIfcString(OwnerHistory)+"," + ImportIO.SelectToIfcString(Name, Database)+"," + ImportIO.SelectToIfcString(Description, Database)+"," + ImportIO.SelectToIfcString(ObjectType, Database)+"," + ImportIO.ToIfcString(ObjectPlacement)+"," + ImportIO.ToIfcString(Representation)+"," + ImportIO.SelectToIfcString(Tag, Database)+"," + ImportIO.SelectToIfcString(SteelGrade, Database)+"," + ImportIO.ToIfcString(NominalDiameter)+"," + ImportIO.ToIfcString(CrossSectionArea)+"," + ImportIO.ToIfcString(BarLength)+"," + ImportIO.ToIfcString(PredefinedType)+"," + ImportIO.ToIfcString(BarSurface)+");"; }

    /// <summary>
    /// Builds a replacement that keeps IfcId, GlobalId and all other attributes but takes the given
    /// placement and representation ids. A null id becomes a Null-state entry, and any other id
    /// becomes a Value entry. The public constructor is used, so the replacement gets a freshly
    /// computed content hash and is added to Database.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { return new IfcReinforcingBar(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull?DataEntry.Null:DataEntry.Value, objectPlacementId  ), new Entry<IfcId>(representationId.IsNull?DataEntry.Null:DataEntry.Value, representationId  ), Tag, SteelGrade, NominalDiameter, CrossSectionArea, BarLength, PredefinedType, BarSurface); }
    // Referenced IfcIds access
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    // Copy function
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) { var id_0 = SharedExtensions.IfcIdCopy(IfcId, map);
  // Every id-valued attribute is translated through map into the id space of other. Only
  // attributes that hold ids need translating.
  var ownerHistory_2 = ImportExtensions.IfcIdCopy( OwnerHistory, map);
  var name_3 = ImportExtensions.IfcIdCopy( Name, map);
  var description_4 = ImportExtensions.IfcIdCopy( Description, map);
  var objectType_5 = ImportExtensions.IfcIdCopy( ObjectType, map);
  var objectPlacement_6 = ImportExtensions.IfcIdCopy( ObjectPlacement, map);
  var representation_7 = ImportExtensions.IfcIdCopy( Representation, map);
  var tag_8 = ImportExtensions.IfcIdCopy( Tag, map);
  var steelGrade_9 = ImportExtensions.IfcIdCopy( SteelGrade, map);
// The numeric and enum entries hold no ids and are passed through unchanged. GlobalId is kept as
// is, and unlike Spawn no duplicate check is done. The public constructor registers the copy in
// other.
new IfcReinforcingBar(other, id_0, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, NominalDiameter, CrossSectionArea, BarLength, PredefinedType, BarSurface); }
    // Spawn deep copy function
    public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns) { if (map.ContainsKey(IfcId)) return;
      // Referenced objects are spawned first, so their target ids are known before this object is
      // hashed and matched. Each call receives map, so an object reached through several
      // references is copied only once, thanks to the early map check at the top of this method.
      var ownerHistory_2 = ImportExtensions.IfcIdSpawn( OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
      var name_3 = ImportExtensions.IfcIdSpawn( Name, Database, thisAddOns, target, targetAddOns, map);
      var description_4 = ImportExtensions.IfcIdSpawn( Description, Database, thisAddOns, target, targetAddOns, map);
      var objectType_5 = ImportExtensions.IfcIdSpawn( ObjectType, Database, thisAddOns, target, targetAddOns, map);
      var objectPlacement_6 = ImportExtensions.IfcIdSpawn( ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
      var representation_7 = ImportExtensions.IfcIdSpawn( Representation, Database, thisAddOns, target, targetAddOns, map);
      var tag_8 = ImportExtensions.IfcIdSpawn( Tag, Database, thisAddOns, target, targetAddOns, map);
      var steelGrade_9 = ImportExtensions.IfcIdSpawn( SteelGrade, Database, thisAddOns, target, targetAddOns, map);
      // A GlobalId already present in target is replaced by a fresh one from SpawnGuid, which
      // keeps guids unique in target. Otherwise the source guid is reused.
      var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
      // The hash is computed from the translated ids, so it is comparable with hashes of objects
      // already in target. A probe object built with a null database through the private
      // constructor, and therefore never registered, is then used to find candidates. These are
      // tried in ascending id order, and the first one that DeepEquals this object is mapped to
      // and reused.
      var contentHash = ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, NominalDiameter, CrossSectionArea, BarLength, PredefinedType, BarSurface                   );
      // Go through all identified potential copies
      var potentialIds = target.ExistingIfcId( new IfcReinforcingBar( null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, NominalDiameter, CrossSectionArea, BarLength, PredefinedType, BarSurface, contentHash)); if ( potentialIds!=null) { foreach (var potentialId in from x in potentialIds orderby x.Id select x) { var p = (IfcReinforcingBar)target.GetObject(potentialId); if (DeepEquals(thisAddOns,p,targetAddOns, false)) { map.Add(IfcId, potentialId); return; } } }
      // Reached only when no candidate matched. The new id is one past the highest in target; for
      // example, if MaxIfcId returns 41, the copy gets 42. The precomputed hash is passed to the
      // private constructor, so the content is not hashed twice.
      var result = new IfcReinforcingBar(target, new IfcId( target.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, NominalDiameter, CrossSectionArea, BarLength, PredefinedType, BarSurface, contentHash);
      // The private constructor does not register the object, so registration must happen
      // explicitly here before the id is published in map.
      result.AddToDatabase();
      // Once this entry exists, any later SpawnDeepCopyTo call on this object, such as one
      // arriving through an add-on that refers back, returns at the early map check.
      map.Add(IfcId, result.IfcId );
      // Add-ons listed for this id are spawned afterwards and hooked onto result.IfcId. A null
      // list and ids with no object in Database are skipped. When an existing match was found
      // above, the method returned earlier, so add-ons are not spawned in that case.
      if (thisAddOns.TryGetValue(IfcId, out var addOnIds))
        if ( addOnIds!=null)
        foreach (var other in addOnIds.Select(id=>Database.GetObject(id)).Where(x=>x!=null))
          other.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, result.IfcId);
    }
    // Spawn add-on copy function
    public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId) { }
    // Identity functions
    public override bool SameData(IIfcBase item) { if ( item==null) return false; if (!(item is IfcReinforcingBar)) return false; var c = (IfcReinforcingBar)item; if (GlobalId!=c.GlobalId) return false; if (OwnerHistory!=c.OwnerHistory) return false; return SameContent(c); }
    /// <summary>
    /// Compares the twelve non-identity attributes entry by entry. Ids are compared as raw ids, and
    /// the objects they point to are not examined, unlike DeepEquals. SameData builds on this by
    /// first requiring equal GlobalId and OwnerHistory.
    /// </summary>
    public override bool SameContent(IIfcBase item) { if ( item==null) return false; if (!(item is IfcReinforcingBar)) return false; var c = (IfcReinforcingBar)item; if (Name!=c.Name) return false; if (Description!=c.Description) return false; if (ObjectType!=c.ObjectType) return false; if (ObjectPlacement!=c.ObjectPlacement) return false; if (Representation!=c.Representation) return false; if (Tag!=c.Tag) return false; if (SteelGrade!=c.SteelGrade) return false; if (NominalDiameter!=c.NominalDiameter) return false; if (CrossSectionArea!=c.CrossSectionArea) return false; if (BarLength!=c.BarLength) return false; if (PredefinedType!=c.PredefinedType) return false; if (BarSurface!=c.BarSurface) return false; return true; }
    // Content change detection
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> nominalDiameter_10, Entry<double> crossSectionArea_11, Entry<double> barLength_12, Entry<IfcReinforcingBarTypeEnum> predefinedType_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14) { var crc = new Obtevia.Crc32(); ImportIO.Add(crc,name_3); ImportIO.Add(crc,description_4); ImportIO.Add(crc,objectType_5); ImportIO.Add(crc,objectPlacement_6); ImportIO.Add(crc,representation_7); ImportIO.Add(crc,tag_8); ImportIO.Add(crc,steelGrade_9); ImportIO.Add(crc,nominalDiameter_10); ImportIO.Add(crc,crossSectionArea_11); ImportIO.Add(crc,barLength_12); crc.Add((byte)predefinedType_13.Data); if (predefinedType_13.Data==DataEntry.Value) crc.Add((byte)predefinedType_13.Value); crc.Add((byte)barSurface_14.Data); if (barSurface_14.Data==DataEntry.Value) crc.Add((byte)barSurface_14.Value); return crc.Inverse; }
    // AddOn functions
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Hash of the content including referenced objects. Each id-valued attribute is hashed through
    /// AddDeepHash together with its referenced data, while numbers are added directly. Enums use
    /// the same encoding as ComputeContentHash: a state byte, then a value byte only when the state
    /// is Value, so every null enum hashes alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn) { var crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns); ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns); ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns); ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns); ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns); ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns); ImportDeepComparison.AddDeepHash(crc, Database, SteelGrade, addOns); ImportIO.Add(crc,NominalDiameter); ImportIO.Add(crc,CrossSectionArea); ImportIO.Add(crc,BarLength); crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data==DataEntry.Value) crc.Add((byte)PredefinedType.Value); crc.Add((byte)BarSurface.Data); if (BarSurface.Data==DataEntry.Value) crc.Add((byte)BarSurface.Value);
      // Add-ons are folded in as one set hash. When addOns is null or has no list for this id, a
      // null list is passed on.
      var addOnIds = addOns!=null && addOns.TryGetValue(IfcId, out var ids) ? ids : null; crc.Add( SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true)); 
      return crc.Inverse; }
    /// <summary>
    /// Equality that can span two databases, which lets SpawnDeepCopyTo compare a source object
    /// with a candidate in target. Id-valued attributes are compared by following both references
    /// into their own databases, value attributes are compared directly, and the add-on sets of
    /// both objects must also match. The first difference returns false.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) { if ( item==null) return false; if (!(item is IfcReinforcingBar)) return false; var o = (IfcReinforcingBar)item; if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false; if (!ImportDeepComparison.DeepEquals(Database, SteelGrade, thisAddOns, o.Database, o.SteelGrade, itemAddOns)) return false; if (NominalDiameter!=o.NominalDiameter) return false; if (CrossSectionArea!=o.CrossSectionArea) return false; if (BarLength!=o.BarLength) return false; if (PredefinedType!=o.PredefinedType) return false; if (BarSurface!=o.BarSurface) return false; var addOnIds = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var ids) ? ids : null; var itemAddOnIds = itemAddOns!=null && itemAddOns.TryGetValue(o.IfcId, out var itemIds) ? itemIds : null; if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, o.Database, itemAddOnIds, itemAddOns, true)) return false;
      return true; }
}
}
