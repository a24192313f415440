/*
 * Holds one pipe-segment occurrence of an IFC database: it is parsed from a STEP record, created
 * with Spawn, written back as an IFCPIPESEGMENT line, copied across databases, and compared either
 * shallowly or deeply. The public constructor hashes the seven content fields (everything except
 * GlobalId and OwnerHistory) with CRC-32 and then adds the object to its database, and both Spawn
 * and the parser go through it. Apart from GlobalId and PredefinedType, every attribute is a
 * single Entry<IfcId>, so shallow comparisons use plain equality and deep checks resolve each
 * reference in turn.
 */
namespace NotIfc.Ifc4x3Add2
{
    #region Header
    #endregion
    using System;
	using System.Collections.Generic;
	using System.Linq;
	using static global::ImportIO;
	using Obtevia;

	public sealed class IfcPipeSegment 
		: IfcFlowSegment
	{
		/// <summary>
		/// Optional enum; equality and hashing look at both its presence tag and its value.
		/// </summary>
		public readonly Entry<IfcPipeSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPipeSegment;
		}

		/// <summary>
		/// Computes the content hash ahead of base construction, then registers the object in
		/// database under the given id.
		/// </summary>
		public IfcPipeSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeSegmentTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			this.AddToDatabase();
		}
		
		/// <summary>
		/// Sets the fields only; being private, it is reached solely from the public constructor,
		/// which does the registration.
		/// </summary>
		private IfcPipeSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeSegmentTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}

		public static IfcPipeSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeSegmentTypeEnum> predefinedType_9)
		{
			// Throws on a GUID that db already knows, before anything is created or added.
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
			{
                throw new Exception("IfcPipeSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// Takes the next id after the highest one in use: 7 when MaxIfcId returns 6.
			var id = new IfcId(db.MaxIfcId() + 1);
			return new IfcPipeSegment(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Reads data[1] to data[8] into the eight attributes that follow GlobalId, which the
		/// caller has already parsed.
		/// </summary>
		public static (bool, IfcBase) TryPipeSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			// Missing trailing fields read as "$": a list of 7 strings leaves tag and
			// predefinedType (indices 7 and 8) to be parsed from "$".
			var string_3 = 1 < data.Count ? data[1] : "$";
			// On a parse failure the error is reported through Messages, success turns false, and
			// a Null entry takes the field's place so the remaining fields are still read.
			if (!string_3.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_3); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_4 = 2 < data.Count ? data[2] : "$";
			if (!string_4.TryFromIfcString(out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_4); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_5 = 3 < data.Count ? data[3] : "$";
			if (!string_5.TryFromIfcString(out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_5); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_6 = 4 < data.Count ? data[4] : "$";
			if (!string_6.TryFromIfcString(out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_6); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_7 = 5 < data.Count ? data[5] : "$";
			if (!string_7.TryFromIfcString(out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_7); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_8 = 6 < data.Count ? data[6] : "$";
			if (!string_8.TryFromIfcString(out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_8); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_9 = 7 < data.Count ? data[7] : "$";
			if (!string_9.TryFromIfcString(out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + string_9); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var string_10 = 8 < data.Count ? data[8] : "$";
			if (!string_10.TryFromIfcString(out Entry<IfcPipeSegmentTypeEnum> predefinedType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcPipeSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcPipeSegmentTypeEnum> from " + string_10); predefinedType_9 = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Null, IfcPipeSegmentTypeEnum.NULL); }
			// The entity is created and registered whatever success holds; the flag only tells the
			// caller that some fields were replaced.
			return (success, new IfcPipeSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Attribute order here must match the order the parser reads them. ObjectPlacement and
			// Representation use plain ToIfcString, while Name, Description, ObjectType and Tag
			// need the database for SelectToIfcString.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCPIPESEGMENT(" + this.GlobalId.ToIfcString() + "," + this.OwnerHistory.ToIfcString() + "," + this.Name.SelectToIfcString( Database) + "," + this.Description.SelectToIfcString( Database) + "," + this.ObjectType.SelectToIfcString( Database) + "," + this.ObjectPlacement.ToIfcString() + "," + this.Representation.ToIfcString() + "," + this.Tag.SelectToIfcString( Database) + "," + this.PredefinedType.ToIfcString() + ");";
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		{
			// No references beyond the base's, because PredefinedType is not an id.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Builds the copy in other with each id field passed through map; the copy keeps this
		/// object's GlobalId and PredefinedType and is registered by the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyId = this.IfcId.IfcIdCopy(map);
			var ownerHistory = this.OwnerHistory.IfcIdCopy(map);
			var name = this.Name.IfcIdCopy(map);
			var description = this.Description.IfcIdCopy(map);
			var objectType = this.ObjectType.IfcIdCopy(map);
			var objectPlacement = this.ObjectPlacement.IfcIdCopy(map);
			var representation = this.Representation.IfcIdCopy(map);
			var tag = this.Tag.IfcIdCopy(map);
			var nc = new IfcPipeSegment(other, copyId, this.GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, this.PredefinedType);
		}
		
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcPipeSegment t)
			{
				// GlobalId and OwnerHistory are checked here because SameContent leaves them out.
				if (this.GlobalId == t.GlobalId && this.OwnerHistory == t.OwnerHistory)
				{
					return this.SameContent(t);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcPipeSegment t)
			{
				// All seven content fields are compared by value, the same set that
				// ComputeContentHash covers.
				if (this.Name == t.Name && this.Description == t.Description && this.ObjectType == t.ObjectType && this.ObjectPlacement == t.ObjectPlacement && this.Representation == t.Representation && this.Tag == t.Tag && this.PredefinedType == t.PredefinedType )
				{
					return true;
				}
			}
			return false;
		}


		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeSegmentTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			// The presence tag goes in first, then the enum value only when one is present.
			crc32.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) { crc32.Add((byte)predefinedType_9.Value); }
			return crc32.Inverse;
		}

		/// <summary>
		/// No add-on links come from this type.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return new IfcId[] {};
		}
		
		/// <summary>
		/// Hashes what each reference resolves to rather than the raw ids, then mixes in the hash
		/// of the add-ons listed for this id, or of none when addOns is null or has no entry for
		/// it.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(this.Database, this.Name, addOns); // Entry<IfcId>
			crc32.AddDeepHash(this.Database, this.Description, addOns); // Entry<IfcId>
			crc32.AddDeepHash(this.Database, this.ObjectType, addOns); // Entry<IfcId>
			crc32.AddDeepHash(this.Database, this.ObjectPlacement, addOns); // Entry<IfcId>
			crc32.AddDeepHash(this.Database, this.Representation, addOns); // Entry<IfcId>
			crc32.AddDeepHash(this.Database, this.Tag, addOns); // Entry<IfcId>
			crc32.Add((byte)this.PredefinedType.Data); if (this.PredefinedType.Data == DataEntry.Value) { crc32.Add((byte)this.PredefinedType.Value); }
			var addOnToThis = addOns is null ? null : addOns.TryGetValue(this.IfcId, out var localList) ? localList : null;
			crc32.Add(this.Database.DeepHashExpressSet(addOnToThis, addOns, true));
			return crc32.Inverse;
		}
		
		/// <summary>
		/// Returns false at the first field that differs, in the same field order as DeepHash; each
		/// side resolves its references in its own database with its own add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcPipeSegment t)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, t.Database, t.Name, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, t.Database, t.Description, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, t.Database, t.ObjectPlacement, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, t.Database, t.Representation, itemAddOns)) { return false; } // Entry<IfcId>
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, t.Database, t.Tag, itemAddOns)) { return false; } // Entry<IfcId>
			// A direct comparison suffices for the enum.
			if (this.PredefinedType != t.PredefinedType) return false;
			var addOnToThis = thisAddOns is null ? null : thisAddOns.TryGetValue(this.IfcId, out var localThisList) ? localThisList : null;
			var addOnToItem = itemAddOns is null ? null : itemAddOns.TryGetValue(t.IfcId, out var localItemList) ? localItemList : null;
			// Finally, the add-ons attached to each object must match deeply.
			if (!this.Database.DeepEqualsExpressSet(addOnToThis, thisAddOns, t.Database, addOnToItem, itemAddOns, true)) { return false; }
			return true;
		}
	}
	#region Footer
	#endregion
}
