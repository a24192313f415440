/*
 * Holds an image-based surface texture: URLReference plus the inherited texture attributes. The
 * record is converted between text, database and comparison forms. TryImageTextureFromIfcString
 * reads the attributes field by field, and ToString writes them back in the same order. Spawn
 * deduplicates by content: it builds an unregistered probe carrying a CRC32 content hash, and
 * reuses the lowest matching id before it mints a new one. ComputeContentHash, SameContent,
 * DeepHash and DeepEquals each cover the same six attributes, so hashing and equality stay in
 * step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcImageTexture : IfcSurfaceTexture {
		/// <summary>
		/// URI that locates the image data.
		/// </summary>
		public readonly Entry<IfcId> URLReference;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcImageTexture;
		}

		/// <summary>
		/// Used by parsing and AddCopyTo. It derives the content hash from the six attributes and
		/// then registers the object, so each call adds an entry to the given database.
		/// </summary>
		public IfcImageTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> uRLReference_6)
			: this(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6, ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Stores the attributes without registering. Spawn uses it for the probe (null database,
		/// IfcId.Null) and for the new object, which it then registers itself.
		/// </summary>
		private IfcImageTexture(IfcDatabase database, IfcId id, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> uRLReference_6, uint contentHash)
			: base(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, contentHash)
		{
			this.URLReference = uRLReference_6;
		}

		public static IfcImageTexture Spawn(IfcDatabase db, Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> uRLReference_6)
		{
			// Computed once and shared by the probe and any new object, so both carry the same
			// hash.
			uint contentHash = ComputeContentHash(repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6);
			// The probe gets a null database and IfcId.Null, so it is only used for the lookup and
			// never stored.
			var existing = db.ExistingIfcId(new IfcImageTexture(null, IfcId.Null, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6, contentHash));
			if( existing != null ) {
				// When several records match, the smallest id wins. For example, matches 7 and 3
				// return the object with id 3.
				return ((IfcImageTexture)(db.GetObject(new IfcId((existing.Select(x => x.Id)).Min()))));
			}
			// The new id is one above the current maximum: with MaxIfcId 41 the texture gets id
			// 42.
			var t = new IfcImageTexture(db, new IfcId(db.MaxIfcId() + 1), repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6, contentHash);
			t.AddToDatabase();
			return t;
		}

		/// <summary>
		/// Reads data positions 0 to 5, and a position past the end of the list is read as "$".
		/// With four strings, Parameter and URLReference read "$". A field that fails to parse logs
		/// a warning, becomes a Null entry and sets the returned flag to false. The object is still
		/// built and registered, so callers get a partial record rather than nothing.
		/// </summary>
		public static (bool, IfcBase) TryImageTextureFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string c_1;
			bool result = true;
			c_1 = (0 < data.Count) ? data[0] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<bool> repeatS_1) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImageTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + c_1);
				repeatS_1 = new Entry<bool>(DataEntry.Null, false);
			}
			c_1 = (1 < data.Count) ? data[1] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<bool> repeatT_2) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImageTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + c_1);
				repeatT_2 = new Entry<bool>(DataEntry.Null, false);
			}
			c_1 = (2 < data.Count) ? data[2] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> mode_3) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImageTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				mode_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (3 < data.Count) ? data[3] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> textureTransform_4) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImageTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				textureTransform_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (4 < data.Count) ? data[4] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<ReadOnlyCollection<IfcId>> parameter_5) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImageTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + c_1);
				// The fallback uses the shared empty id collection rather than null.
				parameter_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			c_1 = (5 < data.Count) ? data[5] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> uRLReference_6) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImageTexture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				uRLReference_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (result, new IfcImageTexture(database, id, repeatS_1, repeatT_2, mode_3, textureTransform_4, parameter_5, uRLReference_6));
		}

		public override string ToString()
		{
			// Attributes appear in the parser's position order 0 to 5. The select-style ones are
			// given the database; the others are not.
			return ImportIO.ToIfcString(this.IfcId)
 + "= IFCIMAGETEXTURE("
 + ImportIO.ToIfcString(RepeatS) + ","
 + ImportIO.ToIfcString(RepeatT) + ","
 + ImportIO.SelectToIfcString(Mode, this.Database) + ","
 + ImportIO.ToIfcString(TextureTransform)+ ","
 + ImportIO.SelectToIfcString(Parameter, this.Database)+ ","
 + ImportIO.SelectToIfcString(URLReference, this.Database) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base ids come first, then this class's own reference.
			foreach( var v1 in base.ReferencedIfcIds() ) yield return v1;
			// Null entries and IfcId.Null are both skipped, so only a set reference is yielded.
			if (URLReference.Data == DataEntry.Value) {
				var v = URLReference.Value;
				if (!v.IsNull) {
					yield return URLReference.Value;
				}
			}
		}

		/// <summary>
		/// Rebuilds this texture in other: its own id and each id attribute go through map, and the
		/// two booleans are copied as they are. The public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			var v0 = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var v3 = ImportExtensions.IfcIdCopy(this.Mode, map);
			var v4 = ImportExtensions.IfcIdCopy(this.TextureTransform, map);
			var v5 = ImportExtensions.IfcIdCopy(this.Parameter, map);
			var v6 = ImportExtensions.IfcIdCopy(this.URLReference, map);
			new IfcImageTexture(other, v0, this.RepeatS, this.RepeatT, v3, v4, v5, v6);
		}

		/// <summary>
		/// There is no global id here, so same data means same content.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item)
		{
			// References are compared by id, not by the objects they point to. Parameter is
			// compared element by element through ContentEquals.
			return (item is IfcImageTexture t
				 && RepeatS == t.RepeatS
				 && RepeatT == t.RepeatT
				 && Mode == t.Mode
				 && TextureTransform == t.TextureTransform
				 && ImportExtensions.ContentEquals(Parameter, t.Parameter)
				 && URLReference == t.URLReference);
		}
		/// <summary>
		/// The Add calls run in a fixed order over exactly the attributes SameContent compares, so
		/// equal content gives an equal hash. Reordering them changes the resulting values.
		/// </summary>
		private static uint ComputeContentHash(Entry<bool> repeatS_1, Entry<bool> repeatT_2, Entry<IfcId> mode_3, Entry<IfcId> textureTransform_4, Entry<ReadOnlyCollection<IfcId>> parameter_5, Entry<IfcId> uRLReference_6)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, repeatS_1);
			ImportIO.Add(crc32, repeatT_2);
			ImportIO.Add(crc32, mode_3);
			ImportIO.Add(crc32, textureTransform_4);
			ImportExtensions.Add(crc32, parameter_5);
			ImportIO.Add(crc32, uRLReference_6);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// Always empty for this class.
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike the content hash, each id attribute is followed into Database through
		/// AddDeepHash. Two textures whose references have different ids but equivalent targets
		/// therefore hash alike, while the booleans are hashed directly. After that it adds the
		/// hash of the add-on list stored under this id in addOns, or of null when there is none.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, RepeatS);
			ImportIO.Add(crc32, RepeatT);
			ImportDeepComparison.AddDeepHash(crc32, Database, Mode, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, TextureTransform, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Parameter, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, URLReference, addOns);
			List<IfcId> objContrastSet = null;
			if( addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> set) ) objContrastSet = set;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, objContrastSet, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash step by step: booleans compared directly, referenced objects compared
		/// deeply across the two databases, then each side's add-on list, either of which may be
		/// null. The first difference returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcImageTexture t)) return false;
			if (RepeatS != t.RepeatS) return false;
			if (RepeatT != t.RepeatT) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Mode, thisAddOns, t.Database, t.Mode, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, TextureTransform, thisAddOns, t.Database, t.TextureTransform, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Parameter, thisAddOns, t.Database, t.Parameter, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, URLReference, thisAddOns, t.Database, t.URLReference, itemAddOns)) return false;
			List<IfcId> thisContrastSet = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisSet)) thisContrastSet = thisSet;
			List<IfcId> itemContrastSet = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out List<IfcId> itemSet)) itemContrastSet = itemSet;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisContrastSet, thisAddOns, t.Database, itemContrastSet, itemAddOns, true);
		}
	}
}
