/*
 * Represents one electric distribution board occurrence in an IfcDatabase and handles parsing from
 * attribute strings, serializing, copying between databases, and shallow, content and deep
 * comparison with matching hashes. Construction is split in two: a public constructor that hashes
 * and registers, and a private one that stores PredefinedType after the base has received the
 * hash. Every attribute except PredefinedType is a single id, so there are no collection fields
 * and no set-style comparisons of attributes here.
 */
namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElectricDistributionBoard : IfcFlowController
	{
		/// <summary>
		/// The only attribute declared here: an enum entry that carries no references.
		/// </summary>
		public readonly Entry<NotIfc.Ifc4x3Add2.IfcElectricDistributionBoardTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcElectricDistributionBoard;

		/// <summary>
		/// Public constructor, used by Spawn, parsing and copying. It computes the hash over Name
		/// through PredefinedType before the base runs, and calls AddToDatabase once the field is
		/// stored.
		/// </summary>
		public IfcElectricDistributionBoard(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcElectricDistributionBoardTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Receives the precomputed hash, which leaves out GlobalId and OwnerHistory. Two boards
		/// that differ only in those two fields therefore share a content hash.
		/// </summary>
		private IfcElectricDistributionBoard(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcElectricDistributionBoardTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws if db already knows the GUID. Otherwise the new board takes id MaxIfcId() + 1;
		/// for example, 100 when the highest id is 99.
		/// </summary>
		public static NotIfc.Ifc4x3Add2.IfcElectricDistributionBoard Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcElectricDistributionBoardTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcElectricDistributionBoard.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcElectricDistributionBoard(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Reads data[1] through data[8] as OwnerHistory, Name, Description, ObjectType,
		/// ObjectPlacement, Representation, Tag and PredefinedType; the GUID is passed in
		/// separately. A short list is padded with "$" for each missing slot, so a record with only
		/// five strings reads the last four attributes from that marker instead of indexing past
		/// the end. Each failed parse logs an error naming the entity and id, stores a Null entry
		/// and sets ok to false. The board is still built and registered.
		/// </summary>
		public static (bool ok, IfcBase e) TryElectricDistributionBoardFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool ok = true;
			var item1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(item1, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricDistributionBoard)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item1}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(item2, out Entry<IfcId> name_3)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricDistributionBoard)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item2}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(item3, out Entry<IfcId> description_4)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricDistributionBoard)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item3}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(item4, out Entry<IfcId> objectType_5)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricDistributionBoard)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item4}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(item5, out Entry<IfcId> objectPlacement_6)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricDistributionBoard)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item5}");
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(item6, out Entry<IfcId> representation_7)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricDistributionBoard)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item6}");
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(item7, out Entry<IfcId> tag_8)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricDistributionBoard)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item7}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(item8, out Entry<NotIfc.Ifc4x3Add2.IfcElectricDistributionBoardTypeEnum> predefinedType_9)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricDistributionBoard)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcElectricDistributionBoardTypeEnum> from {item8}");
				predefinedType_9 = new Entry<IfcElectricDistributionBoardTypeEnum>(DataEntry.Null, IfcElectricDistributionBoardTypeEnum.NULL);
			}
			return (ok, new IfcElectricDistributionBoard(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Uses the same attribute order as parsing. ObjectPlacement and Representation are written
		/// with ToIfcString, while Name, Description, ObjectType and Tag use the Select variant.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= " + "IFCELECTRICDISTRIBUTIONBOARD(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";

		/// <summary>
		/// PredefinedType adds no references, so the base list is returned unchanged.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Translates this board's id and its seven id-valued attributes through map and constructs
		/// the copy in other, which registers it there. GlobalId and PredefinedType are carried
		/// over unmapped.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
            var mapped_ifcId = this.IfcId.IfcIdCopy(map);
            var mapped_OwnerHistory_0 = OwnerHistory.IfcIdCopy(map);
            var mapped_Name_1 = Name.IfcIdCopy(map);
            var mapped_Description_2 = Description.IfcIdCopy(map);
            var mapped_ObjectType_3 = ObjectType.IfcIdCopy(map);
            var mapped_ObjectPlacement_4 = ObjectPlacement.IfcIdCopy(map);
            var mapped_Representation_5 = Representation.IfcIdCopy(map);
            var mapped_Tag_6 = Tag.IfcIdCopy(map);
            new NotIfc.Ifc4x3Add2.IfcElectricDistributionBoard(other, mapped_ifcId, GlobalId, mapped_OwnerHistory_0, mapped_Name_1, mapped_Description_2, mapped_ObjectType_3, mapped_ObjectPlacement_4, mapped_Representation_5, mapped_Tag_6, this.PredefinedType);
        }
		/// <summary>
		/// Checks the identity fields first, then delegates to SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) return false;
			var exp = item as NotIfc.Ifc4x3Add2.IfcElectricDistributionBoard;
			if (exp is null) return false;
			if (this.GlobalId != exp.GlobalId) return false;
			if (this.OwnerHistory != exp.OwnerHistory) return false;
			return this.SameContent(item);
		}
		/// <summary>
		/// Shallow check: ObjectPlacement and Representation count as equal only when they hold the
		/// same id, even if two different ids point to identical data. DeepEquals is the comparison
		/// that follows the references.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			var exp = item as NotIfc.Ifc4x3Add2.IfcElectricDistributionBoard;
			if (exp is null) return false;
			if (this.Name != exp.Name) return false;
			if (this.Description != exp.Description) return false;
			if (this.ObjectType != exp.ObjectType) return false;
			if (this.ObjectPlacement != exp.ObjectPlacement) return false;
			if (this.Representation != exp.Representation) return false;
			if (this.Tag != exp.Tag) return false;
			if (this.PredefinedType != exp.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// The order of these calls fixes the hash value. The enum adds its DataEntry byte, plus a
		/// value byte only for Value entries.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcElectricDistributionBoardTypeEnum> predefinedType_9)
		{
            var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			crc.Add((byte)predefinedType_9.Data);			if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Empty, so this board is never attached as an add-on to another entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes what each reference resolves to in this Database, then the set of add-ons
		/// recorded under this IfcId. A null addOns dictionary or a missing key passes null for
		/// that list.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
            var crc = new Obtevia.Crc32();
			crc.AddDeepHash(this.Database, this.Name, addOns);
			crc.AddDeepHash(this.Database, this.Description, addOns);
			crc.AddDeepHash(this.Database, this.ObjectType, addOns);
			crc.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
			crc.AddDeepHash(this.Database, this.Representation, addOns);
			crc.AddDeepHash(this.Database, this.Tag, addOns);
			crc.Add((byte)this.PredefinedType.Data);			if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte)this.PredefinedType.Value);
			var addOnList = (addOns is not null && addOns.TryGetValue(IfcId, out var val)) ? val : null;
			crc.Add(NotIfc.SharedDeepComparison.DeepHashExpressSet(this.Database, addOnList, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Field-by-field counterpart of DeepHash across this item's and the other item's
		/// databases. A null item, an item of another class or any mismatch gives false, and both
		/// add-on lists must match as sets for the result to be true.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			var exp = item as NotIfc.Ifc4x3Add2.IfcElectricDistributionBoard;
			if (exp is null) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, exp.Database, exp.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, exp.Database, exp.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, exp.Database, exp.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, exp.Database, exp.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, exp.Database, exp.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, exp.Database, exp.Tag, itemAddOns)) return false;
			if (this.PredefinedType != exp.PredefinedType) return false;
			var thisAddOnList = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var thisVal)) ? thisVal : null;
			var itemAddOnList = (itemAddOns is not null && itemAddOns.TryGetValue(exp.IfcId, out var itemVal)) ? itemVal : null;
			if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnList, thisAddOns, exp.Database, itemAddOnList, itemAddOns, true)) return false;
			return true;
		}
	}
}
