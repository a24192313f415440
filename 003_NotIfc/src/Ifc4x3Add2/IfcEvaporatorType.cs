/*
 * Represents one evaporator type record in an IfcDatabase, and handles its whole life there:
 * building it, parsing it from text, writing it back as text, copying it to another database, and
 * comparing it. Both public routes that create a record, Spawn and TryEvaporatorTypeFromIfcString,
 * go through the public constructor. That constructor hashes the content fields and then registers
 * the object in its database. Content equality, the content hash and the deep hash/equality pair
 * all leave out GlobalId and OwnerHistory. Deep comparison follows references through the owning
 * databases and also takes in the add-on records keyed by this IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using NotIfc;
namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Adds PredefinedType to the inherited type fields; the inherited fields are stored by the base
  /// constructor.
  /// </summary>
  public sealed class IfcEvaporatorType : IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// Read-only, so the content hash computed at construction stays in step with the data for the
    /// object's lifetime.
    /// </summary>
    public readonly Entry< IfcEvaporatorTypeEnum > PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcEvaporatorType; }
    /// <summary>
    /// Computes the content hash before chaining to the private constructor, then calls
    /// AddToDatabase, so every object built this way is registered in the given database as a side
    /// effect.
    /// </summary>
    public IfcEvaporatorType( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , Entry< IfcId > ownerHistory_2 , Entry< IfcId > name_3 , Entry< IfcId > description_4 , Entry< IfcId > applicableOccurrence_5 , Entry< ReadOnlyCollection< IfcId > > hasPropertySets_6 , Entry< ReadOnlyCollection< IfcId > > representationMaps_7 , Entry< IfcId > tag_8 , Entry< IfcId > elementType_9 , Entry< IfcEvaporatorTypeEnum > predefinedType_10 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) ) { AddToDatabase(); }
    /// <summary>
    /// Takes an already computed hash so the hash can be evaluated in the constructor chain; it
    /// does not register the object itself.
    /// </summary>
    private IfcEvaporatorType( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , Entry< IfcId > ownerHistory_2 , Entry< IfcId > name_3 , Entry< IfcId > description_4 , Entry< IfcId > applicableOccurrence_5 , Entry< ReadOnlyCollection< IfcId > > hasPropertySets_6 , Entry< ReadOnlyCollection< IfcId > > representationMaps_7 , Entry< IfcId > tag_8 , Entry< IfcId > elementType_9 , Entry< IfcEvaporatorTypeEnum > predefinedType_10, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash ) { PredefinedType = predefinedType_10 ; }
    /// <summary>
    /// Creates a new record with a fresh IfcId, refusing a GlobalId that the database already maps
    /// to an id.
    /// </summary>
    public static IfcEvaporatorType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1 , Entry< IfcId > ownerHistory_2 , Entry< IfcId > name_3 , Entry< IfcId > description_4 , Entry< IfcId > applicableOccurrence_5 , Entry< ReadOnlyCollection< IfcId > > hasPropertySets_6 , Entry< ReadOnlyCollection< IfcId > > representationMaps_7 , Entry< IfcId > tag_8 , Entry< IfcId > elementType_9 , Entry< IfcEvaporatorTypeEnum > predefinedType_10 ) {
if (db.GetIfcIdForGuid(globalId_1).HasValue) {
  // Throws a plain Exception rather than returning null, so callers must check the GUID first or
  // catch.
  throw new Exception("IfcEvaporatorType.Spawn : database already contains guid " + globalId_1.IfcGuid );
}
// The new id is one past the current maximum, e.g. MaxIfcId() of 41 gives IfcId 42; the public
// constructor then adds the record to db.
return new IfcEvaporatorType( db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
    }
    /// <summary>
    /// Parses attribute strings by position into typed entries and builds the object. Index 0 is
    /// never read here because GlobalId arrives already parsed. A parse failure does not stop the
    /// import: it logs an error, clears ok, substitutes a null entry and carries on, so every
    /// attribute is still checked in one pass.
    /// </summary>
    public static (bool, IfcBase) TryEvaporatorTypeFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1 , List<string> data ) {
 bool ok = true;
string arg_TRY_1_1_6;
// parameter OwnerHistory
arg_TRY_1_1_6 = ( 1 < data.Count ) ? data[1] : "$";
Entry< IfcId > _ownerHistory_2;
if ( !ImportIO.TryFromIfcString( arg_TRY_1_1_6, out _ownerHistory_2 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + arg_TRY_1_1_6);
  // The fallback is a Null entry holding IfcId.Null, so later code sees an unset reference rather
  // than an unassigned out value.
  _ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
string arg_TRY_2_1_7;
// parameter Name
arg_TRY_2_1_7 = ( 2 < data.Count ) ? data[2] : "$";
Entry< IfcId > _name_3;
if ( !ImportIO.TryFromIfcString( arg_TRY_2_1_7, out _name_3 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + arg_TRY_2_1_7);
  _name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
string arg_TRY_3_1_8;
// parameter Description
arg_TRY_3_1_8 = ( 3 < data.Count ) ? data[3] : "$";
Entry< IfcId > _description_4;
if ( !ImportIO.TryFromIfcString( arg_TRY_3_1_8, out _description_4 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + arg_TRY_3_1_8);
  _description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
string arg_TRY_4_1_9;
// parameter ApplicableOccurrence
arg_TRY_4_1_9 = ( 4 < data.Count ) ? data[4] : "$";
Entry< IfcId > _applicableOccurrence_5;
if ( !ImportIO.TryFromIfcString( arg_TRY_4_1_9, out _applicableOccurrence_5 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + arg_TRY_4_1_9);
  _applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
string arg_TRY_5_1_10;
// parameter HasPropertySets
arg_TRY_5_1_10 = ( 5 < data.Count ) ? data[5] : "$";
Entry< ReadOnlyCollection< IfcId > > _hasPropertySets_6;
if ( !ImportIO.TryFromIfcString( arg_TRY_5_1_10, out _hasPropertySets_6 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg_TRY_5_1_10);
  // Collection attributes fall back to a shared empty collection instead of null, so set
  // comparison and hashing can still iterate.
  _hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
}
string arg_TRY_6_1_11;
// parameter RepresentationMaps
arg_TRY_6_1_11 = ( 6 < data.Count ) ? data[6] : "$";
Entry< ReadOnlyCollection< IfcId > > _representationMaps_7;
if ( !ImportIO.TryFromIfcString( arg_TRY_6_1_11, out _representationMaps_7 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg_TRY_6_1_11);
  _representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
}
string arg_TRY_7_1_12;
// parameter Tag
arg_TRY_7_1_12 = ( 7 < data.Count ) ? data[7] : "$";
Entry< IfcId > _tag_8;
if ( !ImportIO.TryFromIfcString( arg_TRY_7_1_12, out _tag_8 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + arg_TRY_7_1_12);
  _tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
string arg_TRY_8_1_13;
// parameter ElementType
arg_TRY_8_1_13 = ( 8 < data.Count ) ? data[8] : "$";
Entry< IfcId > _elementType_9;
if ( !ImportIO.TryFromIfcString( arg_TRY_8_1_13, out _elementType_9 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + arg_TRY_8_1_13);
  _elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
string arg_TRY_9_1_14;
// parameter PredefinedType
arg_TRY_9_1_14 = ( 9 < data.Count ) ? data[9] : "$";
Entry< IfcEvaporatorTypeEnum > _predefinedType_10;
if ( !ImportIO.TryFromIfcString( arg_TRY_9_1_14, out _predefinedType_10 ) ) {
  ok = false;
  Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEvaporatorType " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4x3Add2.IfcEvaporatorTypeEnum> from " + arg_TRY_9_1_14);
  // The enum falls back to its NULL member inside a Null entry.
  _predefinedType_10 = new Entry<IfcEvaporatorTypeEnum>(DataEntry.Null, IfcEvaporatorTypeEnum.NULL);
}
// The object is built, and through the public constructor added to the database, even when ok is
// false; callers must check ok to know if any attribute was replaced.
return ( ok, new IfcEvaporatorType( database, id, globalId_1, _ownerHistory_2, _name_3, _description_4, _applicableOccurrence_5, _hasPropertySets_6, _representationMaps_7, _tag_8, _elementType_9, _predefinedType_10 ) ) ;
    }
    /// <summary>
    /// Writes attributes in the same order as the indices parsed above, so the output can be read
    /// back. Name, Description, ApplicableOccurrence, Tag and ElementType go through the select
    /// writer with the database, which the other attributes do not use.
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString( IfcId ) + "= IFCEVAPORATORTYPE(" + global::ImportIO.ToIfcString( GlobalId ) + "," + ImportIO.ToIfcString( OwnerHistory ) + "," + ImportIO.SelectToIfcString( Name, Database ) + "," + ImportIO.SelectToIfcString( Description, Database ) + "," + ImportIO.SelectToIfcString( ApplicableOccurrence, Database ) + "," + ImportIO.ToIfcString( HasPropertySets ) + "," + ImportIO.ToIfcString( RepresentationMaps ) + "," + ImportIO.SelectToIfcString( Tag, Database ) + "," + ImportIO.SelectToIfcString( ElementType, Database ) + "," + ImportIO.ToIfcString( PredefinedType ) + ");"; }
    /// <summary>
    /// PredefinedType is an enum and holds no id, so the references are exactly the base ones.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    /// <summary>
    /// Rebuilds this record in other, mapping its own id and every reference through map. GlobalId
    /// and PredefinedType are copied unchanged. The new object registers itself in other through
    /// the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
IfcId _id_11 = SharedExtensions.IfcIdCopy(this.IfcId, map); // type IfcId
Entry< IfcId > _ownerHistory_12 = ImportExtensions.IfcIdCopy(OwnerHistory, map); // Entry<IfcId>
Entry< IfcId > _name_13 = ImportExtensions.IfcIdCopy(Name, map); // Entry<IfcId>
Entry< IfcId > _description_14 = ImportExtensions.IfcIdCopy(Description, map); // Entry<IfcId>
Entry< IfcId > _applicableOccurrence_15 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map); // Entry<IfcId>
Entry< ReadOnlyCollection< IfcId > > _hasPropertySets_16 = ImportExtensions.IfcIdCopy(HasPropertySets, map); // Entry<ReadOnlyCollection<IfcId>>
Entry< ReadOnlyCollection< IfcId > > _representationMaps_17 = ImportExtensions.IfcIdCopy(RepresentationMaps, map); // Entry<ReadOnlyCollection<IfcId>>
Entry< IfcId > _tag_18 = ImportExtensions.IfcIdCopy(Tag, map); // Entry<IfcId>
Entry< IfcId > _elementType_19 = ImportExtensions.IfcIdCopy(ElementType, map); // Entry<IfcId>
new IfcEvaporatorType(other, _id_11, GlobalId, _ownerHistory_12, _name_13, _description_14, _applicableOccurrence_15, _hasPropertySets_16, _representationMaps_17, _tag_18, _elementType_19, PredefinedType);
    }
    /// <summary>
    /// Full equality: GlobalId and OwnerHistory must match, then the rest is left to SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item != null) {
        var o = item as IfcEvaporatorType;
        if (o != null ) {
          if (GlobalId == o.GlobalId) {
            if (OwnerHistory == o.OwnerHistory) {
              return SameContent( o );
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Compares the hashed fields in the same order as ComputeContentHash. HasPropertySets uses the
    /// ExpressSet comparison, which matches the AddExpressSet call in the hash; RepresentationMaps
    /// uses plain ContentEquals.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item != null) {
        var o = item as IfcEvaporatorType;
        if (o != null ) {
          if (Name == o.Name) {
            if (Description == o.Description) {
              if (ApplicableOccurrence == o.ApplicableOccurrence) {
                if (HasPropertySets.ContentEqualsExpressSet( o.HasPropertySets )) {
                  if (RepresentationMaps.ContentEquals( o.RepresentationMaps )) {
                    if (Tag == o.Tag) {
                      if (ElementType == o.ElementType) {
                        if (PredefinedType == o.PredefinedType) {
                          return true;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Covers exactly the fields checked by SameContent, so objects with equal content get equal
    /// hashes, and the hash can screen candidates before a full comparison.
    /// </summary>
    private static uint ComputeContentHash(Entry< IfcId > name_3 , Entry< IfcId > description_4 , Entry< IfcId > applicableOccurrence_5 , Entry< ReadOnlyCollection< IfcId > > hasPropertySets_6 , Entry< ReadOnlyCollection< IfcId > > representationMaps_7 , Entry< IfcId > tag_8 , Entry< IfcId > elementType_9 , Entry< IfcEvaporatorTypeEnum > predefinedType_10 )
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
      ImportExtensions.Add(crc, representationMaps_7);
      ImportIO.Add(crc, tag_8);
      ImportIO.Add(crc, elementType_9);
      // Adds the entry's Data state first, so a Null entry and a set value cannot hash alike. Only
      // when Data is Value is a second byte added: a Null entry contributes one byte, a set one
      // two.
      crc.Add((byte)(predefinedType_10.Data));
      if (predefinedType_10.Data == DataEntry.Value) {
        crc.Add((byte)(predefinedType_10.Value)); }
      return crc.Inverse;
    }
    /// <summary>
    /// This record attaches to no other record as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Like ComputeContentHash, but each reference is hashed through the database contents it
    /// points to rather than by raw id. This lets equal structures in different databases, with
    /// different ids, hash the same.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn ) {
      var crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ElementType, addOns);
      crc.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value) {
        crc.Add((byte)(PredefinedType.Value)); }
      // A null addOns dictionary, or no entry for this IfcId, both give null, so the final set
      // hash is still added in either case.
      var addOnDeps = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnDeps, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks the same fields in the same order as DeepHash, returning on the first difference.
    /// References are resolved in each object's own database. PredefinedType is compared by value.
    /// Last come the add-on lists of both sides, looked up by each side's own IfcId.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      var other = item as IfcEvaporatorType;
      if (other == null) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns)) return false;
      if (PredefinedType != other.PredefinedType) return false;
      var addOnDeps = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
      var otherAddOnDeps = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOnList) ? otherAddOnList : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnDeps, thisAddOns, other.Database, otherAddOnDeps, itemAddOns, true);
    }
  }
} // Ifc4x3Add2
