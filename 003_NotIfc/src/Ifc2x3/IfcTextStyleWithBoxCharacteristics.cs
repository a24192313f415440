/*
 * Models a text style entity with four numeric box measurements held as Entry<double> and one
 * reference, CharacterSpacing, held as Entry<IfcId>. It can be parsed from a STEP record, obtained
 * through deduplicating Spawn, or copied into another database. A CRC32 content hash over all five
 * entries is fixed at construction. The numbers are stored, hashed and compared by value directly.
 * Only CharacterSpacing takes part in reference listing, id remapping and deep comparison across
 * databases.
 */
namespace NotIfc.Ifc2x3
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public sealed class IfcTextStyleWithBoxCharacteristics : IfcBase, IIfcTextStyleSelect
	{
		public readonly Entry<double> BoxHeight;
		public readonly Entry<double> BoxWidth;
		public readonly Entry<double> BoxSlantAngle;
		public readonly Entry<double> BoxRotateAngle;
		public readonly Entry<IfcId> CharacterSpacing;

		public override IfcClassId ClassId() { return IfcClassId.IfcTextStyleWithBoxCharacteristics; }

		/// <summary>
		/// The public constructor hashes the five entries and calls AddToDatabase once the fields
		/// are set.
		/// </summary>
		public IfcTextStyleWithBoxCharacteristics(IfcDatabase database, IfcId id,
			Entry<double> boxHeight_1,
			Entry<double> boxWidth_2,
			Entry<double> boxSlantAngle_3,
			Entry<double> boxRotateAngle_4,
			Entry<IfcId> characterSpacing_5)
			: this(database, id,
			boxHeight_1: boxHeight_1,
			boxWidth_2: boxWidth_2,
			boxSlantAngle_3: boxSlantAngle_3,
			boxRotateAngle_4: boxRotateAngle_4,
			characterSpacing_5: characterSpacing_5,
			contentHash: ComputeContentHash(
			boxHeight_1: boxHeight_1,
			boxWidth_2: boxWidth_2,
			boxSlantAngle_3: boxSlantAngle_3,
			boxRotateAngle_4: boxRotateAngle_4,
			characterSpacing_5: characterSpacing_5))
		{ AddToDatabase(); }

		/// <summary>
		/// The private constructor skips AddToDatabase. Spawn uses it for the probe with no
		/// database and for the object it registers itself.
		/// </summary>
		private IfcTextStyleWithBoxCharacteristics(IfcDatabase database, IfcId id,
			Entry<double> boxHeight_1,
			Entry<double> boxWidth_2,
			Entry<double> boxSlantAngle_3,
			Entry<double> boxRotateAngle_4,
			Entry<IfcId> characterSpacing_5,
			uint contentHash
		) : base(database, id, contentHash)
		{
			BoxHeight = boxHeight_1;
			BoxWidth = boxWidth_2;
			BoxSlantAngle = boxSlantAngle_3;
			BoxRotateAngle = boxRotateAngle_4;
			CharacterSpacing = characterSpacing_5;
		}

		public static IfcTextStyleWithBoxCharacteristics Spawn(IfcDatabase db,
			Entry<double> boxHeight_1,
			Entry<double> boxWidth_2,
			Entry<double> boxSlantAngle_3,
			Entry<double> boxRotateAngle_4,
			Entry<IfcId> characterSpacing_5)
		{
			// The hash is computed once and shared by the probe and the new object.
			var contentHash = ComputeContentHash(
			boxHeight_1: boxHeight_1,
			boxWidth_2: boxWidth_2,
			boxSlantAngle_3: boxSlantAngle_3,
			boxRotateAngle_4: boxRotateAngle_4,
			characterSpacing_5: characterSpacing_5);
			var existing = db.ExistingIfcId(new IfcTextStyleWithBoxCharacteristics(null, IfcId.Null,
			boxHeight_1: boxHeight_1,
			boxWidth_2: boxWidth_2,
			boxSlantAngle_3: boxSlantAngle_3,
			boxRotateAngle_4: boxRotateAngle_4,
			characterSpacing_5: characterSpacing_5, contentHash: contentHash));
			// Among existing matches the lowest id is returned, so ids 30 and 18 give 18.
			// Otherwise the new object takes the current maximum id plus one.
			if (existing != null) return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcTextStyleWithBoxCharacteristics;
			var r = new IfcTextStyleWithBoxCharacteristics(db, new IfcId(db.MaxIfcId() + 1),
			boxHeight_1: boxHeight_1,
			boxWidth_2: boxWidth_2,
			boxSlantAngle_3: boxSlantAngle_3,
			boxRotateAngle_4: boxRotateAngle_4,
			characterSpacing_5: characterSpacing_5, contentHash: contentHash);
			r.AddToDatabase();
			return r;
		}

		/// <summary>
		/// Reads five positional attributes, with absent positions read as "$". The first four go
		/// through TryFromIfcString into doubles, and CharacterSpacing goes through
		/// TrySelectFromIfcString with the database. Each failure logs an error, clears valid and
		/// falls back to a null entry, but the object is still constructed, which calls
		/// AddToDatabase, and returned.
		/// </summary>
		public static (bool, IfcBase) TryTextStyleWithBoxCharacteristicsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
		{
			bool valid = true;
			string raw;
			raw = 0 < data.Count ? data[0] : "$";
			if (!raw.TryFromIfcString(out Entry<double> boxHeight_1))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleWithBoxCharacteristics {id.ToIfcString()} : Cannot parse Entry<double> from {raw}");
				// The failed number is stored with DataEntry.Null, so anything testing Data sees
				// no value, whatever the 0.0 in Value.
				boxHeight_1 = new Entry<double>(DataEntry.Null, 0.0);
			}
			raw = 1 < data.Count ? data[1] : "$";
			if (!raw.TryFromIfcString(out Entry<double> boxWidth_2))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleWithBoxCharacteristics {id.ToIfcString()} : Cannot parse Entry<double> from {raw}");
				boxWidth_2 = new Entry<double>(DataEntry.Null, 0.0);
			}
			raw = 2 < data.Count ? data[2] : "$";
			if (!raw.TryFromIfcString(out Entry<double> boxSlantAngle_3))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleWithBoxCharacteristics {id.ToIfcString()} : Cannot parse Entry<double> from {raw}");
				boxSlantAngle_3 = new Entry<double>(DataEntry.Null, 0.0);
			}
			raw = 3 < data.Count ? data[3] : "$";
			if (!raw.TryFromIfcString(out Entry<double> boxRotateAngle_4))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleWithBoxCharacteristics {id.ToIfcString()} : Cannot parse Entry<double> from {raw}");
				boxRotateAngle_4 = new Entry<double>(DataEntry.Null, 0.0);
			}
			raw = 4 < data.Count ? data[4] : "$";
			if (!raw.TrySelectFromIfcString(database, out Entry<IfcId> characterSpacing_5))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleWithBoxCharacteristics {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {raw}");
				characterSpacing_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (valid, new IfcTextStyleWithBoxCharacteristics(database, id,
			boxHeight_1: boxHeight_1,
			boxWidth_2: boxWidth_2,
			boxSlantAngle_3: boxSlantAngle_3,
			boxRotateAngle_4: boxRotateAngle_4,
			characterSpacing_5: characterSpacing_5));
		}

		public override string ToString()
		{
			// Numbers are written with their own ToIfcString, and only CharacterSpacing needs the
			// database, through SelectToIfcString.
			return $"{IfcId.ToIfcString()}= IFCTEXTSTYLEWITHBOXCHARACTERISTICS({BoxHeight.ToIfcString()},{BoxWidth.ToIfcString()},{BoxSlantAngle.ToIfcString()},{BoxRotateAngle.ToIfcString()},{CharacterSpacing.SelectToIfcString(Database)});";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// CharacterSpacing is the only attribute that can reference another entity, so at most
			// one id is yielded, and none when it is null.
			if (CharacterSpacing.Data == DataEntry.Value) { var v = CharacterSpacing.Value; if (!v.IsNull) yield return CharacterSpacing.Value; }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The four numbers are copied unchanged. Only the copy's own id and CharacterSpacing
			// are remapped through map before the public constructor builds the copy in other.
			var id = this.IfcId.IfcIdCopy(map);
			var characterSpacing_5 = CharacterSpacing.IfcIdCopy(map);
			new IfcTextStyleWithBoxCharacteristics(other, id, BoxHeight, BoxWidth, BoxSlantAngle, BoxRotateAngle, characterSpacing_5);
		}

		public override bool SameData(IIfcBase item) { return SameContent(item); }
		/// <summary>
		/// All five entries must match with ==, and the ids of the two objects are ignored.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcTextStyleWithBoxCharacteristics t && BoxHeight == t.BoxHeight && BoxWidth == t.BoxWidth && BoxSlantAngle == t.BoxSlantAngle && BoxRotateAngle == t.BoxRotateAngle && CharacterSpacing == t.CharacterSpacing) return true;
			return false;
		}

		private static uint ComputeContentHash(
			Entry<double> boxHeight_1,
			Entry<double> boxWidth_2,
			Entry<double> boxSlantAngle_3,
			Entry<double> boxRotateAngle_4,
			Entry<IfcId> characterSpacing_5)
		{
			// The entries are hashed in attribute order, and the public constructor and Spawn
			// share this method.
			var hash = new Obtevia.Crc32();
			hash.Add(boxHeight_1);
			hash.Add(boxWidth_2);
			hash.Add(boxSlantAngle_3);
			hash.Add(boxRotateAngle_4);
			hash.Add(characterSpacing_5);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Obtevia.Crc32();
			// The numbers are hashed by value, and the reference is hashed through AddDeepHash.
			// The add-on set for this id is folded in last.
			h.Add(this.BoxHeight);
			h.Add(this.BoxWidth);
			h.Add(this.BoxSlantAngle);
			h.Add(this.BoxRotateAngle);
			h.AddDeepHash(Database, this.CharacterSpacing, addOns);
			var called = addOns != null && addOns.TryGetValue(this.IfcId, out var a) ? a : null;
			h.Add(Database.DeepHashExpressSet(called, addOns, true));
			return h.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcTextStyleWithBoxCharacteristics t)) return false;

			// Numeric entries are compared directly with != rather than through the database, and
			// the first difference ends the check.
			if (this.BoxHeight != t.BoxHeight) return false;
			if (this.BoxWidth != t.BoxWidth) return false;
			if (this.BoxSlantAngle != t.BoxSlantAngle) return false;
			if (this.BoxRotateAngle != t.BoxRotateAngle) return false;
			if (!Database.DeepEquals(this.CharacterSpacing, thisAddOns, t.Database, t.CharacterSpacing, itemAddOns)) return false;
			// Each side's add-on list comes from its own map under its own id, and either may be
			// null.
			var called1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var a1) ? a1 : null;
			var called2 = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var a2) ? a2 : null;
			return Database.DeepEqualsExpressSet(called1, thisAddOns, t.Database, called2, itemAddOns, true);
		}
	}
}
