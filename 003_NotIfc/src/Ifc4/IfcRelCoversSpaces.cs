/*
 * Models a relationship that ties one space to a set of covering objects inside an in-memory IFC
 * database, and handles parsing, writing, copying and pruning it. The public constructor computes
 * a CRC-32 content hash over the attributes other than the GUID and owner history, then registers
 * the instance through AddToDatabase. The private constructor only stores fields, so a caller can
 * build an unregistered probe or register later. Deep copying into another database goes through a
 * shared id map, and reuses a deep-equal object already in the target when one is found.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcRelCoversSpaces : IfcRelConnects
  {
    /// <summary>
    /// Id of the space side of the relationship; ReferencedIfcIds and RespawnRelationship only
    /// count it as a reference when Data is Value and the id is not null.
    /// </summary>
    public readonly Entry<IfcId> RelatingSpace;
    /// <summary>
    /// Covering ids; equality and hashing go through the ExpressSet helpers rather than plain entry
    /// comparison.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RelatedCoverings;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRelCoversSpaces;
    }
    /// <summary>
    /// The chained constructor sets every field before AddToDatabase runs. The hash covers name,
    /// description, relating space and coverings, but not globalId_1 or ownerHistory_2.
    /// </summary>
    public IfcRelCoversSpaces
    (
      IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6
    )
    : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6, ComputeContentHash( name_3, description_4, relatingSpace_5, relatedCoverings_6 ) )
    { AddToDatabase(); }
    /// <summary>
    /// Does not register the object. SpawnDeepCopyTo uses it for a probe with a null database, and
    /// for a copy it registers afterwards.
    /// </summary>
    IfcRelCoversSpaces
    (
      IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6, uint contentHash
    )
    : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash )
    { RelatingSpace = relatingSpace_5;RelatedCoverings = relatedCoverings_6; }
    /// <summary>
    /// Throws if the GUID is already in db. The new id is one past the current maximum, so a
    /// database whose maximum id is 41 gives the new object 42.
    /// </summary>
    public static IfcRelCoversSpaces Spawn
    (
      IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6
    )
    {
      if (db.GetIfcIdForGuid( globalId_1 ).HasValue == true)
        throw new Exception( "IfcRelCoversSpaces.Spawn : database already contains guid " + globalId_1.IfcGuid );
      return new IfcRelCoversSpaces( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6 );
    }
    /// <summary>
    /// data holds the attributes by position, with index 0 being the GUID, which arrives already
    /// parsed as globalId_1. Each field that fails to parse logs a warning, gets a null entry and
    /// clears the validity flag. The object is still built and registered, and the flag is returned
    /// with it.
    /// </summary>
    static public ( bool, IfcBase ) TryRelCoversSpacesFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
    {
      var valid_1_78 = true;
      // Missing trailing attributes default to "$". With data.Count of 3, for example,
      // description, relating space and coverings all read "$".
      var ownerHistory_2 = 1 < data.Count ? data[1] : "$";
      if ( ImportIO.TryFromIfcString( ownerHistory_2, out Entry<IfcId> ownerHistory_2_76 ) == false ) { valid_1_78 = false; Obtevia.Messages.Handle( Messages.Type.WARNING, "IfcRelCoversSpaces " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + ownerHistory_2 );ownerHistory_2_76 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
      var name_3 = 2 < data.Count ? data[2] : "$";
      if ( ImportIO.TryFromIfcString( name_3, out Entry<IfcId> name_3_77 ) == false ) { valid_1_78 = false; Obtevia.Messages.Handle( Messages.Type.WARNING, "IfcRelCoversSpaces " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + name_3 );name_3_77 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
      var description_4 = 3 < data.Count ? data[3] : "$";
      if ( ImportIO.TryFromIfcString( description_4, out Entry<IfcId> description_4_78 ) == false ) { valid_1_78 = false; Obtevia.Messages.Handle( Messages.Type.WARNING, "IfcRelCoversSpaces " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + description_4 );description_4_78 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
      var relatingSpace_5 = 4 < data.Count ? data[4] : "$";
      if ( ImportIO.TryFromIfcString( relatingSpace_5, out Entry<IfcId> relatingSpace_5_79 ) == false ) { valid_1_78 = false; Obtevia.Messages.Handle( Messages.Type.WARNING, "IfcRelCoversSpaces " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + relatingSpace_5 );relatingSpace_5_79 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null ); }
      var relatedCoverings_6 = 5 < data.Count ? data[5] : "$";
      // A failed collection parse falls back to an empty collection rather than a null one.
      if ( ImportIO.TryFromIfcString( relatedCoverings_6, out Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6_80 ) == false ) { valid_1_78 = false; Obtevia.Messages.Handle( Messages.Type.WARNING, "IfcRelCoversSpaces " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + relatedCoverings_6 );relatedCoverings_6_80 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection ); }
      return ( valid_1_78, new IfcRelCoversSpaces( database, id, globalId_1, ownerHistory_2_76, name_3_77, description_4_78, relatingSpace_5_79, relatedCoverings_6_80 ) );
    }
    /// <summary>
    /// Attribute order matches the indices read in TryRelCoversSpacesFromIfcString. Name and
    /// Description go through the database-aware select writer.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString( IfcId ) + "= IFCRELCOVERSSPACES(" + global::ImportIO.ToIfcString( GlobalId ) + "," + ImportIO.ToIfcString( OwnerHistory ) + "," + ImportIO.SelectToIfcString( Name, Database ) + "," + ImportIO.SelectToIfcString( Description, Database ) + "," + ImportIO.ToIfcString( RelatingSpace ) + "," + ImportIO.ToIfcString( RelatedCoverings ) + ");";
    }
    public override IfcId GetRelatingObjectId()
    {
      return RelatingSpace.Value;
    }
    /// <summary>
    /// Yields nothing unless the entry holds a value; null ids inside the collection are skipped.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if ( RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null )
        foreach ( var i in RelatedCoverings.Value.Where( id => !id.IsNull ) )
          yield return i;
    }
    /// <summary>
    /// Yields the base class ids first, then the relating space, then the coverings, skipping null
    /// ids. Duplicates are not removed.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach ( var id in base.ReferencedIfcIds() ) yield return id;
      if ( RelatingSpace.Data == DataEntry.Value && RelatingSpace.Value.IsNull == false ) yield return RelatingSpace.Value;
      if ( RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null )
        foreach ( var i in RelatedCoverings.Value.Where( id => !id.IsNull ) )
          yield return i;
    }
    /// <summary>
    /// Remaps its own id and every reference through map and keeps the same GlobalId. The public
    /// constructor recomputes the hash from the remapped ids and registers the copy in other.
    /// </summary>
    public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
    {
      var idNew = SharedExtensions.IfcIdCopy( IfcId, map );
      var ownerHistory_2 = ImportExtensions.IfcIdCopy( OwnerHistory, map );
      var name_3 = ImportExtensions.IfcIdCopy( Name, map );
      var description_4 = ImportExtensions.IfcIdCopy( Description, map );
      var relatingSpace_5 = ImportExtensions.IfcIdCopy( RelatingSpace, map );
      var relatedCoverings_6 = ImportExtensions.IfcIdCopy( RelatedCoverings, map );
      new IfcRelCoversSpaces( other, idNew, GlobalId, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6 );
    }
    /// <summary>
    /// Does nothing if this object is already mapped. Otherwise each reference is spawned first, so
    /// its target id is in map before the hash and the comparison use it.
    /// </summary>
    public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
    {
      if ( map.ContainsKey( IfcId ) == false )
      {
        var ownerHistory_2 = ImportExtensions.IfcIdSpawn( OwnerHistory, Database, thisAddOns, target, targetAddOns, map );
        var name_3 = ImportExtensions.IfcIdSpawn( Name, Database, thisAddOns, target, targetAddOns, map );
        var description_4 = ImportExtensions.IfcIdSpawn( Description, Database, thisAddOns, target, targetAddOns, map );
        var relatingSpace_5 = ImportExtensions.IfcIdSpawn( RelatingSpace, Database, thisAddOns, target, targetAddOns, map );
        var relatedCoverings_6 = ImportExtensions.IfcIdSpawn( RelatedCoverings, Database, thisAddOns, target, targetAddOns, map );
        // Takes a fresh GUID when the target already uses this one.
        var globalId_1 = target.GetIfcIdForGuid( GlobalId ) != null ? target.SpawnGuid() : GlobalId;
        var contentHash = ComputeContentHash( name_3, description_4, relatingSpace_5, relatedCoverings_6 );
        // Unregistered probe with no database and a null id, used only to ask the target for
        // candidate existing objects.
        var cmp = new IfcRelCoversSpaces( null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6, contentHash );
        var existing = target.ExistingIfcId( cmp );
        if ( existing != null )
          foreach ( var ie in existing.OrderBy( x => x.Id ) )
          {
            var eo = (IfcRelCoversSpaces)target.GetObject( ie );
            if ( DeepEquals( thisAddOns, eo, targetAddOns, false ) == true )
            {
              map.Add( IfcId, eo.IfcId );
              return; // exit early, an exact deep copy is already in target
            }
          }
        // Takes the id one past the target's maximum and registers explicitly. It is mapped before
        // add-ons are spawned, so they can hook onto copy.IfcId.
        var copy = new IfcRelCoversSpaces( target, new IfcId( target.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6, contentHash );
        copy.AddToDatabase();
        map.Add( IfcId, copy.IfcId );
        // Add-ons attached to this object in the source are spawned onto the copy; ids that
        // resolve to no object are skipped.
        if ( thisAddOns.TryGetValue( IfcId, out List<IfcId> srcAddOns ) == true && srcAddOns != null )
          foreach ( var va in srcAddOns.Select( id => Database.GetObject( id ) ).Where( x => x != null ) )
            va.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, copy.IfcId );
      }
    }
    /// <summary>
    /// Intentionally empty: this relationship is never an add-on to anything, as AddOnTo returns no
    /// hooks.
    /// </summary>
    public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
    {
    }
    /// <summary>
    /// Returns IfcId.Null when the object is removed with no replacement, null when nothing
    /// changed, and the new id when it is rebuilt. With coverings {#5,#6,#7} and deprecations {#6},
    /// a replacement holding {#5,#7} is created. With all three deprecated, the object is only
    /// removed.
    /// </summary>
    public override IfcId? RespawnRelationship( HashSet<IfcId> deprecations )
    {
      var respawn = false;
      // Without a usable relating space the relationship has no anchor, so it is deleted.
      if ( RelatingSpace.Data != DataEntry.Value || RelatingSpace.Value.IsNull == true || deprecations.Contains( RelatingSpace.Value ) )
      {
        Database.RemoveObject( IfcId );
        return IfcId.Null;
      }
      if ( RelatedCoverings.Data != DataEntry.Value || RelatedCoverings.Value == null || RelatedCoverings.Value.Count == 0 || RelatedCoverings.Value.All( id => deprecations.Contains( id ) ) )
      {
        Database.RemoveObject( IfcId );
        return IfcId.Null;
      }
      var RelatedCoveringsCopy = RelatedCoverings;
      if ( RelatedCoverings.Value.Any( id => deprecations.Contains( id ) ) )
      {
        RelatedCoveringsCopy = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Value, new ReadOnlyCollection<IfcId>( RelatedCoverings.Value.Where( id => deprecations.Contains( id ) == false ).ToArray() ) );
        respawn = true; // decrease the references to RelatedCoverings
      }
      if ( respawn == false ) return null;
      Database.RemoveObject( IfcId );
      // The old object is removed before the replacement is built; the replacement keeps GlobalId,
      // OwnerHistory, Name, Description and RelatingSpace.
      return new IfcRelCoversSpaces( Database, new IfcId( Database.MaxIfcId() + 1 ), GlobalId, OwnerHistory, Name, Description, RelatingSpace, RelatedCoveringsCopy ).IfcId;
    }
    /// <summary>
    /// Extends SameContent with GlobalId and OwnerHistory.
    /// </summary>
    public override bool SameData( IIfcBase item )
    {
      return item is IfcRelCoversSpaces cmp && GlobalId == cmp.GlobalId && OwnerHistory == cmp.OwnerHistory && SameContent( cmp );
    }
    /// <summary>
    /// Checks the same attributes that ComputeContentHash covers, so it compares by content
    /// regardless of identity.
    /// </summary>
    public override bool SameContent( IIfcBase item )
    {
      return item is IfcRelCoversSpaces cmp && Name == cmp.Name && Description == cmp.Description && RelatingSpace == cmp.RelatingSpace && RelatedCoverings.ContentEqualsExpressSet( cmp.RelatedCoverings );
    }
    /// <summary>
    /// Shares its attribute set with SameContent; the coverings are fed through AddExpressSet.
    /// </summary>
    static private uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6 )
    {
      var crc32 = new Obtevia.Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(relatingSpace_5);
      crc32.AddExpressSet(relatedCoverings_6);
      return crc32.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Follows each reference into Database, then folds in the hash of the add-ons attached to this
    /// object, evaluated as add-ons.
    /// </summary>
    public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
      var crc32 = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash( crc32, Database, Name, addOns );
      ImportDeepComparison.AddDeepHash( crc32, Database, Description, addOns );
      ImportDeepComparison.AddDeepHash( crc32, Database, RelatingSpace, addOns );
      ImportDeepComparison.AddDeepHashExpressSet( crc32, Database, RelatedCoverings, addOns );
      var refs1 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao1) ? ao1 : null;
      crc32.Add( SharedDeepComparison.DeepHashExpressSet( Database, refs1, addOns, true ) ); // call as AddOn
      return crc32.Inverse;
    }
    /// <summary>
    /// Compares across two databases, resolving references in each, and stops at the first
    /// differing attribute. It then compares the add-on lists of both objects as add-ons.
    /// </summary>
    public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
    {
      if ( item is IfcRelCoversSpaces cmp == false ) return false;
      if ( ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, cmp.Database, cmp.Name, itemAddOns ) == false ) return false;
      if ( ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, cmp.Database, cmp.Description, itemAddOns ) == false ) return false;
      if ( ImportDeepComparison.DeepEquals( Database, RelatingSpace, thisAddOns, cmp.Database, cmp.RelatingSpace, itemAddOns ) == false ) return false;
      if ( ImportDeepComparison.DeepEqualsExpressSet( Database, RelatedCoverings, thisAddOns, cmp.Database, cmp.RelatedCoverings, itemAddOns ) == false ) return false;
      var refs1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ao1) ? ao1 : null;
      var refs2 = itemAddOns != null && itemAddOns.TryGetValue(cmp.IfcId, out List<IfcId> ao2) ? ao2: null;
      return SharedDeepComparison.DeepEqualsExpressSet( Database, refs1, thisAddOns, cmp.Database, refs2, itemAddOns, true ); // call as AddOn
    }
  }
}
