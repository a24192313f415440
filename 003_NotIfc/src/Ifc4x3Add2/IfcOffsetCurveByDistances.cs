/*
 * Models an offset curve entity that adds a list of offset values and a tag, both stored as ids of
 * other entities, to the basis curve it inherits from IfcOffsetCurve. An entity reaches an
 * IfcDatabase in one of three ways: by parsing a comma-split record, through Spawn, or by copying
 * into another database with its ids remapped. Spawn reuses an existing entity with equal content
 * and otherwise takes the next free id. A CRC32 content hash computed at construction supports
 * that duplicate lookup. DeepHash and DeepEquals instead follow references through the database
 * and include any add-ons registered against the entity. ToString writes the fields in the same
 * positional order the parser reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// https://standards.buildingsmart.org/IFC/DEV/IFC4_3/ADD2/HTML/link/ifcoffsetcurvebydistances.htm
	/// </summary>
	public sealed class IfcOffsetCurveByDistances : IfcOffsetCurve
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcOffsetCurveByDistances; }
		/// <summary>
		/// Holds ids of other entities; null ids inside the list are skipped when references are
		/// listed.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> OffsetValues;
		public readonly Entry<IfcId> Tag;
		/// <summary>
		/// Computes the content hash from the arguments and registers the entity in database under
		/// id, so every instance built here is stored.
		/// </summary>
		public IfcOffsetCurveByDistances(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<ReadOnlyCollection<IfcId>> offsetValues_2, Entry<IfcId> tag_3) : this(database, id, basisCurve_1, offsetValues_2, tag_3, ComputeContentHash(basisCurve_1, offsetValues_2, tag_3))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields without registering anything, which lets Spawn build a probe with a
		/// null database and a null id.
		/// </summary>
		private IfcOffsetCurveByDistances(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<ReadOnlyCollection<IfcId>> offsetValues_2, Entry<IfcId> tag_3, uint contentHash) : base(database, id, basisCurve_1, contentHash)
		{
			OffsetValues = offsetValues_2;
			Tag = tag_3;
		}
		/// <summary>
		/// Returns a stored entity of equal content if there is one, otherwise a new one. Example:
		/// if matches carry ids 12 and 40, the entity with id 12 is returned. If nothing matches
		/// and the largest id is 99, the new entity gets id 100.
		/// </summary>
		public static IfcOffsetCurveByDistances Spawn(IfcDatabase db, Entry<IfcId> basisCurve_1, Entry<ReadOnlyCollection<IfcId>> offsetValues_2, Entry<IfcId> tag_3)
		{
			uint contentHash = ComputeContentHash(basisCurve_1, offsetValues_2, tag_3);
			// The probe carries the same content hash a stored entity would have and is never
			// added to the database.
			var existingItems = db.ExistingIfcId(new IfcOffsetCurveByDistances(null, IfcId.Null, basisCurve_1, offsetValues_2, tag_3, contentHash));
			if(existingItems != null)
				return (IfcOffsetCurveByDistances)db.GetObject(new IfcId(existingItems.Select(x => x.Id).Min()));
			IfcOffsetCurveByDistances item = new IfcOffsetCurveByDistances(db, new IfcId(db.MaxIfcId() + 1), basisCurve_1, offsetValues_2, tag_3, contentHash);
			item.AddToDatabase();
			return item;
		}
		/// <summary>
		/// Creates IfcOffsetCurveByDistances from IfcString
		/// </summary>
		/// <param name="database">Database</param>
		/// <param name="id">Id from the file</param>
		/// <param name="guid">Guid from file</param>
		/// <param name="data">IfcString sepparated by the ','</param>
		/// <returns>Whether parsing succeeded, and entity</returns>
		public static (bool, IfcBase) TryOffsetCurveByDistancesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string input; bool errorDuringParsing = true;
			// A missing position falls back to the text "$". A failed field logs an error, clears
			// the returned flag and substitutes a null entry, so an entity is still built. The
			// flag stays true only if all three fields parse.
			input = 0 < data.Count ? data[0] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<IfcId> entry_1_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOffsetCurveByDistances " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input); entry_1_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			input = 1 < data.Count ? data[1] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<ReadOnlyCollection<IfcId>> entry_2_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOffsetCurveByDistances " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input); entry_2_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); };
			input = 2 < data.Count ? data[2] : "$"; if( !ImportIO.TryFromIfcString(input, out Entry<IfcId> entry_3_  )) { errorDuringParsing = false; Messages.Handle(Messages.Type.Error, "IfcOffsetCurveByDistances " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input); entry_3_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// Uses the public constructor, so the parsed entity is registered in database under
			// the id from the file.
			return (errorDuringParsing, new IfcOffsetCurveByDistances(database, id, entry_1_, entry_2_, entry_3_));
		}
		public override string ToString()
		{
			string result;
			result = this.IfcId.ToIfcString() + "= IFCOFFSETCURVEBYDISTANCES" + "(";
			result = result + BasisCurve.ToIfcString() + ",";
			result = result + OffsetValues.ToIfcString() + ",";
			// Tag is written through SelectToIfcString with the database, while the basis curve
			// and offset values use plain ToIfcString.
			result = result + Tag.SelectToIfcString(Database);
			result += ");";
			return result;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId id in base.ReferencedIfcIds())
				yield return id;
			// Offset ids are yielded only when the entry holds a value and the list exists,
			// skipping null ids. The tag is yielded only when it is set and not null.
			if(OffsetValues.Data == DataEntry.Value && OffsetValues.Value != null)
				foreach(var id in OffsetValues.Value.Where(id => !id.IsNull))
					yield return id;
			if(Tag.Data == DataEntry.Value)
			{
				IfcId id = Tag.Value;
				if(!id.IsNull)
					yield return Tag.Value;
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-bearing field is remapped through map. The public constructor registers the
			// copy in other.
			IfcId ifcId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> basisCurve_1 = BasisCurve.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> offsetValues_2 = OffsetValues.IfcIdCopy(map);
			Entry<IfcId> tag_3 = Tag.IfcIdCopy(map);
			IfcOffsetCurveByDistances copied = new IfcOffsetCurveByDistances(other, ifcId, basisCurve_1, offsetValues_2, tag_3);
		}
		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}
		/// <summary>
		/// Single references are compared with the Entry != operator and the offset list with
		/// ContentEquals; SameData delegates here.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null)
				return false;
			if(!(item is IfcOffsetCurveByDistances other))
				return false;
			if(this.BasisCurve != other.BasisCurve)
				return false;
			if(!this.OffsetValues.ContentEquals(other.OffsetValues))
				return false;
			if(this.Tag != other.Tag)
				return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcId> basisCurve_1, Entry<ReadOnlyCollection<IfcId>> offsetValues_2, Entry<IfcId> tag_3)
		{
			// Fields are fed in positional order, so reordering these calls changes every stored
			// hash and therefore what Spawn finds as a duplicate.
			Crc32 crc = new Crc32();
			crc.Add(basisCurve_1);
			crc.Add(offsetValues_2);
			crc.Add(tag_3);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Unlike the content hash, each reference is hashed through the database. The add-ons
		/// listed for this id in addOns are folded in last, and a null addOns passes a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, BasisCurve, addOns);
			crc.AddDeepHash(Database, OffsetValues, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			List<IfcId> ifcItemAddOns = null;
			if(addOns != null)
				addOns.TryGetValue(IfcId, out ifcItemAddOns);
			crc.Add(Database.DeepHashExpressSet(ifcItemAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the same fields in the same order as DeepHash, resolving each side against its
		/// own database, then compares both entities' add-on sets. A change here needs the matching
		/// change in DeepHash.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null)
				return false;
			if(!(item is IfcOffsetCurveByDistances entity))
				return false;
			if(!Database.DeepEquals(BasisCurve, thisAddOns, entity.Database, entity.BasisCurve, itemAddOns))
				return false;
			if(!Database.DeepEquals(OffsetValues, thisAddOns, entity.Database, entity.OffsetValues, itemAddOns))
				return false;
			if(!Database.DeepEquals(Tag, thisAddOns, entity.Database, entity.Tag, itemAddOns))
				return false;
			List<IfcId> thisIfcItemAddOns = null;
			if(thisAddOns != null)
				thisAddOns.TryGetValue(IfcId, out thisIfcItemAddOns);
			List<IfcId> itemIfcItemAddOns = null;
			if(itemAddOns != null)
				itemAddOns.TryGetValue(entity.IfcId, out itemIfcItemAddOns);
			return Database.DeepEqualsExpressSet(thisIfcItemAddOns, thisAddOns, entity.Database, itemIfcItemAddOns, itemAddOns, true);
		}
	}
}
