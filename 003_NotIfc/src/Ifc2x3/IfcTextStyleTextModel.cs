/*
 * Models a text style entity holding seven reference attributes, each an Entry that either carries
 * an IfcId or is null. Instances are made in three ways: parsing a STEP record with
 * TryTextStyleTextModelFromIfcString, deduplicating creation through Spawn, or copying into
 * another database with AddCopyTo. The public constructor calls AddToDatabase and the private one
 * does not. A CRC32 content hash over the seven entries is fixed at construction and handed to the
 * base with the id. SameContent, DeepHash and DeepEquals all compare objects by those same seven
 * entries.
 */
namespace NotIfc.Ifc2x3
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public sealed class IfcTextStyleTextModel : IfcBase, IIfcTextStyleSelect
	{
		public readonly Entry<IfcId> TextIndent;
		public readonly Entry<IfcId> TextAlign;
		public readonly Entry<IfcId> TextDecoration;
		public readonly Entry<IfcId> LetterSpacing;
		public readonly Entry<IfcId> WordSpacing;
		public readonly Entry<IfcId> TextTransform;
		public readonly Entry<IfcId> LineHeight;

		public override IfcClassId ClassId() { return IfcClassId.IfcTextStyleTextModel; }

		/// <summary>
		/// The public constructor derives the content hash from the same seven entries and calls
		/// AddToDatabase right after the fields are set, which the private constructor never does.
		/// </summary>
		public IfcTextStyleTextModel(IfcDatabase database, IfcId id,
			Entry<IfcId> textIndent_1,
			Entry<IfcId> textAlign_2,
			Entry<IfcId> textDecoration_3,
			Entry<IfcId> letterSpacing_4,
			Entry<IfcId> wordSpacing_5,
			Entry<IfcId> textTransform_6,
			Entry<IfcId> lineHeight_7)
			: this(database, id,
			textIndent_1: textIndent_1,
			textAlign_2: textAlign_2,
			textDecoration_3: textDecoration_3,
			letterSpacing_4: letterSpacing_4,
			wordSpacing_5: wordSpacing_5,
			textTransform_6: textTransform_6,
			lineHeight_7: lineHeight_7,
			contentHash: ComputeContentHash(
			textIndent_1: textIndent_1,
			textAlign_2: textAlign_2,
			textDecoration_3: textDecoration_3,
			letterSpacing_4: letterSpacing_4,
			wordSpacing_5: wordSpacing_5,
			textTransform_6: textTransform_6,
			lineHeight_7: lineHeight_7))
		{ AddToDatabase(); }

		/// <summary>
		/// The private constructor only stores the fields and passes the precomputed hash to the
		/// base; Spawn uses it both for a probe with no database and IfcId.Null, and for the new
		/// object it then registers itself.
		/// </summary>
		private IfcTextStyleTextModel(IfcDatabase database, IfcId id,
			Entry<IfcId> textIndent_1,
			Entry<IfcId> textAlign_2,
			Entry<IfcId> textDecoration_3,
			Entry<IfcId> letterSpacing_4,
			Entry<IfcId> wordSpacing_5,
			Entry<IfcId> textTransform_6,
			Entry<IfcId> lineHeight_7,
			uint contentHash
		) : base(database, id, contentHash)
		{
			TextIndent = textIndent_1;
			TextAlign = textAlign_2;
			TextDecoration = textDecoration_3;
			LetterSpacing = letterSpacing_4;
			WordSpacing = wordSpacing_5;
			TextTransform = textTransform_6;
			LineHeight = lineHeight_7;
		}

		public static IfcTextStyleTextModel Spawn(IfcDatabase db,
			Entry<IfcId> textIndent_1,
			Entry<IfcId> textAlign_2,
			Entry<IfcId> textDecoration_3,
			Entry<IfcId> letterSpacing_4,
			Entry<IfcId> wordSpacing_5,
			Entry<IfcId> textTransform_6,
			Entry<IfcId> lineHeight_7)
		{
			// The hash is computed once and shared by the probe and the new object, so both carry
			// the same content hash.
			var contentHash = ComputeContentHash(
			textIndent_1: textIndent_1,
			textAlign_2: textAlign_2,
			textDecoration_3: textDecoration_3,
			letterSpacing_4: letterSpacing_4,
			wordSpacing_5: wordSpacing_5,
			textTransform_6: textTransform_6,
			lineHeight_7: lineHeight_7);
			// ExistingIfcId is queried with the unregistered probe, and a non-null result is taken
			// to mean matching entities are already present.
			var existing = db.ExistingIfcId(new IfcTextStyleTextModel(null, IfcId.Null,
			textIndent_1: textIndent_1,
			textAlign_2: textAlign_2,
			textDecoration_3: textDecoration_3,
			letterSpacing_4: letterSpacing_4,
			wordSpacing_5: wordSpacing_5,
			textTransform_6: textTransform_6,
			lineHeight_7: lineHeight_7, contentHash: contentHash));
			// When several match, the lowest id wins; for example, matches with ids 12 and 7
			// resolve to object 7, so equal arguments keep resolving to one id.
			if (existing != null) return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcTextStyleTextModel;
			// The new id is one past the database's current maximum; a maximum of 41 gives 42.
			var r = new IfcTextStyleTextModel(db, new IfcId(db.MaxIfcId() + 1),
			textIndent_1: textIndent_1,
			textAlign_2: textAlign_2,
			textDecoration_3: textDecoration_3,
			letterSpacing_4: letterSpacing_4,
			wordSpacing_5: wordSpacing_5,
			textTransform_6: textTransform_6,
			lineHeight_7: lineHeight_7, contentHash: contentHash);
			// AddToDatabase is called here explicitly because the private constructor used above
			// does not call it.
			r.AddToDatabase();
			return r;
		}

		/// <summary>
		/// Reads the seven positional attributes of a STEP record. Attributes 1, 4, 5 and 7 go
		/// through TrySelectFromIfcString with the database, and the others go through
		/// TryFromIfcString. A failing attribute logs an error, becomes a null entry and clears
		/// valid, but the object is still built with the public constructor and returned alongside
		/// that flag.
		/// </summary>
		public static (bool, IfcBase) TryTextStyleTextModelFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
		{
			bool valid = true;
			string raw;
			// A position missing from data is read as "$", the STEP null token; data with 3 items
			// leaves positions 4 to 7 as "$".
			raw = 0 < data.Count ? data[0] : "$";
			if (!raw.TrySelectFromIfcString(database, out Entry<IfcId> textIndent_1))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {raw}");
				textIndent_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			raw = 1 < data.Count ? data[1] : "$";
			if (!raw.TryFromIfcString(out Entry<IfcId> textAlign_2))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {id.ToIfcString()} : Cannot parse Entry<IfcId> from {raw}");
				textAlign_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			raw = 2 < data.Count ? data[2] : "$";
			if (!raw.TryFromIfcString(out Entry<IfcId> textDecoration_3))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {id.ToIfcString()} : Cannot parse Entry<IfcId> from {raw}");
				textDecoration_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			raw = 3 < data.Count ? data[3] : "$";
			if (!raw.TrySelectFromIfcString(database, out Entry<IfcId> letterSpacing_4))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {raw}");
				letterSpacing_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			raw = 4 < data.Count ? data[4] : "$";
			if (!raw.TrySelectFromIfcString(database, out Entry<IfcId> wordSpacing_5))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {raw}");
				wordSpacing_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			raw = 5 < data.Count ? data[5] : "$";
			if (!raw.TryFromIfcString(out Entry<IfcId> textTransform_6))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {id.ToIfcString()} : Cannot parse Entry<IfcId> from {raw}");
				textTransform_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			raw = 6 < data.Count ? data[6] : "$";
			if (!raw.TrySelectFromIfcString(database, out Entry<IfcId> lineHeight_7))
			{
				valid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcTextStyleTextModel {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {raw}");
				lineHeight_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (valid, new IfcTextStyleTextModel(database, id,
			textIndent_1: textIndent_1,
			textAlign_2: textAlign_2,
			textDecoration_3: textDecoration_3,
			letterSpacing_4: letterSpacing_4,
			wordSpacing_5: wordSpacing_5,
			textTransform_6: textTransform_6,
			lineHeight_7: lineHeight_7));
		}

		public override string ToString()
		{
			// Writes the id's ToIfcString, then "= IFCTEXTSTYLETEXTMODEL(" and the seven
			// attributes comma-separated in parsing order, each through SelectToIfcString against
			// this object's database.
			return $"{IfcId.ToIfcString()}= IFCTEXTSTYLETEXTMODEL({TextIndent.SelectToIfcString(Database)},{TextAlign.SelectToIfcString(Database)},{TextDecoration.SelectToIfcString(Database)},{LetterSpacing.SelectToIfcString(Database)},{WordSpacing.SelectToIfcString(Database)},{TextTransform.SelectToIfcString(Database)},{LineHeight.SelectToIfcString(Database)});";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// An entry is yielded only when its Data is Value and its id is not null, in attribute
			// order, so the sequence holds between zero and seven ids.
			if (TextIndent.Data == DataEntry.Value) { var v = TextIndent.Value; if (!v.IsNull) yield return TextIndent.Value; }
			if (TextAlign.Data == DataEntry.Value) { var v = TextAlign.Value; if (!v.IsNull) yield return TextAlign.Value; }
			if (TextDecoration.Data == DataEntry.Value) { var v = TextDecoration.Value; if (!v.IsNull) yield return TextDecoration.Value; }
			if (LetterSpacing.Data == DataEntry.Value) { var v = LetterSpacing.Value; if (!v.IsNull) yield return LetterSpacing.Value; }
			if (WordSpacing.Data == DataEntry.Value) { var v = WordSpacing.Value; if (!v.IsNull) yield return WordSpacing.Value; }
			if (TextTransform.Data == DataEntry.Value) { var v = TextTransform.Value; if (!v.IsNull) yield return TextTransform.Value; }
			if (LineHeight.Data == DataEntry.Value) { var v = LineHeight.Value; if (!v.IsNull) yield return LineHeight.Value; }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The copy's own id and every reference are translated through map with IfcIdCopy. The
			// copy is then built in other by the public constructor, which calls AddToDatabase.
			var id = this.IfcId.IfcIdCopy(map);
			var textIndent_1 = TextIndent.IfcIdCopy(map);
			var textAlign_2 = TextAlign.IfcIdCopy(map);
			var textDecoration_3 = TextDecoration.IfcIdCopy(map);
			var letterSpacing_4 = LetterSpacing.IfcIdCopy(map);
			var wordSpacing_5 = WordSpacing.IfcIdCopy(map);
			var textTransform_6 = TextTransform.IfcIdCopy(map);
			var lineHeight_7 = LineHeight.IfcIdCopy(map);
			new IfcTextStyleTextModel(other, id, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7);
		}

		/// <summary>
		/// Data equality and content equality are the same test here: the type must match and all
		/// seven entries must compare equal with ==. The ids of the two objects play no part.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcTextStyleTextModel t && TextIndent == t.TextIndent && TextAlign == t.TextAlign && TextDecoration == t.TextDecoration && LetterSpacing == t.LetterSpacing && WordSpacing == t.WordSpacing && TextTransform == t.TextTransform && LineHeight == t.LineHeight) return true;
			return false;
		}

		private static uint ComputeContentHash(
			Entry<IfcId> textIndent_1,
			Entry<IfcId> textAlign_2,
			Entry<IfcId> textDecoration_3,
			Entry<IfcId> letterSpacing_4,
			Entry<IfcId> wordSpacing_5,
			Entry<IfcId> textTransform_6,
			Entry<IfcId> lineHeight_7)
		{
			// The entries are folded into the CRC32 in attribute order, so reordering these calls
			// changes every hash; the public constructor and Spawn both use this method and so
			// agree.
			var hash = new Obtevia.Crc32();
			hash.Add(textIndent_1);
			hash.Add(textAlign_2);
			hash.Add(textDecoration_3);
			hash.Add(letterSpacing_4);
			hash.Add(wordSpacing_5);
			hash.Add(textTransform_6);
			hash.Add(lineHeight_7);
			return hash.Inverse;
		}

		/// <summary>
		/// This entity names nothing it is added onto; the sequence is always empty.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Each reference is passed to AddDeepHash with the database and the add-on map, rather
			// than being added as a raw entry.
			var h = new Obtevia.Crc32();
			h.AddDeepHash(Database, this.TextIndent, addOns);
			h.AddDeepHash(Database, this.TextAlign, addOns);
			h.AddDeepHash(Database, this.TextDecoration, addOns);
			h.AddDeepHash(Database, this.LetterSpacing, addOns);
			h.AddDeepHash(Database, this.WordSpacing, addOns);
			h.AddDeepHash(Database, this.TextTransform, addOns);
			h.AddDeepHash(Database, this.LineHeight, addOns);
			// The add-on list for this id is looked up only when a map is given; with no map or no
			// entry, null goes to DeepHashExpressSet.
			var called = addOns != null && addOns.TryGetValue(this.IfcId, out var a) ? a : null;
			h.Add(Database.DeepHashExpressSet(called, addOns, true));
			return h.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Returns false on null or another type, then on the first attribute, in attribute
			// order, whose referenced content differs across the two databases.
			if (item == null) return false;
			if (!(item is IfcTextStyleTextModel t)) return false;

			if (!Database.DeepEquals(this.TextIndent, thisAddOns, t.Database, t.TextIndent, itemAddOns)) return false;
			if (!Database.DeepEquals(this.TextAlign, thisAddOns, t.Database, t.TextAlign, itemAddOns)) return false;
			if (!Database.DeepEquals(this.TextDecoration, thisAddOns, t.Database, t.TextDecoration, itemAddOns)) return false;
			if (!Database.DeepEquals(this.LetterSpacing, thisAddOns, t.Database, t.LetterSpacing, itemAddOns)) return false;
			if (!Database.DeepEquals(this.WordSpacing, thisAddOns, t.Database, t.WordSpacing, itemAddOns)) return false;
			if (!Database.DeepEquals(this.TextTransform, thisAddOns, t.Database, t.TextTransform, itemAddOns)) return false;
			if (!Database.DeepEquals(this.LineHeight, thisAddOns, t.Database, t.LineHeight, itemAddOns)) return false;
			// Each side's add-on list is found in its own map under its own id, and either may be
			// null. The two lists are compared last.
			var called1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var a1) ? a1 : null;
			var called2 = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var a2) ? a2 : null;
			return Database.DeepEqualsExpressSet(called1, thisAddOns, t.Database, called2, itemAddOns, true);
		}
	}
}
