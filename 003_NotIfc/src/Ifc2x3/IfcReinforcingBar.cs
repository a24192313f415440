// IfcReinforcingBar.cs
namespace NotIfc.Ifc2x3 // namespace
{
	using DatabaseType = IfcDatabase;
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using Obtevia;
	/// <summary>
	/// <para>
	/// Schema : Ifc2x3<br/>
	/// TopLevel : True<br/>
	/// Supertype : IfcReinforcingElement
	/// </para>
	/// 
	/// </summary>
	public sealed class IfcReinforcingBar : IfcReinforcingElement // class itself
    {
	/// <summary>
	/// <para>
	/// Explicit : False<br/>
	/// Type : Entry&lt;double&gt;
	/// </para>
	/// 
	/// </summary>
		public readonly Entry<double> NominalDiameter;

	/// <summary>
	/// <para>
	/// Explicit : False<br/>
	/// Type : Entry&lt;double&gt;<br/>
	/// Optional : True
	/// </para>
	/// 
	/// </summary>
		public readonly Entry<double> CrossSectionArea;

	/// <summary>
	/// <para>
	/// Explicit : False<br/>
	/// Type : Entry&lt;double&gt;
	/// </para>
	/// 
	/// </summary>
		public readonly Entry<double> BarLength;

	/// <summary>
	/// <para>
	/// Explicit : False<br/>
	/// Type : Entry&lt;IfcReinforcingBarRoleEnum&gt;
	/// </para>
	/// 
	/// </summary>
		public readonly Entry<IfcReinforcingBarRoleEnum> BarRole;

	/// <summary>
	/// <para>
	/// Explicit : False<br/>
	/// Type : Entry&lt;IfcReinforcingBarSurfaceEnum&gt;<br/>
	/// Optional : True
	/// </para>
	/// 
	/// </summary>
		public readonly Entry<IfcReinforcingBarSurfaceEnum> BarSurface;

		/// <summary>
		/// Returns the fixed class tag for this entity type; the value does not depend on any
		/// attribute.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcReinforcingBar;
		}

