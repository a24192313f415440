/*
 * Represents an IFC surface reinforcement area: a Name reference, two lists of doubles and one
 * double. Spawn reuses an entity with equal content, import parses the four positions, and
 * AddCopyTo copies the entity into another database. Every path stores a CRC32 content hash and
 * registers the instance. Name is the only attribute that refers to another entity. The numeric
 * attributes are hashed and compared by value in both the shallow and the deep methods, and only
 * Name and the add-on list go through the deep comparison helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;



namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSurfaceReinforcementArea : IfcStructuralLoadOrResult
	{
		/// <summary>
		/// The two list fields hold doubles rather than references, so ReferencedIfcIds and
		/// AddCopyTo leave them untouched.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<double>> SurfaceReinforcement1;
		public readonly Entry<ReadOnlyCollection<double>> SurfaceReinforcement2;
		public readonly Entry<double> ShearReinforcement;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSurfaceReinforcementArea;
		}

		/// <summary>
		/// Registers the new instance through AddToDatabase after the content hash of the four
		/// entries has been computed.
		/// </summary>
		public IfcSurfaceReinforcementArea(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2, Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3, Entry<double> shearReinforcement_4)
			: this(database, id, name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4, ComputeContentHash(name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This overload does not call AddToDatabase. Spawn builds its lookup probe and its new
		/// instance through it and registers the new instance itself.
		/// </summary>
		private IfcSurfaceReinforcementArea(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2, Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3, Entry<double> shearReinforcement_4, uint contentHash)
			: base(database, id, name_1, contentHash)
		{
			this.SurfaceReinforcement1 = surfaceReinforcement1_2;
			this.SurfaceReinforcement2 = surfaceReinforcement2_3;
			this.ShearReinforcement = shearReinforcement_4;
		}

		public static IfcSurfaceReinforcementArea Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2, Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3, Entry<double> shearReinforcement_4)
		{
			var contentHash = ComputeContentHash(name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4);

			// The probe has a null database and IfcId.Null. It exists only so ExistingIfcId can
			// match its content and hash.
			var existing = db.ExistingIfcId(new IfcSurfaceReinforcementArea(null, IfcId.Null, name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4, contentHash));
			if (existing != null)
			{
				// With several matches, the lowest id is returned.
				return (IfcSurfaceReinforcementArea)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}

			// The new id is one above the current maximum, so 12 becomes 13.
			var result = new IfcSurfaceReinforcementArea(db, new IfcId(db.MaxIfcId() + 1), name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// A missing position reads as "$". A failed parse logs an error, clears ok and substitutes
		/// a Null entry: an empty double collection for the lists and 0.0 for the shear value. The
		/// entity is still created and registered. Positions past the fourth are ignored.
		/// </summary>
		public static (bool, IfcBase) TrySurfaceReinforcementAreaFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> Data)
		{
			string data;
			var ok = true;

			data = 0 < Data.Count ? Data[0] : "$";
			// Name is parsed as a plain entity reference here, although it is written back out
			// with SelectToIfcString.
			if (!ImportIO.TryFromIfcString(data, out Entry<IfcId> name_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceReinforcementArea " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			data = 1 < Data.Count ? Data[1] : "$";
			if (!ImportIO.TryFromIfcString(data, out Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceReinforcementArea " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + data);
				surfaceReinforcement1_2 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
			}

			data = 2 < Data.Count ? Data[2] : "$";
			if (!ImportIO.TryFromIfcString(data, out Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceReinforcementArea " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + data);
				surfaceReinforcement2_3 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
			}

			data = 3 < Data.Count ? Data[3] : "$";
			if (!ImportIO.TryFromIfcString(data, out Entry<double> shearReinforcement_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcSurfaceReinforcementArea " + id.ToIfcString() + " : Cannot parse Entry<double> from " + data);
				shearReinforcement_4 = new Entry<double>(DataEntry.Null, 0.0);
			}

			return (ok, new IfcSurfaceReinforcementArea(database, id, name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4));
		}

		public override string ToString()
		{
			// The attributes are written in declaration order. Name goes through SelectToIfcString
			// with the database, and the numeric entries are written directly.
			return this.IfcId.ToIfcString() + "= IFCSURFACEREINFORCEMENTAREA(" +
				Name.SelectToIfcString(Database) + ","+
				SurfaceReinforcement1.ToIfcString() + ","+
				SurfaceReinforcement2.ToIfcString() + ","+
				ShearReinforcement.ToIfcString() + ");";
		}

		/// <summary>
		/// The three numeric attributes add no references, so the base's list is returned
		/// unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			// Only Name needs remapping through map. The numeric entries are passed to the copy
			// unchanged.
			var new_Name = ImportExtensions.IfcIdCopy(Name, map);

			new IfcSurfaceReinforcementArea(other, id, new_Name, SurfaceReinforcement1, SurfaceReinforcement2, ShearReinforcement);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		override public bool SameContent(IIfcBase item)
		{
			// The lists are compared with ContentEquals and not ==, while Name and
			// ShearReinforcement use ==.
			if (item != null &&
				item is IfcSurfaceReinforcementArea sameData_item &&
				Name == sameData_item.Name &&
				SurfaceReinforcement1.ContentEquals( sameData_item.SurfaceReinforcement1) &&
				SurfaceReinforcement2.ContentEquals( sameData_item.SurfaceReinforcement2) &&
				ShearReinforcement == sameData_item.ShearReinforcement)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// The four entries are added in attribute order. The lists go through ImportExtensions.Add
		/// and the scalars through ImportIO.Add, matching what DeepHash uses for the numeric
		/// fields.
		/// </summary>
		static private uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2, Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3, Entry<double> shearReinforcement_4)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_1);
			ImportExtensions.Add(crc32, surfaceReinforcement1_2);
			ImportExtensions.Add(crc32, surfaceReinforcement2_3);
			ImportIO.Add(crc32, shearReinforcement_4);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Only Name is hashed by following its target. The numeric fields are hashed directly, as
		/// in ComputeContentHash. The add-on list stored under this id, or null, is then folded in.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();

			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportExtensions.Add(crc32, SurfaceReinforcement1);
			ImportExtensions.Add(crc32, SurfaceReinforcement2);
			ImportIO.Add(crc32, ShearReinforcement);

			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;

			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Name is checked deeply, the lists with ContentEquals and the shear value with ==,
		/// returning false at the first mismatch. The add-on lists of both sides are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}

			if (!(item is IfcSurfaceReinforcementArea i))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
			{
				return false;
			}

			if (!ImportExtensions.ContentEquals(SurfaceReinforcement1, i.SurfaceReinforcement1))
			{
				return false;
			}

			if (!ImportExtensions.ContentEquals(SurfaceReinforcement2, i.SurfaceReinforcement2))
			{
				return false;
			}

			if (!(ShearReinforcement == i.ShearReinforcement))
			{
				return false;
			}

			// A null map or a missing key yields null for that side before the add-on lists are
			// compared.
			var listA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
			var listB = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> thatList) ? thatList : null;

			return SharedDeepComparison.DeepEqualsExpressSet(Database, listA, thisAddOns, i.Database, listB, itemAddOns, true);
		}
	}
}
