/*
 * Holds an indexed colour map record: a MappedTo reference, an Opacity number, a Colours reference
 * and a list of integer ColourIndex values. Spawn deduplicates by content: it hashes the
 * attributes, probes the database with an unregistered temporary instance, and returns the
 * lowest-id match before creating anything new. AddOnTo reports MappedTo as the entity this map is
 * attached to. DeepHash and DeepEquals leave MappedTo out when callAsAddOn is true.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

// Schema: Ifc4x3Add2

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	///IfcIndexedColourMap describes a mapping of a set of colour definitions to a set of triangles.
	///
	/// </summary>
	public sealed class IfcIndexedColourMap : IfcPresentationItem
	{
		public readonly Entry<IfcId> MappedTo;
		public readonly Entry<double> Opacity;
		public readonly Entry<IfcId> Colours;
		public readonly Entry<ReadOnlyCollection<int>> ColourIndex;

		/// <summary>
		/// IfcClassId of this instance
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcIndexedColourMap;

		/// <summary>
		/// Registers the instance right after construction; the parser and AddCopyTo use this path
		/// and skip Spawn's content lookup.
		/// </summary>
		public IfcIndexedColourMap(IfcDatabase database, IfcId id , Entry<IfcId> mappedTo_1 , Entry<double> opacity_2 , Entry<IfcId> colours_3 , Entry<ReadOnlyCollection<int>> colourIndex_4)
			:this(database, id, mappedTo_1, opacity_2, colours_3, colourIndex_4, ComputeContentHash(mappedTo_1, opacity_2, colours_3, colourIndex_4))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Never registers the instance, and database may be null, as in the probe instance Spawn
		/// builds.
		/// </summary>
		private IfcIndexedColourMap(IfcDatabase database, IfcId id , Entry<IfcId> mappedTo_1 , Entry<double> opacity_2 , Entry<IfcId> colours_3 , Entry<ReadOnlyCollection<int>> colourIndex_4, uint contentHash)
			: base(database, id, contentHash)
		{
			this.MappedTo = mappedTo_1;
			this.Opacity = opacity_2;
			this.Colours = colours_3;
			this.ColourIndex = colourIndex_4;
		}

		public static IfcIndexedColourMap Spawn(IfcDatabase db, Entry<IfcId> mappedTo_1 , Entry<double> opacity_2 , Entry<IfcId> colours_3 , Entry<ReadOnlyCollection<int>> colourIndex_4)
		{
			// Create a temporary one to compute the hash, and search for existing identical ones
			uint ContentHash = ComputeContentHash(mappedTo_1, opacity_2, colours_3, colourIndex_4);
			// The probe has no database and IfcId.Null and is never registered. It serves only as
			// the lookup key, reusing the hash computed once above.
			var existing = db.ExistingIfcId(new IfcIndexedColourMap(null, IfcId.Null, mappedTo_1, opacity_2, colours_3, colourIndex_4, ContentHash));
			if (existing != null)
			{
				// When several stored objects match, the smallest Id wins: with matches at ids 12
				// and 7, the object with id 7 is returned.
				return (IfcIndexedColourMap)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}

			var new_ = new IfcIndexedColourMap(db, new IfcId(db.MaxIfcId() + 1), mappedTo_1, opacity_2, colours_3, colourIndex_4, ContentHash);
			// Registration is explicit here because the private constructor does not register.
			new_.AddToDatabase();
			return new_;
		}

		/// <summary>
		/// The record carries no GlobalId, so the guid argument is ignored and attribute n is read
		/// from data[n-1], starting at index 0. A failed Opacity becomes a Null entry holding 0.0.
		/// </summary>
		public static (bool, IfcBase) TryIndexedColourMapFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			var ret = true;
			string p;
			p = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> mappedTo_1))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcIndexedColourMap " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + p);
				mappedTo_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<double> opacity_2))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcIndexedColourMap " + id.ToIfcString() + " : Cannot parse " + "Entry<double>" + " from " + p);
				opacity_2 = new Entry<double>(DataEntry.Null, 0.0);
			}
			p = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> colours_3))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcIndexedColourMap " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + p);
				colours_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			p = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<int>> colourIndex_4))
			{
				ret = false;
				Messages.Handle(Messages.Type.Error, "IfcIndexedColourMap " + id.ToIfcString() + " : Cannot parse " + "Entry<ReadOnlyCollection<int>>" + " from " + p);
				colourIndex_4 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
			}
			return (ret, new IfcIndexedColourMap(database, id, mappedTo_1, opacity_2, colours_3, colourIndex_4));
		}

		public override string ToString() =>
			IfcId.ToIfcString() +
			"= IFCINDEXEDCOLOURMAP(" +
			ImportIO.ToIfcString(this.MappedTo) + "," +
			ImportIO.ToIfcString(this.Opacity) + "," +
			ImportIO.ToIfcString(this.Colours) + "," +
			ImportIO.ToIfcString(this.ColourIndex) +
			");";

		/// <summary>
		/// Yields MappedTo and Colours only when the entry holds a value whose id is not null.
		/// ColourIndex holds plain integers, not references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (this.MappedTo.Data == DataEntry.Value)
			{
				var x = this.MappedTo.Value;
				if (!x.IsNull) yield return this.MappedTo.Value;
			}
			if (this.Colours.Data == DataEntry.Value)
			{
				var x = this.Colours.Value;
				if (!x.IsNull) yield return this.Colours.Value;
			}
		}

		/// <summary>
		/// Only MappedTo, Colours and this record's own id are remapped, while Opacity and
		/// ColourIndex are copied as they are. No content lookup is made in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var IfcId_Copy = this.IfcId.IfcIdCopy(map);
			var MappedTo_Copy = this.MappedTo.IfcIdCopy(map);
			var Colours_Copy = this.Colours.IfcIdCopy(map);
			new IfcIndexedColourMap(other, IfcId_Copy, MappedTo_Copy, this.Opacity, Colours_Copy, this.ColourIndex);
		}

		/// <summary>
		/// With no GlobalId or OwnerHistory, data equality reduces to content equality.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (item is not IfcIndexedColourMap item_)
			{
				return false;
			}
			return this.MappedTo == item_.MappedTo &&
				this.Opacity == item_.Opacity &&
				this.Colours == item_.Colours &&
				this.ColourIndex.ContentEquals(item_.ColourIndex);
		}

		private static uint ComputeContentHash(Entry<IfcId> mappedTo_1 , Entry<double> opacity_2 , Entry<IfcId> colours_3 , Entry<ReadOnlyCollection<int>> colourIndex_4)
		{
			Crc32 h = new Crc32();
			ImportIO.Add(h, mappedTo_1);
			ImportIO.Add(h, opacity_2);
			ImportIO.Add(h, colours_3);
			h.Add(colourIndex_4);
			return h.Inverse;
		}

		/// <summary>
		/// MappedTo is returned only when it holds a non-null id; otherwise the sequence is empty.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (MappedTo.Data == DataEntry.Value && this.MappedTo.Value.IsNull == false)
			{
				return new[]{ MappedTo .Value };
			}
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Crc32();
			// When hashed as an add-on, the MappedTo reference is left out and the other
			// attributes are hashed as usual.
			if (false == callAsAddOn) { h.AddDeepHash(this.Database,this.MappedTo, addOns); }
			// Opacity and ColourIndex hold no references, so they are hashed by value.
			ImportIO.Add(h, this.Opacity);
			h.AddDeepHash(this.Database,this.Colours, addOns);
			h.Add(this.ColourIndex);
			var addOnTo = addOns != null && addOns.TryGetValue(this.IfcId, out var addOns_thisAddOnTo) ? addOns_thisAddOnTo : null;
			h.Add(SharedDeepComparison.DeepHashExpressSet(this.Database,addOnTo, addOns, true));
			return h.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is not IfcIndexedColourMap item_) return false;
			// Skips MappedTo under the same callAsAddOn condition as DeepHash, keeping equality
			// and hashing consistent.
			if (false == callAsAddOn) { if (false == ImportDeepComparison.DeepEquals(this.Database,this.MappedTo, thisAddOns, item_.Database, item_.MappedTo, itemAddOns)) return false; }
			if (this.Opacity != item_.Opacity) return false;
			if (false == ImportDeepComparison.DeepEquals(this.Database,this.Colours, thisAddOns, item_.Database, item_.Colours, itemAddOns)) return false;
			if (false == this.ColourIndex.ContentEquals(item_.ColourIndex)) return false;
			var thisAddOnTo = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOns_thisAddOnTo) ? thisAddOns_thisAddOnTo : null;
			var itemAddOnTo = itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out var itemAddOns_itemAddOnTo) ? itemAddOns_itemAddOnTo : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database,thisAddOnTo, thisAddOns, item_.Database, itemAddOnTo, itemAddOns, true);
		}
	} // class IfcIndexedColourMap
} // namespace NotIfc.Ifc4x3Add2