		/// <summary>
		/// Computes the content hash from the twelve attributes after OwnerHistory, so GlobalId and
		/// OwnerHistory do not affect it. Field assignment is left to the private constructor, and
		/// the object is then registered. Spawn, TryReinforcingBarFromIfcString and AddCopyTo all
		/// build through here, so every instance they create is added to the given database.
		/// </summary>
		public  IfcReinforcingBar(
			IfcDatabase database
			, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> objectPlacement_6
			, Entry<IfcId> representation_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> steelGrade_9
			, Entry<double> nominalDiameter_10
			, Entry<double> crossSectionArea_11
			, Entry<double> barLength_12
			, Entry<IfcReinforcingBarRoleEnum> barRole_13
			, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14
			)
		: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, nominalDiameter_10, crossSectionArea_11, barLength_12, barRole_13, barSurface_14, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, nominalDiameter_10, crossSectionArea_11, barLength_12, barRole_13, barSurface_14) )
		{
			// Runs only after the chained constructor has assigned all five bar-specific fields,
			// so registration sees a complete object.
			AddToDatabase();
		}

		/// <summary>
		/// Takes the precomputed hash and passes the nine inherited attributes to the base class;
		/// only the numeric and enum attributes of this type are stored here.
		/// </summary>
		private  IfcReinforcingBar(
			IfcDatabase database
			, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> objectPlacement_6
			, Entry<IfcId> representation_7
			, Entry<IfcId> tag_8
			, Entry<IfcId> steelGrade_9
			, Entry<double> nominalDiameter_10
			, Entry<double> crossSectionArea_11
			, Entry<double> barLength_12
			, Entry<IfcReinforcingBarRoleEnum> barRole_13
			, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14
			, uint contentHash
			) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash)
		{
			NominalDiameter = nominalDiameter_10;
			CrossSectionArea = crossSectionArea_11;
			BarLength = barLength_12;
			BarRole = barRole_13;
			BarSurface = barSurface_14;
		}

		/// <summary>
		/// Creates and registers a new bar under the next free id. It rejects a GlobalId that the
		/// database already maps to an id, so this path never adds a duplicate guid.
		/// </summary>
		public static IfcReinforcingBar Spawn(
			 IfcDatabase db
				, QGuid globalId_1
				, Entry<IfcId> ownerHistory_2
				, Entry<IfcId> name_3
				, Entry<IfcId> description_4
				, Entry<IfcId> objectType_5
				, Entry<IfcId> objectPlacement_6
				, Entry<IfcId> representation_7
				, Entry<IfcId> tag_8
				, Entry<IfcId> steelGrade_9
				, Entry<double> nominalDiameter_10
				, Entry<double> crossSectionArea_11
				, Entry<double> barLength_12
				, Entry<IfcReinforcingBarRoleEnum> barRole_13
				, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14
				)
		{
			// A non-null lookup means the guid is taken; the exception names the guid so the clash
			// can be traced.
			if(db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcReinforcingBar.Spawn : database already contains guid "+globalId_1.IfcGuid);
			}
			// The id is one above the database's current maximum; for example, a maximum of 100
			// gives the new bar id 101.
			return new IfcReinforcingBar(db
			, new IfcId(db.MaxIfcId() + 1)
			, globalId_1
			, ownerHistory_2
			, name_3
			, description_4
			, objectType_5
			, objectPlacement_6
			, representation_7
			, tag_8
			, steelGrade_9
			, nominalDiameter_10
			, crossSectionArea_11
			, barLength_12
			, barRole_13
			, barSurface_14
			);
		}

		/// <summary>
		/// Parses the thirteen attributes after the guid from data[1] through data[13]. data[0] is
		/// not read here because the guid arrives already parsed. A missing index reads as "$", so
		/// a list that stops early is not an index error. Each failure logs an error naming this
		/// entity's id, marks success false, substitutes a Null entry, and continues, so all bad
		/// attributes are reported together.
		/// </summary>
		public static (bool, IfcBase) TryReinforcingBarFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			bool success = true;
			string stringValue;
			// For example, with data.Count == 10, indices 1 to 9 come from data, while
			// NominalDiameter at index 9 is parsed and indices 10 to 13 all read "$".
			stringValue = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString( stringValue, out ownerHistory_2 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString( stringValue, out name_3 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString( stringValue, out description_4 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString( stringValue, out objectType_5 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString( stringValue, out objectPlacement_6 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				objectPlacement_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString( stringValue, out representation_7 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				representation_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString( stringValue, out tag_8 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> steelGrade_9;
			if (!ImportIO.TryFromIfcString( stringValue, out steelGrade_9 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				steelGrade_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 9 < data.Count ? data[9] : "$";
			Entry<double> nominalDiameter_10;
			if (!ImportIO.TryFromIfcString( stringValue, out nominalDiameter_10 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {stringValue}" );
				// Numeric fallbacks keep Data Null with a stored 0, so code that reads Value
				// without checking Data would see a zero diameter rather than an error.
				nominalDiameter_10 = new Entry<double>( DataEntry.Null, 0);
			}
			stringValue = 10 < data.Count ? data[10] : "$";
			Entry<double> crossSectionArea_11;
			if (!ImportIO.TryFromIfcString( stringValue, out crossSectionArea_11 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {stringValue}" );
				crossSectionArea_11 = new Entry<double>( DataEntry.Null, 0);
			}
			stringValue = 11 < data.Count ? data[11] : "$";
			Entry<double> barLength_12;
			if (!ImportIO.TryFromIfcString( stringValue, out barLength_12 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {stringValue}" );
				barLength_12 = new Entry<double>( DataEntry.Null, 0);
			}
			stringValue = 12 < data.Count ? data[12] : "$";
			Entry<IfcReinforcingBarRoleEnum> barRole_13;
			if (!ImportIO.TryFromIfcString( stringValue, out barRole_13 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcReinforcingBarRoleEnum> from {stringValue}" );
				// Enum fallbacks store the NULL member alongside Data Null, so the entry is unset
				// by both measures.
				barRole_13 = new Entry<IfcReinforcingBarRoleEnum>( DataEntry.Null, IfcReinforcingBarRoleEnum.NULL);
			}
			stringValue = 13 < data.Count ? data[13] : "$";
			Entry<IfcReinforcingBarSurfaceEnum> barSurface_14;
			if (!ImportIO.TryFromIfcString( stringValue, out barSurface_14 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcingBar {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcReinforcingBarSurfaceEnum> from {stringValue}" );
				barSurface_14 = new Entry<IfcReinforcingBarSurfaceEnum>( DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL);
			}
			// The bar is constructed and registered even when success is false; only the returned
			// flag records that some attributes fell back to Null.
			return (success, new IfcReinforcingBar( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, nominalDiameter_10, crossSectionArea_11, barLength_12, barRole_13, barSurface_14));
		}

		/// <summary>
		/// Emits one STEP data line with the attributes in parser order. Name, Description,
		/// ObjectType, Tag and SteelGrade go through SelectToIfcString with the database.
		/// ObjectPlacement, Representation, the three numbers and the two enums use ToIfcString
		/// directly.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCREINFORCINGBAR("
				+ global::ImportIO.ToIfcString( GlobalId) + ","
				+ ImportIO.ToIfcString( OwnerHistory) + ","
				+ ImportIO.SelectToIfcString( Name, Database) + ","
				+ ImportIO.SelectToIfcString( Description, Database) + ","
				+ ImportIO.SelectToIfcString( ObjectType, Database) + ","
				+ ImportIO.ToIfcString( ObjectPlacement) + ","
				+ ImportIO.ToIfcString( Representation) + ","
				+ ImportIO.SelectToIfcString( Tag, Database) + ","
				+ ImportIO.SelectToIfcString( SteelGrade, Database) + ","
				+ ImportIO.ToIfcString( NominalDiameter) + ","
				+ ImportIO.ToIfcString( CrossSectionArea) + ","
				+ ImportIO.ToIfcString( BarLength) + ","
				+ ImportIO.ToIfcString( BarRole) + ","
				+ ImportIO.ToIfcString( BarSurface) + ");";
		}

		/// <summary>
		/// The five attributes added by this type are numbers and enums and hold no ids, so the
		/// base list is complete as it stands.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies the bar into another database. The own id and the seven inherited references are
		/// remapped through map. The numeric and enum entries are passed unchanged because they
		/// contain no ids to translate. The GlobalId is kept, and the public constructor registers
		/// the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = this.IfcId.IfcIdCopy( map);
			Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy( map);
			Entry<IfcId> name_3 = this.Name.IfcIdCopy( map);
			Entry<IfcId> description_4 = this.Description.IfcIdCopy( map);
			Entry<IfcId> objectType_5 = this.ObjectType.IfcIdCopy( map);
			Entry<IfcId> objectPlacement_6 = this.ObjectPlacement.IfcIdCopy( map);
			Entry<IfcId> representation_7 = this.Representation.IfcIdCopy( map);
			Entry<IfcId> tag_8 = this.Tag.IfcIdCopy( map);
			Entry<IfcId> steelGrade_9 = this.SteelGrade.IfcIdCopy( map);
			new IfcReinforcingBar( other, id, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, this.NominalDiameter, this.CrossSectionArea, this.BarLength, this.BarRole, this.BarSurface);
		}

		/// <summary>
		/// Equal data needs the exact same type, the same GlobalId and OwnerHistory, and then equal
		/// content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item != null)
			{
				IfcReinforcingBar other = item as IfcReinforcingBar;
				if(other != null && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
				{
					return SameContent( other );
				}
			}
			return false;
		}

		/// <summary>
		/// Checks the attributes that ComputeContentHash covers, in the same order, and returns at
		/// the first difference. GlobalId and OwnerHistory are left to SameData. References are
		/// compared as raw ids, not by what they point to.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item != null)
			{
				IfcReinforcingBar other = item as IfcReinforcingBar;
				if(other != null)
				{
					if(Name != other.Name) { return false; }
					if(Description != other.Description) { return false; }
					if(ObjectType != other.ObjectType) { return false; }
					if(ObjectPlacement != other.ObjectPlacement) { return false; }
					if(Representation != other.Representation) { return false; }
					if(Tag != other.Tag) { return false; }
					if(SteelGrade != other.SteelGrade) { return false; }
					if(NominalDiameter != other.NominalDiameter) { return false; }
					if(CrossSectionArea != other.CrossSectionArea) { return false; }
					if(BarLength != other.BarLength) { return false; }
					if(BarRole != other.BarRole) { return false; }
					if(BarSurface != other.BarSurface) { return false; }
				}
				else { return false; }
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a CRC32 over the twelve content attributes in a fixed order. References and
		/// numbers are added as entries, and the two enums as bytes. The result is the hasher's
		/// Inverse value.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<double> nominalDiameter_10, Entry<double> crossSectionArea_11, Entry<double> barLength_12, Entry<IfcReinforcingBarRoleEnum> barRole_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14)
		{
			Crc32 hasher = new Crc32();
			hasher.Add( name_3);
			hasher.Add( description_4);
			hasher.Add( objectType_5);
			hasher.Add( objectPlacement_6);
			hasher.Add( representation_7);
			hasher.Add( tag_8);
			hasher.Add( steelGrade_9);
			hasher.Add( nominalDiameter_10);
			hasher.Add( crossSectionArea_11);
			hasher.Add( barLength_12);
			// The Data byte is added first, and the enum byte only when Data is Value. An unset
			// entry therefore hashes the same whatever enum member it happens to store, which
			// matches how the parser's NULL fallback is written.
			hasher.Add((byte) barRole_13.Data);
			if(barRole_13.Data == DataEntry.Value)
			{
				hasher.Add((byte) barRole_13.Value);
			}
			// The same two-step pattern as BarRole; the Data byte also separates an unset surface
			// from a set one.
			hasher.Add((byte) barSurface_14.Data);
			if(barSurface_14.Data == DataEntry.Value)
			{
				hasher.Add((byte) barSurface_14.Value);
			}
			return hasher.Inverse;
		}

		/// <summary>
		/// A bar is an add-on to no other entity, so no ids are returned.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Each of the seven reference attributes is passed to AddDeepHash together with the
		/// database and add-on map. The three numbers and two enums are added exactly as in
		/// ComputeContentHash because they reference nothing. Finally, the add-on set recorded
		/// under this IfcId is hashed and folded in.
		/// </summary>
		public override uint DeepHash( Dictionary< IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hasher = new Crc32();
			hasher.AddDeepHash( Database, Name, addOns);
			hasher.AddDeepHash( Database, Description, addOns);
			hasher.AddDeepHash( Database, ObjectType, addOns);
			hasher.AddDeepHash( Database, ObjectPlacement, addOns);
			hasher.AddDeepHash( Database, Representation, addOns);
			hasher.AddDeepHash( Database, Tag, addOns);
			hasher.AddDeepHash( Database, SteelGrade, addOns);
			hasher.Add( NominalDiameter);
			hasher.Add( CrossSectionArea);
			hasher.Add( BarLength);
			// Keeps the same byte encoding as ComputeContentHash, so the enums contribute
			// identically to both hashes.
			hasher.Add((byte) BarRole.Data);
			if(BarRole.Data == DataEntry.Value)
			{
				hasher.Add((byte) BarRole.Value);
			}
			hasher.Add((byte) BarSurface.Data);
			if(BarSurface.Data == DataEntry.Value)
			{
				hasher.Add((byte) BarSurface.Value);
			}
			// With a null dictionary or no entry for this id, localAddOns is null and the add-on
			// set hash is taken over that null list.
			List<IfcId> localAddOns;
			localAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> dependentIds) ? dependentIds : null;
			hasher.Add( SharedDeepComparison.DeepHashExpressSet( Database, localAddOns, addOns, true));
			return hasher.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash. The seven references are compared through ImportDeepComparison across
		/// the two databases, the value attributes are compared directly, and the add-on sets are
		/// compared last. Every step returns false at the first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary< IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary< IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) { return false; }
			IfcReinforcingBar other = item as IfcReinforcingBar;
			if(other == null) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, SteelGrade, thisAddOns, other.Database, other.SteelGrade, itemAddOns)) { return false; }
			// These five attributes hold no references, so they are compared with != without any
			// database lookup.
			if(NominalDiameter != other.NominalDiameter) { return false; }
			if(CrossSectionArea != other.CrossSectionArea) { return false; }
			if(BarLength != other.BarLength) { return false; }
			if(BarRole != other.BarRole) { return false; }
			if(BarSurface != other.BarSurface) { return false; }
			// Each side's add-ons are looked up under its own IfcId in its own dictionary, since
			// the two entities may carry different ids in different databases.
			List<IfcId> localAddOns;
			localAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> dependentIds) ? dependentIds : null;
			List<IfcId> otherLocalAddOns;
			otherLocalAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherDependentIds) ? otherDependentIds : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, localAddOns, thisAddOns, other.Database, otherLocalAddOns, itemAddOns, true);
		}
	}
}
