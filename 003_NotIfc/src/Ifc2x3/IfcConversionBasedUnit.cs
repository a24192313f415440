/*
 * Represents an IFC2x3 unit that is defined by a name and a reference to a conversion factor
 * record, stored in an IfcDatabase and exposed through IConversionBasedUnit. UnitName, BaseUnit
 * and Prefactor resolve the stored ids through the database on each read. They follow
 * ConversionFactor to an IfcMeasureWithUnit and from there to its unit and value records. Spawn
 * reuses an equal record already in the database when one exists and otherwise adds a new one,
 * while the parser and AddCopyTo add through the public constructor. Records carry no GlobalId, so
 * SameData and SameContent apply the same test.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using Convert = System.Convert;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// A unit of measure that differs from its base unit of measure due to a fixed conversion factor. For example, the unit 'FOOT' is a conversion based unit with the length unit as its base unit and 0.3048 as the conversion factor.
	/// </summary>
	public sealed class IfcConversionBasedUnit : IfcNamedUnit, IConversionBasedUnit
	{
		/// <summary>
		/// Id of the record holding the unit's name text; UnitName reads it through
		/// Database.GetString.
		/// </summary>
		public readonly Entry<IfcId> Name;
		/// <summary>
		/// Id of an IfcMeasureWithUnit record; BaseUnit and Prefactor return null when it is unset
		/// or refers to a record of another type.
		/// </summary>
		public readonly Entry<IfcId> ConversionFactor;

		public override IfcClassId ClassId() { return IfcClassId.IfcConversionBasedUnit; }

		#region IConversionBasedUnit

		public string UnitName
		{
			get
			{
				// An unset Name gives null rather than an empty string.
				if (Name.Data != DataEntry.Value) return null;
				return Database.GetString(Name.Value);
			}
		}

		/// <summary>
		/// Returns null at the first broken step: an unset factor, a factor that is not an
		/// IfcMeasureWithUnit, an unset unit component, or a unit record that is not an INamedUnit.
		/// </summary>
		public INamedUnit BaseUnit
		{
			get
			{
				if (ConversionFactor.Data != DataEntry.Value) return null;
				if (!(Database.GetObject(ConversionFactor.Value) is IfcMeasureWithUnit measureWithUnit)) return null;
				if (measureWithUnit.UnitComponent.Data != DataEntry.Value) return null;
				return Database.GetObject(measureWithUnit.UnitComponent.Value) as INamedUnit;
			}
		}

		/// <summary>
		/// Follows the same chain as BaseUnit but ends at the value component, which must be an
		/// IReal to be returned.
		/// </summary>
		public IReal Prefactor
		{
			get
			{
				if (ConversionFactor.Data != DataEntry.Value) return null;
				if (!(Database.GetObject(ConversionFactor.Value) is IfcMeasureWithUnit measureWithUnit)) return null;
				if (measureWithUnit.ValueComponent.Data != DataEntry.Value) return null;
				return Database.GetObject(measureWithUnit.ValueComponent.Value) as IReal;
			}
		}

		public double Offset { get { return 0; } }

		#endregion

		/// <summary>
		/// Hashes all four attributes, including Dimensions and UnitType from the base, then
		/// registers the object.
		/// </summary>
		public IfcConversionBasedUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4)
			: this(database, id, dimensions_1, unitType_2, name_3, conversionFactor_4, ComputeContentHash(dimensions_1, unitType_2, name_3, conversionFactor_4))
		{ AddToDatabase(); }

		/// <summary>
		/// Builds without registering; Spawn uses it both for a detached probe and for a record it
		/// registers itself.
		/// </summary>
		private IfcConversionBasedUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4, uint contentHash)
			: base(database, id, dimensions_1, unitType_2, contentHash)
		{
			this.Name = name_3;
			this.ConversionFactor = conversionFactor_4;
		}

		public static IfcConversionBasedUnit Spawn(IfcDatabase db, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4)
		{
			uint contentHash = ComputeContentHash(dimensions_1, unitType_2, name_3, conversionFactor_4);
			// The probe has a null database and a null id and is never added; it only carries the
			// hash and attributes for ExistingIfcId to match against.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcConversionBasedUnit(null, NotIfc.IfcId.Null, dimensions_1, unitType_2, name_3, conversionFactor_4, contentHash));
			// When several equal records exist, the one with the smallest id is returned, e.g. ids
			// 12 and 7 give 7.
			if (existing != null) return (IfcConversionBasedUnit)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// Otherwise a new record takes the id one above the current maximum and is added
			// explicitly, since the private constructor does not add it.
			var e = new IfcConversionBasedUnit(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, name_3, conversionFactor_4, contentHash);
			e.AddToDatabase();
			return e;
		}

		/// <summary>
		/// Attributes start at index 0; each failure is logged, replaced by a null entry and clears
		/// good, and the record is still built and added.
		/// </summary>
		public static (bool good, IfcBase value) TryConversionBasedUnitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool good_4 = true;

			string s;
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> dimensions_1))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				dimensions_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcUnitEnum> unitType_2))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnit " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcUnitEnum> from " + s);
				unitType_2 = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
			}

			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> conversionFactor_4))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				conversionFactor_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			return (good_4, new IfcConversionBasedUnit(database, id, dimensions_1, unitType_2, name_3, conversionFactor_4));
		}

		/// <summary>
		/// Name is written through the database with SelectToIfcString, while the other attributes
		/// are written directly.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCCONVERSIONBASEDUNIT(" + Dimensions.ToIfcString() + "," + UnitType.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + ConversionFactor.ToIfcString() + ");"; }

		/// <summary>
		/// Yields the base ids, then Name and ConversionFactor only when each holds a value that is
		/// not a null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId r in base.ReferencedIfcIds()) yield return r;
			if (Name.Data == DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;
			if (ConversionFactor.Data == DataEntry.Value && !ConversionFactor.Value.IsNull) yield return ConversionFactor.Value;
		}

		/// <summary>
		/// UnitType is an enum and is copied as is; the three id attributes and the record's own id
		/// are remapped through map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newIfcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> newDimensions_1 = Dimensions.IfcIdCopy(map);
			Entry<IfcId> newName_3 = Name.IfcIdCopy(map);
			Entry<IfcId> newConversionFactor_4 = ConversionFactor.IfcIdCopy(map);
			new IfcConversionBasedUnit(other, newIfcId, newDimensions_1, UnitType, newName_3, newConversionFactor_4);
		}

		/// <summary>
		/// With no GlobalId or OwnerHistory on this type, shallow equality reduces to content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcConversionBasedUnit that)) return false;
			if (Dimensions != that.Dimensions) return false;
			if (UnitType != that.UnitType) return false;
			if (Name != that.Name) return false;
			if (ConversionFactor != that.ConversionFactor) return false;
			return true;
		}

		/// <summary>
		/// UnitType adds its tag byte and, when set, its value byte, so an unset UnitType adds one
		/// byte and a set one adds two.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, Entry<IfcId> conversionFactor_4)
		{
			Crc32 crc = new Crc32();
			crc.Add(dimensions_1);
			crc.Add((byte)unitType_2.Data);
			if (unitType_2.Data == DataEntry.Value) crc.Add((byte)unitType_2.Value);
			crc.Add(name_3);
			crc.Add(conversionFactor_4);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Dimensions, Name and ConversionFactor go to AddDeepHash with the database, while
		/// UnitType is hashed directly as in ComputeContentHash; the ids that addOns lists under
		/// this record are mixed in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Dimensions, addOns);
			crc.Add((byte)UnitType.Data);
			if (UnitType.Data == DataEntry.Value) crc.Add((byte)UnitType.Value);
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, ConversionFactor, addOns);
			List<IfcId> hasStyles = addOns is null ? null : addOns.TryGetValue(IfcId, out hasStyles) ? hasStyles : null;
			crc.Add(Database.DeepHashExpressSet(hasStyles, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash, resolving each side in its own database and comparing the add-on lists
		/// found under both ids last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcConversionBasedUnit that)) return false;
			if (!Database.DeepEquals(Dimensions, thisAddOns, that.Database, that.Dimensions, itemAddOns)) return false;
			if (UnitType != that.UnitType) return false;
			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(ConversionFactor, thisAddOns, that.Database, that.ConversionFactor, itemAddOns)) return false;
			List<IfcId> thisHasStyles = thisAddOns is null ? null : thisAddOns.TryGetValue(IfcId, out thisHasStyles) ? thisHasStyles : null;
			List<IfcId> hasStyles = itemAddOns is null ? null : itemAddOns.TryGetValue(that.IfcId, out hasStyles) ? hasStyles : null;
			return Database.DeepEqualsExpressSet(thisHasStyles, thisAddOns, that.Database, hasStyles, itemAddOns, true);
		}
	}
}
