/*
 * Represents one lamp-type record of the Ifc2x3 model as an immutable object that enters an
 * IfcDatabase through its public constructor. Spawn, TryLampTypeFromIfcString and AddCopyTo all
 * create records through that constructor, which hashes the content attributes and then registers
 * the record. Besides single id references, the record holds two id collections, HasPropertySets
 * and RepresentationMaps. Each collection goes through a distinct comparison and hash variant:
 * ExpressSet for HasPropertySets and the plain one for RepresentationMaps. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all keep that same split, so each comparison stays
 * in step with its hash.
 */
using Obtevia;
using System.Linq;
using System.Collections.Generic;

using DLong = System.Int64;
using SType = System.String;

namespace NotIfc.Ifc2x3
{	public sealed class IfcLampType : IfcFlowTerminalType
	{
		/// <summary>
		/// The one attribute this class adds: an enum entry, not an id, so it is copied, compared
		/// and hashed by value and never followed through the database.
		/// </summary>
		public readonly Entry<IfcLampTypeEnum> PredefinedType;
		public override IfcClassId ClassId() {  return IfcClassId.IfcLampType;  }

		/// <summary>
		/// Hashes the eight content attributes, leaving out GlobalId and OwnerHistory, then passes
		/// everything to the private constructor through this(...) before registration.
		/// </summary>
		public IfcLampType(IfcDatabase database, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> applicableOccurrence_5
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> elementType_9
			, Entry<IfcLampTypeEnum> predefinedType_10) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
				 , ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) )
		{
			// Registration comes after PredefinedType is stored, so the database receives a
			// complete record; copies and records from failed parses are registered too.
			this.AddToDatabase();
		}

		/// <summary>
		/// Receives the precomputed hash so the base constructor can store it with the inherited
		/// attributes.
		/// </summary>
		private IfcLampType
			( IfcDatabase database, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> applicableOccurrence_5
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> elementType_9
			, Entry<IfcLampTypeEnum> predefinedType_10
			, uint contentHash ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <param name="db">Database in which to spawn this IfcLampType</param>
		public static IfcLampType Spawn(IfcDatabase db
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> applicableOccurrence_5
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> elementType_9
			, Entry<IfcLampTypeEnum> predefinedType_10)
		{
			// If a record with this GUID already exists in db, Spawn throws instead of creating a
			// duplicate.
			if( db.GetIfcIdForGuid(globalId_1).HasValue ) throw new System.Exception("IfcLampType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			// The id is one past the current maximum: with MaxIfcId() at 100, the new record gets
			// 101.
			return new IfcLampType(db, new IfcId( db.MaxIfcId() + 1 ) , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads attribute #n from data[n-1], starting with OwnerHistory in data[1]; data[0] is
		/// skipped because the GUID arrives already parsed. Indexes past the end of the list read
		/// as "$", the unset marker of the text format. Failed attributes are reported through
		/// Messages and replaced with Null entries, and the returned flag records whether any
		/// attribute failed.
		/// </summary>
		public static (bool, IfcBase) TryLampTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			SType s;
			bool ok = true;
			// --- OwnerHistory ---
			s = ( 1 < data.Count ) ? data[1] : "$"; // do not recall why some attributes are "$" instead of "".
			// Each failure sets ok to false but does not stop parsing, so every bad attribute
			// produces its own message.
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- Name ---
			s = ( 2 < data.Count ) ? data[2] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- Description ---
			s = ( 3 < data.Count ) ? data[3] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- ApplicableOccurrence ---
			s = ( 4 < data.Count ) ? data[4] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- HasPropertySets ---
			s = ( 5 < data.Count ) ? data[5] : "$"; // do not recall why some attributes are "$" instead of "".
			// For a collection attribute the fallback is a Null entry holding
			// ImportIO.EmptyIfcIdCollection, so the value is an empty collection instead of null.
			if( !ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection ); }
			// --- RepresentationMaps ---
			s = ( 6 < data.Count ) ? data[6] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection ); }
			// --- Tag ---
			s = ( 7 < data.Count ) ? data[7] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- ElementType ---
			s = ( 8 < data.Count ) ? data[8] : "$"; // do not recall why some attributes are "$" instead of "".
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+s); elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null ); }
			// --- PredefinedType ---
			s = ( 9 < data.Count ) ? data[9] : "$"; // do not recall why some attributes are "$" instead of "".
			// The enum fallback is IfcLampTypeEnum.NULL, and the message names the enum type.
			if( !ImportIO.TryFromIfcString(s, out Entry<IfcLampTypeEnum> predefinedType_10) ) { ok=false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcLampType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.{nameof(IfcLampTypeEnum)}> from "+s); predefinedType_10 = new Entry<IfcLampTypeEnum>( DataEntry.Null, IfcLampTypeEnum.NULL ); }
			// The record is constructed, and so registered in database, even when ok is false.
			return (ok, new IfcLampType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) );
		}

		/// <summary>
		/// Writes "&lt;id&gt;= IFCLAMPTYPE(" followed by the ten attributes, comma-separated in the
		/// order the parser reads them, then ");". Select-capable attributes go through
		/// SelectToIfcString with the database, while OwnerHistory, both collections and
		/// PredefinedType use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
				return $"{ImportIO.ToIfcString(IfcId)}= " + "IFCLAMPTYPE(" 	// FlowTerminalType
						+ global::ImportIO.ToIfcString(GlobalId)+"," // #1
						+ ImportIO.ToIfcString(this.OwnerHistory)+"," // #2
						+ ImportIO.SelectToIfcString(this.Name, Database)+"," // #3
						+ ImportIO.SelectToIfcString(this.Description, Database)+"," // #4
						+ ImportIO.SelectToIfcString(this.ApplicableOccurrence, Database)+"," // #5
						+ ImportIO.ToIfcString(this.HasPropertySets)+"," // #6
						+ ImportIO.ToIfcString(this.RepresentationMaps)+"," // #7
						+ ImportIO.SelectToIfcString(this.Tag, Database)+"," // #8
						+ ImportIO.SelectToIfcString(this.ElementType, Database)+"," // #9
						+ ImportIO.ToIfcString(this.PredefinedType)+"" // #10
					 + ");";
		}

		// referenced ids first, then item copy
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only the inherited references are listed, since PredefinedType holds no id.
			foreach(IfcId toRet in base.ReferencedIfcIds()) yield return toRet;
		}

		/// <summary>
		/// Rebuilds the record in other, translating its own id, OwnerHistory, every id reference
		/// and both id collections through map; GlobalId and PredefinedType are passed unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId thisId_0;
			thisId_0 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2;
			ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3;
			name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4;
			description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5;
			applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
			hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
			representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8;
			tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9;
			elementType_9 = ElementType.IfcIdCopy(map);
			// The result is discarded, because the public constructor has already registered it in
			// other.
			new IfcLampType(other, thisId_0,
				GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// GlobalId and OwnerHistory are checked here; the remaining attributes are checked by
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if( item == null ) return false;
			if( !(item is IfcLampType other) ) return false;
			if( this.GlobalId != other.GlobalId ) return false;
			if( this.OwnerHistory != other.OwnerHistory ) return false;
			return SameContent(other);
		}

		public override bool SameContent(IIfcBase item)
		{
			if( item == null ) return false;
			if( !(item is IfcLampType other) ) return false;
			if( this.Name != other.Name ) return false;
			if( this.Description != other.Description ) return false;
			if( this.ApplicableOccurrence != other.ApplicableOccurrence ) return false;
			// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses
			// ContentEquals; ComputeContentHash uses the matching AddExpressSet and Add calls.
			if( !this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) ) return false;
			if( !this.RepresentationMaps.ContentEquals(other.RepresentationMaps) ) return false;
			if( this.Tag != other.Tag ) return false;
			if( this.ElementType != other.ElementType ) return false;
			if( this.PredefinedType != other.PredefinedType ) return false;
			return true;
		}

		/// <summary>
		/// CRC-32 over the eight content attributes, in the same order and with the same collection
		/// variants as SameContent; any change here must also be made there.
		/// </summary>
		private static uint ComputeContentHash
			( Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> applicableOccurrence_5
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> elementType_9
			, Entry<IfcLampTypeEnum> predefinedType_10)
		{
			Crc32 crc_0 = new Crc32();
			// attributes :
			crc_0.Add(name_3);
			crc_0.Add(description_4);
			crc_0.Add(applicableOccurrence_5);
			crc_0.AddExpressSet(hasPropertySets_6);
			crc_0.Add(representationMaps_7);
			crc_0.Add(tag_8);
			crc_0.Add(elementType_9);
			// The state byte is hashed first and the enum value only in the Value state, so a Null
			// entry adds one byte and a valued one adds two.
			crc_0.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data==DataEntry.Value) crc_0.Add((byte)predefinedType_10.Value);
			return crc_0.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this record is attached as an add-on to no other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Hashes what references point to instead of the raw ids, resolving them in Database with
		/// addOns, and keeps the set variant for HasPropertySets; PredefinedType is hashed
		/// directly, and the add-ons registered under this record's id are hashed last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc_0 = new Crc32();
			// attributes :
			crc_0.AddDeepHash(this.Database, this.Name, addOns);
			crc_0.AddDeepHash(this.Database, this.Description, addOns);
			crc_0.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
			crc_0.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
			crc_0.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
			crc_0.AddDeepHash(this.Database, this.Tag, addOns);
			crc_0.AddDeepHash(this.Database, this.ElementType, addOns);
			crc_0.Add((byte)this.PredefinedType.Data);
			if(this.PredefinedType.Data==DataEntry.Value) crc_0.Add((byte)this.PredefinedType.Value);
			// add ons :
			List<IfcId> _lAddOns_0 = (addOns!=null && addOns.TryGetValue(this.IfcId, out List<IfcId> _ad_0)) ? _ad_0 : null;
			crc_0.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, _lAddOns_0, addOns, true));
			return crc_0.Inverse;
		}

		/// <summary>
		/// Compares attribute by attribute in DeepHash's order, resolving each side's references in
		/// its own database with its own add-on map; the first difference returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// base check :
			if( item == null ) return false;
			if( !(item is IfcLampType other) ) return false;
			// attributes :
			if( !ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEqualsExpressSet(Database, this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns) ) return false;
			if( !ImportDeepComparison.DeepEquals(Database, this.ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns) ) return false;
			// PredefinedType is compared as a value, with no database lookup.
			if( this.PredefinedType != other.PredefinedType ) return false;
			// add ons :
			List<IfcId> _lAddOns_0 = (thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> _this_0)) ? _this_0 : null;
			List<IfcId> _rAddOns_0 = (itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> _item_0)) ? _item_0 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, _lAddOns_0, thisAddOns, other.Database, _rAddOns_0, itemAddOns, true);
		}
	}
}
