/*
 * Holds an externally defined text font; its only data are the inherited entries Location,
 * Identification and Name. Objects enter the database through the registering public constructor,
 * which the STEP parser and AddCopyTo both use. Spawn first looks for an entity with the same
 * CRC32 content hash and reuses the lowest matching id. The font is not an add-on of anything, but
 * add-ons attached to it still take part in deep hashing and deep comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcExternallyDefinedTextFont
		:
		IfcExternalReference,
		IIfcTextFontSelect	
	{
		#region Constructor
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcExternallyDefinedTextFont;
		}
		
		/// <summary>
		/// The hash is computed through the chained constructor before the body runs, so
		/// AddToDatabase sees a fully initialised object.
		/// </summary>
		public IfcExternallyDefinedTextFont(
			IfcDatabase database,
			IfcId id,
			Entry<IfcId> location_1,
			Entry<IfcId> identification_2,
			Entry<IfcId> name_3
		) : this(database, id, location_1, identification_2, name_3, ComputeContentHash(location_1, identification_2, name_3))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Does not register the object; Spawn uses it for its null-database probe and for its
		/// final instance, which Spawn registers itself.
		/// </summary>
		private IfcExternallyDefinedTextFont(
			IfcDatabase database,
			IfcId id,
			Entry<IfcId> location_1,
			Entry<IfcId> identification_2,
			Entry<IfcId> name_3,
			uint contentHash
		) : base(database, id, location_1, identification_2, name_3, contentHash)
		{
		}
		
		public static IfcExternallyDefinedTextFont Spawn(
			IfcDatabase db,
			Entry<IfcId> location_1,
			Entry<IfcId> identification_2,
			Entry<IfcId> name_3
		)
		{
			var contentHash = ComputeContentHash(location_1, identification_2, name_3);
			var candidates = db.ExistingIfcId(new IfcExternallyDefinedTextFont(null, IfcId.Null, location_1, identification_2, name_3, contentHash));
			// With several equal-content candidates the minimum id is returned, so Spawn's answer
			// stays the same across calls.
			if (candidates != null) return (IfcExternallyDefinedTextFont)db.GetObject(new IfcId(candidates.Select(x=>x.Id).Min()));
			// A fresh id is the current maximum plus one, for example 120 when the largest id is
			// 119.
			var inst = new IfcExternallyDefinedTextFont(db, new IfcId(db.MaxIfcId()+1), location_1, identification_2, name_3, contentHash);
			inst.AddToDatabase();
			return inst;
		}
		
		public static (bool success, IfcBase value) TryExternallyDefinedTextFontFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string token;
			var success = true;
			// A short list leaves later fields as "$" instead of indexing past the end.
			token = data.Count>0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> location_1))
			{
				success = false;
				// The failure is reported and recorded in success, but the field becomes a Null
				// entry and parsing moves to the next token.
				Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedTextFont " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				location_1 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
			}
			token = data.Count>1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> identification_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedTextFont " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				identification_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
			}
			token = data.Count>2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedTextFont " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
			}
			// The returned object is already registered, whatever success says.
			return (success, new IfcExternallyDefinedTextFont(database, id, location_1, identification_2, name_3));
		}
		#endregion
		
		#region Methods
		public override string ToString()
		{
			// Writes the id, the upper-case entity keyword, then the three entries in declaration
			// order.
			return
				ImportIO.ToIfcString(IfcId) + "= IFCEXTERNALLYDEFINEDTEXTFONT(" +
				ImportIO.SelectToIfcString(Location, Database) + "," +
				ImportIO.SelectToIfcString(Identification, Database) + "," +
				ImportIO.SelectToIfcString(Name, Database) +
				");";
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// There is nothing to add to the base list of outgoing references.
			return base.ReferencedIfcIds();
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The copy keeps the shape but not the ids: each is replaced through map before the
			// copy is registered in other.
			var ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var location_1 = ImportExtensions.IfcIdCopy(Location, map); 
			var identification_2 = ImportExtensions.IfcIdCopy(Identification, map); 
			var name_3 = ImportExtensions.IfcIdCopy(Name, map); 
			new IfcExternallyDefinedTextFont(other, ifcId, location_1, identification_2, name_3);
		}
		
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			// Only another IfcExternallyDefinedTextFont can match; a surface style with identical
			// entries is rejected here.
			var inst = item as IfcExternallyDefinedTextFont;
			if (inst == null) return false;
			if (Location != inst.Location) return false;
			if (Identification != inst.Identification) return false;
			if (Name != inst.Name) return false;
			return true;
		}
		
		private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3)
		{
			// Each entry is folded into a CRC32 in the order Location, Identification, Name, and
			// Inverse gives the final hash.
			var crc = new Crc32();
			ImportIO.Add(crc, location_1);
			ImportIO.Add(crc, identification_2);
			ImportIO.Add(crc, name_3);
			return crc.Inverse;
		}
		
		// AddOn
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Empty, so this font is never listed as an add-on of another entity.
			return Enumerable.Empty<IfcId>();
		}
		
		#region Deep
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Location, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			// After the three entries, the add-on list stored under this id, if any, is hashed as
			// a set.
			var l = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOn) ? addOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));
			return crc.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var s = item as IfcExternallyDefinedTextFont;
			if (s == null) return false;

			if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, s.Database, s.Location, itemAddOns)) return false; 
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, s.Database, s.Identification, itemAddOns)) return false; 
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, s.Database, s.Name, itemAddOns)) return false; 
			// Each side's add-on list is fetched with its own id before the set comparison, as
			// DeepHash does.
			var thisL = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddon) ? thisAddon : null;
			var itemL = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out List<IfcId> itemAddon) ? itemAddon : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisL, thisAddOns, s.Database, itemL, itemAddOns, true);
		}
		#endregion
		#endregion
	}
}
