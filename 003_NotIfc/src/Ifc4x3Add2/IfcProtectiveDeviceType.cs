/*
 * Represents one protective-device type record held in an IfcDatabase, covering creation, parsing
 * from a list of field strings, writing back to a single text line, copying into another database,
 * and comparison. Both public creation paths, Spawn and the parse method, end in the public
 * constructor. That constructor computes a CRC-based content hash from every field except GlobalId
 * and OwnerHistory, then registers the object with AddToDatabase. Equality comes in three
 * strengths: SameContent ignores the identity fields, SameData adds GlobalId and OwnerHistory, and
 * DeepEquals with DeepHash follow references through the database together with add-on lists keyed
 * by IfcId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcProtectiveDeviceType : IfcFlowControllerType
    {
        /// <summary>
        /// Stored as an Entry so it can carry a Data state besides a value; hashing reads Data
        /// first and uses Value only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcProtectiveDeviceTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcProtectiveDeviceType; }
        /// <summary>
        /// Computes the content hash from the parameters before the object exists, passes it to the
        /// private constructor, and only then registers the object; only the parameters after
        /// ownerHistory_2 feed the hash, so GlobalId and OwnerHistory never affect it.
        /// </summary>
        public IfcProtectiveDeviceType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) )
        {
            // Runs after the private constructor has assigned PredefinedType, so the database
            // receives a fully initialised object; every construction through this overload
            // inserts into database.
            AddToDatabase();
        }

        /// <summary>
        /// Builds the object without registering it; the hash arrives precomputed and goes to the
        /// base constructor along with the inherited fields.
        /// </summary>
        private IfcProtectiveDeviceType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10, uint contentHash )
            :base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new record with the next free id: for a database whose MaxIfcId is 41, the new
        /// object gets id 42.
        /// </summary>
        public static IfcProtectiveDeviceType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10)
        {
            // A guid already mapped to an id aborts creation with an exception instead of
            // producing a second object for the same guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue == true) throw new Exception("IfcProtectiveDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            
            return new IfcProtectiveDeviceType ( db, new IfcId ( db.MaxIfcId () + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Parses fields by position, from OwnerHistory at index 1 to PredefinedType at index 9;
        /// data[0] is not read because the guid arrives already decoded as globalId_1. A field that
        /// fails to parse is reported through Messages, replaced by a Null entry and clears
        /// correct, but the object is still built and registered, so callers must check the first
        /// tuple item.
        /// </summary>
        public static (bool, IfcBase) TryProtectiveDeviceTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var correct = true;
            string s;
            
            // A list shorter than needed is padded with "$": with data.Count of 5, the fields at
            // indexes 5 to 9 are parsed from "$" instead of indexing past the end.
            s = ( 1 < data.Count ? data[1] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> ownerHistory_2 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 2 < data.Count ? data[2] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> name_3 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 3 < data.Count ? data[3] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> description_4 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 4 < data.Count ? data[4] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> applicableOccurrence_5 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 5 < data.Count ? data[5] : "$" );
            // Collection fields fall back to the shared empty id collection, not a Null id, when
            // parsing fails.
            if ( s.TryFromIfcString( out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            
            s = ( 6 < data.Count ? data[6] : "$" );
            if ( s.TryFromIfcString( out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            
            s = ( 7 < data.Count ? data[7] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> tag_8 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 8 < data.Count ? data[8] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> elementType_9 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 9 < data.Count ? data[9] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcProtectiveDeviceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProtectiveDeviceTypeEnum> from " + s); predefinedType_10 = new Entry<IfcProtectiveDeviceTypeEnum>( DataEntry.Null, IfcProtectiveDeviceTypeEnum.NULL); }
            
            // The public constructor is used here, so even a partly failed parse adds the object
            // to database.
            return (correct, new IfcProtectiveDeviceType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the id and class keyword, then GlobalId, then positions 1 through 9 in the order
        /// the parser reads them; a change to either order must be mirrored in the other.
        /// </summary>
        public override string ToString() { return IfcId.ToIfcString() + "= IFCPROTECTIVEDEVICETYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + ApplicableOccurrence.SelectToIfcString( Database ) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString( Database ) + "," + ElementType.SelectToIfcString( Database ) + "," + PredefinedType.ToIfcString() + ");"; }

        /// <summary>
        /// PredefinedType is an enumeration and holds no id, so the inherited reference list is
        /// complete for this type.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each id-bearing field is translated through map into the id space of other, while
        /// GlobalId and PredefinedType pass through unchanged. The new object joins other because
        /// the public constructor calls AddToDatabase.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = IfcId.IfcIdCopy( map);
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy( map );
            var nameCopy = Name.IfcIdCopy( map );
            var descriptionCopy = Description.IfcIdCopy( map );
            var applicableOccurrenceCopy = ApplicableOccurrence.IfcIdCopy( map );
            var hasPropertySetsCopy = HasPropertySets.IfcIdCopy( map );
            var representationMapsCopy = RepresentationMaps.IfcIdCopy( map );
            var tagCopy = Tag.IfcIdCopy( map );
            var elementTypeCopy = ElementType.IfcIdCopy( map );
            var copied = new IfcProtectiveDeviceType ( other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType);
        }

        /// <summary>
        /// Strictest local comparison: the identity fields GlobalId and OwnerHistory must match
        /// before SameContent checks the remaining fields.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if ( item == null ) return false;
            if ( !( item is IfcProtectiveDeviceType x )) return false;
            if ( ! ( GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory ) ) return false;
            return SameContent ( x );
        }
        
        /// <summary>
        /// Compares exactly the fields that ComputeContentHash covers. HasPropertySets uses the set
        /// comparison and RepresentationMaps uses ContentEquals, mirroring the hash's use of
        /// AddExpressSet and Add; keep the two methods in step when fields change.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if( !( item is IfcProtectiveDeviceType x )) return false;
            if ( Name != x.Name ) return false;
            if ( Description != x.Description ) return false;
            if ( ApplicableOccurrence != x.ApplicableOccurrence ) return false;
            if ( HasPropertySets.ContentEqualsExpressSet ( x.HasPropertySets ) == false ) return false;
            if ( RepresentationMaps.ContentEquals ( x.RepresentationMaps ) == false ) return false;
            if ( Tag != x.Tag ) return false;
            if ( ElementType != x.ElementType ) return false;
            if ( PredefinedType != x.PredefinedType ) return false;
            return true;           
        }

        /// <summary>
        /// Feeds the fields into a Crc32 in a fixed order and returns its Inverse. The enum is
        /// hashed as its Data tag byte, followed by the value byte only when Data is
        /// DataEntry.Value, so a Null entry adds one byte and a set entry adds two.
        /// </summary>
        private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_10)
        {
            var sig = new Crc32();
            sig.Add( name_3);
            sig.Add( description_4);
            sig.Add( applicableOccurrence_5);
            sig.AddExpressSet( hasPropertySets_6);
            sig.Add( representationMaps_7);
            sig.Add( tag_8);
            sig.Add( elementType_9);
            sig.Add( (byte) predefinedType_10.Data);
            if ( predefinedType_10.Data == DataEntry.Value ) sig.Add( (byte) predefinedType_10.Value );
            return sig.Inverse;
        }
        
        /// <summary>
        /// Returns no ids, so this type does not attach itself as an add-on to any other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each reference is hashed through Database, so the result
        /// depends on the referenced objects rather than on their ids. The add-on list registered
        /// under this object's IfcId is folded in last; when addOns is null or has no entry for it,
        /// null is passed instead.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var sig = new Crc32();
            sig.AddDeepHash( Database, Name, addOns);
            sig.AddDeepHash( Database, Description, addOns);
            sig.AddDeepHash( Database, ApplicableOccurrence, addOns);
            sig.AddDeepHashExpressSet( Database, HasPropertySets, addOns);
            sig.AddDeepHash( Database, RepresentationMaps, addOns);
            sig.AddDeepHash( Database, Tag, addOns);
            sig.AddDeepHash( Database, ElementType, addOns);
            sig.Add( (byte) PredefinedType.Data);
            if ( PredefinedType.Data == DataEntry.Value) sig.Add( (byte) PredefinedType.Value );

            var addOnList = addOns != null && addOns.TryGetValue( IfcId, out List<IfcId> list) ? list : null;
            sig.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnList, addOns, true ));
            return sig.Inverse;
        }

        /// <summary>
        /// Walks the same fields in the same order as DeepHash, resolving each side's references in
        /// its own database, so records in two different databases can compare equal. Add-on lists
        /// are looked up by each object's own IfcId in its own dictionary, since ids are remapped
        /// when records are copied between databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if ( item == null ) return false;
            if ( !( item is IfcProtectiveDeviceType x )) return false;
            
            if ( ! Database.DeepEquals( Name, thisAddOns, x.Database, x.Name, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( Description, thisAddOns, x.Database, x.Description, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns) ) return false;
            if ( ! Database.DeepEqualsExpressSet( HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( Tag, thisAddOns, x.Database, x.Tag, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns) ) return false;
            // PredefinedType holds no reference, so plain inequality is enough here.
            if ( PredefinedType != x.PredefinedType ) return false;
            
            var addOnsThis = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out List<IfcId> listThis) ? listThis : null;
            var addOnsItem = itemAddOns != null && itemAddOns.TryGetValue( x.IfcId, out List<IfcId> listItem) ? listItem : null;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, addOnsThis, thisAddOns, x.Database, addOnsItem, itemAddOns, true );
        }
    }
}
