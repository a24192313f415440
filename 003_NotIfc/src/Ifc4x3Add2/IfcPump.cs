/*
 * Represents one pump occurrence record in an IfcDatabase. A pump can be spawned with a fresh id,
 * parsed from positional field strings, written as one text line, copied into another database
 * with remapped ids, and compared or hashed at three depths. Spawn and the parse method both end
 * in the public constructor, which hashes all fields except GlobalId and OwnerHistory before
 * registering the object through AddToDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcPump : IfcFlowMovingDevice
    {
        /// <summary>
        /// Kept as an Entry so an absent value can be told apart from a set one; ComputeContentHash
        /// and DeepHash add its value byte only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcPumpTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcPump; }
        /// <summary>
        /// The content hash is computed from name_3 through predefinedType_9 before delegation, and
        /// AddToDatabase follows once PredefinedType is assigned, so every object made through this
        /// overload ends up in database.
        /// </summary>
        public IfcPump( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPumpTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 ) )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does no registration of its own; only the public constructor adds the object to the
        /// database.
        /// </summary>
        private IfcPump( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPumpTypeEnum> predefinedType_9, uint contentHash )
            :base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Assigns MaxIfcId() + 1 as the id, for example 100 when the largest id is 99, after
        /// rejecting a guid the database already knows.
        /// </summary>
        public static IfcPump Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPumpTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue == true) throw new Exception("IfcPump.Spawn : database already contains guid " + globalId_1.IfcGuid);
            
            return new IfcPump ( db, new IfcId ( db.MaxIfcId () + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads positions 1 to 8 of data, OwnerHistory first and PredefinedType last; position 0
        /// is not read because the guid is passed in as globalId_1. Missing positions parse as "$".
        /// An unparsable field logs an error, becomes a Null entry and sets correct to false, and
        /// parsing continues with the next field.
        /// </summary>
        public static (bool, IfcBase) TryPumpFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var correct = true;
            string s;
            
            s = ( 1 < data.Count ? data[1] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> ownerHistory_2 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 2 < data.Count ? data[2] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> name_3 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 3 < data.Count ? data[3] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> description_4 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 4 < data.Count ? data[4] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> objectType_5 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 5 < data.Count ? data[5] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> objectPlacement_6 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 6 < data.Count ? data[6] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> representation_7 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 7 < data.Count ? data[7] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcId> tag_8 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null); }
            
            s = ( 8 < data.Count ? data[8] : "$" );
            if ( s.TryFromIfcString( out Entry<IfcPumpTypeEnum> predefinedType_9 ) == false) { correct = false; Messages.Handle( Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcPumpTypeEnum> from " + s); predefinedType_9 = new Entry<IfcPumpTypeEnum>( DataEntry.Null, IfcPumpTypeEnum.NULL); }
            
            // Construction happens regardless of correct, so the pump is registered in database
            // even when some fields were replaced.
            return (correct, new IfcPump( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Field order must match TryPumpFromIfcString: GlobalId and OwnerHistory, then Name
        /// through Tag, then PredefinedType, so that output positions and parser positions line up.
        /// </summary>
        public override string ToString() { return IfcId.ToIfcString() + "= IFCPUMP(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + ObjectType.SelectToIfcString( Database ) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString( Database ) + "," + PredefinedType.ToIfcString() + ");"; }

        /// <summary>
        /// None of the fields added by this type hold ids, so the base list is returned as is.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// ObjectPlacement, Representation and the other reference fields are rewritten through
        /// map, while GlobalId and PredefinedType are copied as they are. Registration in other
        /// happens inside the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = IfcId.IfcIdCopy( map);
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy( map );
            var nameCopy = Name.IfcIdCopy( map );
            var descriptionCopy = Description.IfcIdCopy( map );
            var objectTypeCopy = ObjectType.IfcIdCopy( map );
            var objectPlacementCopy = ObjectPlacement.IfcIdCopy( map );
            var representationCopy = Representation.IfcIdCopy( map );
            var tagCopy = Tag.IfcIdCopy( map );
            var copied = new IfcPump ( other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy, PredefinedType);
        }

        /// <summary>
        /// Matches only when GlobalId and OwnerHistory are equal as well as everything SameContent
        /// checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if ( item == null ) return false;
            if ( !( item is IfcPump x )) return false;
            if ( ! ( GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory ) ) return false;
            return SameContent ( x );
        }
        
        /// <summary>
        /// Covers the same seven fields, in the same order, as ComputeContentHash. GlobalId and
        /// OwnerHistory are left out, so two pumps with different identities can still count as
        /// equal content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if( !( item is IfcPump x )) return false;
            if ( Name != x.Name ) return false;
            if ( Description != x.Description ) return false;
            if ( ObjectType != x.ObjectType ) return false;
            if ( ObjectPlacement != x.ObjectPlacement ) return false;
            if ( Representation != x.Representation ) return false;
            if ( Tag != x.Tag ) return false;
            if ( PredefinedType != x.PredefinedType ) return false;
            return true;           
        }

        /// <summary>
        /// Adds each entry to a Crc32 and returns the Inverse. For PredefinedType, a Null entry
        /// contributes only its tag byte, while a set one contributes the tag byte plus the value
        /// byte.
        /// </summary>
        private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPumpTypeEnum> predefinedType_9)
        {
            var sig = new Crc32();
            sig.Add( name_3);
            sig.Add( description_4);
            sig.Add( objectType_5);
            sig.Add( objectPlacement_6);
            sig.Add( representation_7);
            sig.Add( tag_8);
            sig.Add( (byte) predefinedType_9.Data);
            if ( predefinedType_9.Data == DataEntry.Value ) sig.Add( (byte) predefinedType_9.Value );
            return sig.Inverse;
        }
        
        /// <summary>
        /// A pump is never an add-on of another object, so the list is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows every reference field through Database, then mixes in the deep hash of this
        /// pump's own add-on list, found under its IfcId. With no addOns dictionary or no entry for
        /// this id, a null list is hashed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var sig = new Crc32();
            sig.AddDeepHash( Database, Name, addOns);
            sig.AddDeepHash( Database, Description, addOns);
            sig.AddDeepHash( Database, ObjectType, addOns);
            sig.AddDeepHash( Database, ObjectPlacement, addOns);
            sig.AddDeepHash( Database, Representation, addOns);
            sig.AddDeepHash( Database, Tag, addOns);
            sig.Add( (byte) PredefinedType.Data);
            if ( PredefinedType.Data == DataEntry.Value) sig.Add( (byte) PredefinedType.Value );

            var addOnList = addOns != null && addOns.TryGetValue( IfcId, out List<IfcId> list) ? list : null;
            sig.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnList, addOns, true ));
            return sig.Inverse;
        }

        /// <summary>
        /// Resolves this object's references in Database and the other's in x.Database, so pumps in
        /// different databases compare by what they point to. The first mismatch returns false
        /// before the add-on lists are compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if ( item == null ) return false;
            if ( !( item is IfcPump x )) return false;
            
            if ( ! Database.DeepEquals( Name, thisAddOns, x.Database, x.Name, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( Description, thisAddOns, x.Database, x.Description, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( Representation, thisAddOns, x.Database, x.Representation, itemAddOns) ) return false;
            if ( ! Database.DeepEquals( Tag, thisAddOns, x.Database, x.Tag, itemAddOns) ) return false;
            if ( PredefinedType != x.PredefinedType ) return false;
            
            // Each side's add-on list is taken from its own dictionary under its own IfcId.
            var addOnsThis = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out List<IfcId> listThis) ? listThis : null;
            var addOnsItem = itemAddOns != null && itemAddOns.TryGetValue( x.IfcId, out List<IfcId> listItem) ? listItem : null;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, addOnsThis, thisAddOns, x.Database, addOnsItem, itemAddOns, true );
        }
    }
}
