/*
 * Models a pixel texture record: width, height, colour component count and a pixel id list on top
 * of the base surface texture attributes. The record has no GlobalId, so Spawn removes duplicates
 * by content instead. It builds a probe object that is not registered, asks the database for
 * records with equal content, and reuses the lowest matching id. Only if nothing matches does it
 * add a new record. Parsing, ToString, copying, hashing and deep comparison all walk the nine
 * attributes in the same order, and SameData is simply SameContent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcPixelTexture : IfcSurfaceTexture
	{
		/// <summary>
		/// Width, Height and ColourComponents hold no ids, so AddCopyTo copies them as they are and
		/// the deep methods hash and compare them directly.
		/// </summary>
		public readonly Entry<int> Width;
		public readonly Entry<int> Height;
		public readonly Entry<int> ColourComponents;
		/// <summary>
		/// This is the only collection declared here whose ids ReferencedIfcIds adds to the base
		/// list.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Pixel;

		public override IfcClassId ClassId() => IfcClassId.IfcPixelTexture;

		/// <summary>
		/// The public path computes the hash and registers the object. Parsing and AddCopyTo both
		/// go through here.
		/// </summary>
		public IfcPixelTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2,
			Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5,
			Entry<int> width_6, Entry<int> height_7, Entry<int> colourComponents_8,
			Entry<ReadOnlyCollection<IfcId>> pixel_9)
			: this(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, width_6, height_7,
				colourComponents_8, pixel_9,
				ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, width_6, height_7,
					colourComponents_8, pixel_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This constructor does not register the object, which lets Spawn build a probe with a
		/// null database.
		/// </summary>
		private IfcPixelTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2,
			Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5,
			Entry<int> width_6, Entry<int> height_7, Entry<int> colourComponents_8,
			Entry<ReadOnlyCollection<IfcId>> pixel_9, uint contentHash)
			: base(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, contentHash)
		{
			Width = width_6;
			Height = height_7;
			ColourComponents = colourComponents_8;
			Pixel = pixel_9;
		}

		public static IfcPixelTexture Spawn(IfcDatabase db, Entry<bool> repeatS_1, Entry<bool> repeatT_2,
			Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5,
			Entry<int> width_6, Entry<int> height_7, Entry<int> colourComponents_8,
			Entry<ReadOnlyCollection<IfcId>> pixel_9)
		{
			// The hash is computed once and reused for both the probe and any new record.
			var contentHash = ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5,
				width_6, height_7, colourComponents_8, pixel_9);
			// The probe has no database and a Null id, and it exists only so that ExistingIfcId
			// can compare content.
			var existing = db.ExistingIfcId(new IfcPixelTexture(null, NotIfc.IfcId.Null, repeatS_1, repeatT_2, mode_3,
				textureTransform_4, parameter_5, width_6, height_7, colourComponents_8, pixel_9, contentHash));
			if (existing != null)
				return (IfcPixelTexture)db.GetObject(new IfcId(existing.Min(x => x.Id)));
			// The private constructor plus an explicit AddToDatabase reuses contentHash instead of
			// recomputing it.
			var texture = new IfcPixelTexture(db, new IfcId(db.MaxIfcId() + 1), repeatS_1, repeatT_2, mode_3,
				textureTransform_4, parameter_5, width_6, height_7, colourComponents_8, pixel_9, contentHash);
			texture.AddToDatabase();
			return texture;
		}

		/// <summary>
		/// Unlike records that carry a GlobalId, this parser reads from field 0, which is RepeatS.
		/// The nine fields map to the attributes in order. A field that fails is replaced by a Null
		/// entry with a neutral value (false, 0 or an empty collection), and the success flag is
		/// cleared.
		/// </summary>
		public static (bool, IfcBase) TryPixelTextureFromIfcString(IfcDatabase database, IfcId id,
			QGuid globalId, List<string> data)
		{
			var success = true;
			// A missing trailing field is read as "$".
			string Field(int index) => index < data.Count ? data[index] : "$";
			void Report(string type, int index)
			{
				success = false;
				Messages.Handle(Messages.Type.Error,
					"IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse " + type + " from " + Field(index));
			}

			if (!ImportIO.TryFromIfcString(Field(0), out Entry<bool> repeatS_1))
			{
				Report("Entry<bool>", 0);
				repeatS_1 = new Entry<bool>(DataEntry.Null, false);
			}
			if (!ImportIO.TryFromIfcString(Field(1), out Entry<bool> repeatT_2))
			{
				Report("Entry<bool>", 1);
				repeatT_2 = new Entry<bool>(DataEntry.Null, false);
			}
			if (!ImportIO.TryFromIfcString(Field(2), out Entry<IfcId> mode_3))
			{
				Report("Entry<IfcId>", 2);
				mode_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!ImportIO.TryFromIfcString(Field(3), out Entry<IfcId> textureTransform_4))
			{
				Report("Entry<IfcId>", 3);
				textureTransform_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			if (!ImportIO.TryFromIfcString(Field(4), out Entry<ReadOnlyCollection<IfcId>> parameter_5))
			{
				Report("Entry<ReadOnlyCollection<IfcId>>", 4);
				parameter_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			if (!ImportIO.TryFromIfcString(Field(5), out Entry<int> width_6))
			{
				Report("Entry<int>", 5);
				width_6 = new Entry<int>(DataEntry.Null, 0);
			}
			if (!ImportIO.TryFromIfcString(Field(6), out Entry<int> height_7))
			{
				Report("Entry<int>", 6);
				height_7 = new Entry<int>(DataEntry.Null, 0);
			}
			if (!ImportIO.TryFromIfcString(Field(7), out Entry<int> colourComponents_8))
			{
				Report("Entry<int>", 7);
				colourComponents_8 = new Entry<int>(DataEntry.Null, 0);
			}
			if (!ImportIO.TryFromIfcString(Field(8), out Entry<ReadOnlyCollection<IfcId>> pixel_9))
			{
				Report("Entry<ReadOnlyCollection<IfcId>>", 8);
				pixel_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (success, new IfcPixelTexture(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4,
				parameter_5, width_6, height_7, colourComponents_8, pixel_9));
		}

		/// <summary>
		/// The field order here matches the parser's order. Mode, Parameter and Pixel go through
		/// SelectToIfcString, while TextureTransform and the scalar attributes use ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(this.IfcId) + "= IFCPIXELTEXTURE(" +
				ImportIO.ToIfcString(RepeatS) + "," +
				ImportIO.ToIfcString(RepeatT) + "," +
				ImportIO.SelectToIfcString(Mode, Database) + "," +
				ImportIO.ToIfcString(TextureTransform) + "," +
				ImportIO.SelectToIfcString(Parameter, Database) + "," +
				ImportIO.ToIfcString(Width) + "," +
				ImportIO.ToIfcString(Height) + "," +
				ImportIO.ToIfcString(ColourComponents) + "," +
				ImportIO.SelectToIfcString(Pixel, Database) + ");";
		}

		/// <summary>
		/// Pixel ids are added only when the entry holds a value and a non-null collection, and
		/// Null ids inside it are skipped.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
			if (Pixel.Data == DataEntry.Value && Pixel.Value != null)
			{
				foreach (var i in Pixel.Value.Where(id => !id.IsNull))
					yield return i;
			}
		}

		/// <summary>
		/// Only the id-bearing attributes are translated through map. The booleans and ints are
		/// passed through as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copy = IfcId.IfcIdCopy(map);
			var mode_3 = Mode.IfcIdCopy(map);
			var textureTransform_4 = TextureTransform.IfcIdCopy(map);
			var parameter_5 = Parameter.IfcIdCopy(map);
			var pixel_9 = Pixel.IfcIdCopy(map);
			new IfcPixelTexture(other, copy, RepeatS, RepeatT, mode_3, textureTransform_4,
				parameter_5, Width, Height, ColourComponents, pixel_9);
		}

		/// <summary>
		/// With no GlobalId or OwnerHistory to compare, data equality is the same as content
		/// equality.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// Both collections are compared with ContentEquals, which matches how ComputeContentHash
		/// adds them.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcPixelTexture t &&
				RepeatS == t.RepeatS &&
				RepeatT == t.RepeatT &&
				Mode == t.Mode &&
				TextureTransform == t.TextureTransform &&
				Parameter.ContentEquals(t.Parameter) &&
				Width == t.Width &&
				Height == t.Height &&
				ColourComponents == t.ColourComponents &&
				Pixel.ContentEquals(t.Pixel))
				return true;
			return false;
		}

		/// <summary>
		/// The nine attributes are hashed in declaration order. Changing this order, or how a field
		/// is added, would break equal-content matching in Spawn.
		/// </summary>
		private static uint ComputeContentHash(Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3,
			Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5,
			Entry<int> width_6, Entry<int> height_7, Entry<int> colourComponents_8,
			Entry<ReadOnlyCollection<IfcId>> pixel_9)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, repeatS_1);
			ImportIO.Add(hash, repeatT_2);
			ImportIO.Add(hash, mode_3);
			ImportIO.Add(hash, textureTransform_4);
			ImportExtensions.Add(hash, parameter_5);
			ImportIO.Add(hash, width_6);
			ImportIO.Add(hash, height_7);
			ImportIO.Add(hash, colourComponents_8);
			ImportExtensions.Add(hash, pixel_9);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Booleans and ints are hashed as plain values. The id-bearing attributes are hashed
		/// through the referenced objects, and finally this record's add-on list is hashed as a
		/// set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, RepeatS);
			ImportIO.Add(hash, RepeatT);
			ImportDeepComparison.AddDeepHash(hash, Database, Mode, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, TextureTransform, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Parameter, addOns);
			ImportIO.Add(hash, Width);
			ImportIO.Add(hash, Height);
			ImportIO.Add(hash, ColourComponents);
			ImportDeepComparison.AddDeepHash(hash, Database, Pixel, addOns);
			List<IfcId> add;
			var addId = (addOns != null && addOns.TryGetValue(this.IfcId, out add)) ? add : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addId, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// The checks follow DeepHash's order and stop at the first mismatch. Scalars are compared
		/// by value, references through both databases, and the result ends with the add-on lists
		/// of both records.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcPixelTexture t))
				return false;
			if (RepeatS != t.RepeatS)
				return false;
			if (RepeatT != t.RepeatT)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Mode, thisAddOns, t.Database, t.Mode, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, TextureTransform, thisAddOns, t.Database, t.TextureTransform, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Parameter, thisAddOns, t.Database, t.Parameter, itemAddOns))
				return false;
			if (Width != t.Width)
				return false;
			if (Height != t.Height)
				return false;
			if (ColourComponents != t.ColourComponents)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Pixel, thisAddOns, t.Database, t.Pixel, itemAddOns))
				return false;
			List<IfcId> add;
			var addId = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out add)) ? add : null;
			List<IfcId> addt;
			var addIdt = (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out addt)) ? addt : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addId, thisAddOns, t.Database, addIdt, itemAddOns, true);
		}
	}
}
