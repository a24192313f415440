/*
 * Holds one pixel texture record: repeat flags, texture kind, an optional transform reference,
 * image size, colour component count and a list of pixel ids. The record carries no GlobalId, so
 * SameData is just SameContent, and Spawn returns an existing record with equal data instead of
 * adding a second one. ComputeContentHash, SameContent, DeepHash and DeepEquals all walk the same
 * eight fields in the same order.
 */
using System;
using Obtevia;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// definition Entity
	/// 
	/// ENTITY IfcPixelTexture
	///     SUBTYPE OF (IfcSurfaceTexture);
	///        Width   :  INTEGER;
	///        Height   :  INTEGER;
	///        ColourComponents   :  INTEGER;
	///        Pixel   :  LIST OF BINARY;
	/// END_ENTITY;
	/// </summary>
	/// <remarks>
	/// 	<para>
	/// 		ARM: Defines ColourComponents for IfcPixelTexture. Change  to allow 3 colours only if alpha channel is not required.
	/// </para>
	/// 	<para>
	/// 		ARM: Use IfcBinary for Pixel.
	/// </para>
	/// </remarks>
	[Serializable]
	public sealed class IfcPixelTexture : IfcSurfaceTexture
	{
		/// <summary>
		/// Width, Height and ColourComponents are plain integers. Every comparison hashes them with
		/// ImportIO.Add and compares them with == or !=, and AddCopyTo copies them unchanged.
		/// </summary>
		public readonly Entry<int> Width;
		public readonly Entry<int> Height;
		public readonly Entry<int> ColourComponents;
		/// <summary>
		/// Pixel holds ids of other records; besides TextureTransform it is the only field that
		/// AddCopyTo remaps and that the deep comparisons follow.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Pixel;

		public override IfcClassId ClassId() { return IfcClassId.IfcPixelTexture; }

		/// <summary>
		/// Hashes all eight fields, passes the hash on and then calls AddToDatabase, so the parser
		/// and AddCopyTo register each object as they build it.
		/// </summary>
		public IfcPixelTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<int> width_5, Entry<int> height_6, Entry<int> colourComponents_7, Entry<ReadOnlyCollection<IfcId>> pixel_8) : this(database, id, repeatS_1, repeatT_2, textureType_3, textureTransform_4, width_5, height_6, colourComponents_7, pixel_8, ComputeContentHash(repeatS_1, repeatT_2, textureType_3, textureTransform_4, width_5, height_6, colourComponents_7, pixel_8))
		{ AddToDatabase(); }
		/// <summary>
		/// Does not register the object. Spawn relies on that to build a probe with no database and
		/// a Null id, and to add the real record itself.
		/// </summary>
		private IfcPixelTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<int> width_5, Entry<int> height_6, Entry<int> colourComponents_7, Entry<ReadOnlyCollection<IfcId>> pixel_8, uint contentHash) : base(database, id, repeatS_1, repeatT_2, textureType_3, textureTransform_4, contentHash)
		{
			Width = width_5;
			Height = height_6;
			ColourComponents = colourComponents_7;
			Pixel = pixel_8;
		}

		/// <summary>
		/// Adds a new IfcPixelTexture object to the database, or returns an existing object that contains equal data
		/// </summary>
		public static IfcPixelTexture Spawn(IfcDatabase db, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<int> width_5, Entry<int> height_6, Entry<int> colourComponents_7, Entry<ReadOnlyCollection<IfcId>> pixel_8)
		{
			// The hash is computed once here and reused for both the probe and any new record.
			uint contentHash = ComputeContentHash(repeatS_1, repeatT_2, textureType_3, textureTransform_4, width_5, height_6, colourComponents_7, pixel_8);
			// The probe is built through the private constructor, so constructing it does not add
			// it to any database; it only serves as the lookup key for ExistingIfcId.
			var existing = db.ExistingIfcId(new IfcPixelTexture(null, IfcId.Null, repeatS_1, repeatT_2, textureType_3, textureTransform_4, width_5, height_6, colourComponents_7, pixel_8, contentHash));
			// When several records match, the lowest id wins; matches with ids 12 and 7 return
			// record 7.
			if (existing != null)
				return (IfcPixelTexture)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// Otherwise the record gets the next id, for example 42 when MaxIfcId() is 41. It is
			// added explicitly because the private constructor does not add it.
			var ret = new IfcPixelTexture(db, new IfcId(db.MaxIfcId() + 1), repeatS_1, repeatT_2, textureType_3, textureTransform_4, width_5, height_6, colourComponents_7, pixel_8, contentHash);
			ret.AddToDatabase();
			return ret;
		}

		/// <summary>
		/// Uses the same scheme as TryPipeSegmentTypeFromIfcString, but starts at index 0 because
		/// this entity has no GlobalId; indices 0 to 7 map to RepeatS through Pixel. A missing
		/// index reads as "$". A failed field is logged, set to a Null entry with a default (false,
		/// NULL, Null id, 0 or the empty id collection) and sets success to false, but the object
		/// is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryPixelTextureFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string dataString;
			bool success = true;
			dataString = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<bool> repeatS_1))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + dataString); repeatS_1 = new Entry<bool>(DataEntry.Null, false); }
			dataString = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<bool> repeatT_2))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + dataString); repeatT_2 = new Entry<bool>(DataEntry.Null, false); }
			dataString = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcSurfaceTextureEnum> textureType_3))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcSurfaceTextureEnum> from " + dataString); textureType_3 = new Entry<IfcSurfaceTextureEnum>(DataEntry.Null, IfcSurfaceTextureEnum.NULL); }
			dataString = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> textureTransform_4))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); textureTransform_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			dataString = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<int> width_5))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + dataString); width_5 = new Entry<int>(DataEntry.Null, 0); }
			dataString = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<int> height_6))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + dataString); height_6 = new Entry<int>(DataEntry.Null, 0); }
			dataString = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<int> colourComponents_7))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + dataString); colourComponents_7 = new Entry<int>(DataEntry.Null, 0); }
			dataString = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> pixel_8))
			{ success = false; Messages.Handle(Messages.Type.Error, "IfcPixelTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString); pixel_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			// Registers under the caller's id and, unlike Spawn, does not look for an existing
			// equal record.
			return (success, new IfcPixelTexture(database, id, repeatS_1, repeatT_2, textureType_3, textureTransform_4, width_5, height_6, colourComponents_7, pixel_8));
		}

		/// <summary>
		/// Writes one STEP instance line in the parser's index order; only Pixel goes through
		/// SelectToIfcString with the database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCPIXELTEXTURE("
			   + ImportIO.ToIfcString(RepeatS) + ","
			   + ImportIO.ToIfcString(RepeatT) + ","
			   + ImportIO.ToIfcString(TextureType) + ","
			   + ImportIO.ToIfcString(TextureTransform) + ","
			   + ImportIO.ToIfcString(Width) + ","
			   + ImportIO.ToIfcString(Height) + ","
			   + ImportIO.ToIfcString(ColourComponents) + ","
			   + ImportIO.SelectToIfcString(Pixel, Database) + ");";
		}

		/// <summary>
		/// Yields the inherited references first. It then yields each non-null id in Pixel, but
		/// only when Pixel is set and its collection is not null, so a Null entry adds nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var r in base.ReferencedIfcIds()) yield return r;
			if (Pixel.Data == DataEntry.Value && Pixel.Value != null) foreach (var item in Pixel.Value.Where(id => !id.IsNull)) yield return item;
		}

		/// <summary>
		/// Copies into other through the public constructor, which registers the copy there. Only
		/// the record's own id, TextureTransform and Pixel are translated through map; all value
		/// fields carry over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId this_Copy = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> textureTransform_4_Copy = ImportExtensions.IfcIdCopy(TextureTransform, map);
			Entry<ReadOnlyCollection<IfcId>> pixel_8_Copy = ImportExtensions.IfcIdCopy(Pixel, map);
			new IfcPixelTexture(other, this_Copy, RepeatS, RepeatT, TextureType, textureTransform_4_Copy, Width, Height, ColourComponents, pixel_8_Copy);
		}

		/// <summary>
		/// There is no GlobalId or OwnerHistory to compare, so identity reduces to content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Compares the same fields in the same order as ComputeContentHash; Pixel alone uses
		/// ContentEquals and the rest use ==. Null or another type gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcPixelTexture other)
				return RepeatS == other.RepeatS && RepeatT == other.RepeatT && TextureType == other.TextureType && TextureTransform == other.TextureTransform && Width == other.Width && Height == other.Height && ColourComponents == other.ColourComponents && ImportExtensions.ContentEquals(Pixel, other.Pixel);
			return false;
		}

		/// <summary>
		/// CRC-32 over all eight fields in declaration order; any change here must be matched in
		/// SameContent.
		/// </summary>
		private static uint ComputeContentHash(Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcSurfaceTextureEnum> textureType_3, Entry<IfcId> textureTransform_4, Entry<int> width_5, Entry<int> height_6, Entry<int> colourComponents_7, Entry<ReadOnlyCollection<IfcId>> pixel_8)
		{
			var hasher = new Crc32();
			ImportIO.Add(hasher, repeatS_1);
			ImportIO.Add(hasher, repeatT_2);
			// TextureType adds its state byte and then its value byte only when set, so an unset
			// entry's NULL placeholder is ignored.
			hasher.Add((byte)textureType_3.Data);
			if (textureType_3.Data == DataEntry.Value)
				hasher.Add((byte)textureType_3.Value);
			ImportIO.Add(hasher, textureTransform_4);
			ImportIO.Add(hasher, width_5);
			ImportIO.Add(hasher, height_6);
			ImportIO.Add(hasher, colourComponents_7);
			ImportExtensions.Add(hasher, pixel_8);
			return hasher.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{ return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Hashes the value fields exactly as ComputeContentHash does, but passes TextureTransform
		/// and Pixel to ImportDeepComparison with the database and addOns. It then mixes in the set
		/// hash of the add-on list stored under this id, or of null when addOns is null or has no
		/// entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hasher = new Crc32();
			ImportIO.Add(hasher, RepeatS);
			ImportIO.Add(hasher, RepeatT);
			hasher.Add((byte)TextureType.Data);
			if (TextureType.Data == DataEntry.Value)
				hasher.Add((byte)TextureType.Value);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, TextureTransform, addOns);
			ImportIO.Add(hasher, Width);
			ImportIO.Add(hasher, Height);
			ImportIO.Add(hasher, ColourComponents);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Pixel, addOns);
			List<IfcId> addOnList;
			if (addOns == null || !addOns.TryGetValue(IfcId, out addOnList))
				addOnList = null;
			hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
			return hasher.Inverse;
		}

		/// <summary>
		/// Checks fields in hash order and stops at the first difference. Value fields are compared
		/// with !=, and TextureTransform and Pixel go through ImportDeepComparison against the
		/// other record's database. Finally the two add-on lists, each null when absent, must match
		/// as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcPixelTexture other))
				return false;
			if (RepeatS != other.RepeatS)
				return false;
			if (RepeatT != other.RepeatT)
				return false;
			if (TextureType != other.TextureType)
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TextureTransform, thisAddOns, (IfcDataStorage)other.Database, other.TextureTransform, itemAddOns))
				return false;
			if (Width != other.Width)
				return false;
			if (Height != other.Height)
				return false;
			if (ColourComponents != other.ColourComponents)
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Pixel, thisAddOns, (IfcDataStorage)other.Database, other.Pixel, itemAddOns))
				return false;
			List<IfcId> addOnList;
			if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out addOnList))
				addOnList = null;
			List<IfcId> itemAddOnList;
			if (itemAddOns == null || !itemAddOns.TryGetValue(other.IfcId, out itemAddOnList))
				itemAddOnList = null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList, thisAddOns, other.Database, itemAddOnList, itemAddOns, true))
				return false;
			return true;
		}
	}
}
