using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Holds seven integer exponents and refers to no other entity, so copying, hashing and
    /// comparing never resolve references.
    /// </summary>
    public sealed class IfcDimensionalExponents : IfcBase
    {
        /// <summary>The XML schema name of this entity.</summary>
		public override IfcClassId ClassId() => IfcClassId.IfcDimensionalExponents;

        /// <summary>The length exponent according to SI definition.</summary>
        public readonly Entry<int> LengthExponent;
        /// <summary>The mass exponent according to SI definition.</summary>
        public readonly Entry<int> MassExponent;
        /// <summary>The time exponent according to SI definition.</summary>
        public readonly Entry<int> TimeExponent;
        /// <summary>The electric current exponent according to SI definition.</summary>
        public readonly Entry<int> ElectricCurrentExponent;
        /// <summary>The thermodynamic temperature exponent according to SI definition.</summary>
        public readonly Entry<int> ThermodynamicTemperatureExponent;
        /// <summary>The amount of substance exponent according to SI definition.</summary>
        public readonly Entry<int> AmountOfSubstanceExponent;
        /// <summary>The luminous intensity exponent according to SI definition.</summary>
        public readonly Entry<int> LuminousIntensityExponent;

        /// <summary>Constructs an IfcDimensionalExponents, assigns it an IfcId, adds it to the database and appends it to the file.</summary>
		public IfcDimensionalExponents(IfcDatabase database, IfcId id, Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7
			) : this( database, id, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7
				, ComputeContentHash(lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7) )
		{
			// The object is complete before it is registered, because the hash is produced in the
			// chained constructor.
			AddToDatabase();
		}

        /// <summary>
        /// This constructor does not register the object, which lets Spawn build an unregistered
        /// probe with a null database.
        /// </summary>
        private IfcDimensionalExponents(IfcDatabase database, IfcId id, Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7
			, uint contentHash
            ) : base(database, id, contentHash)
		{
			LengthExponent = lengthExponent_1;
			MassExponent = massExponent_2;
			TimeExponent = timeExponent_3;
			ElectricCurrentExponent = electricCurrentExponent_4;
			ThermodynamicTemperatureExponent = thermodynamicTemperatureExponent_5;
			AmountOfSubstanceExponent = amountOfSubstanceExponent_6;
			LuminousIntensityExponent = luminousIntensityExponent_7;
		}

        /// <summary>Constructs an IfcDimensionalExponents, assigns it a temporary IfcId, adds it to the database and appends it to the file.</summary>
		public static IfcDimensionalExponents Spawn(IfcDatabase db, Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7
			)
		{
			// One hash serves both the lookup and the stored object, so they are matched under the
			// same key.
			var c = ComputeContentHash(lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7);
			// Don't add this temporary id to the database:
			var existing = db.ExistingIfcId(new IfcDimensionalExponents(null, IfcId.Null, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7, c));
			// If several stored records have equal content, the one with the lowest id is
			// returned, so results are stable across calls.
			if (existing != null)
				return (IfcDimensionalExponents)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The id is one past the current maximum. For example, a maximum of 100 gives 101.
			var uniqueObject = new IfcDimensionalExponents(db, new IfcId(db.MaxIfcId()+1), lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7
			, c);
			uniqueObject.AddToDatabase();
			return uniqueObject;
		}

        /// <summary>Static method used to convert data from a file into a new IfcDimensionalExponents. Returns true if data was correct.</summary>
		public static (bool, IfcBase) TryDimensionalExponentsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool success = true;
			// Each argument may be missing from a short line and is then read as "$", meaning
			// unset, not as an error.
			string s0 = 0 < data.Count ? data[0]:"$";
			if(!ImportIO.TryFromIfcString(s0, out Entry<int> lengthExponent_1))
			{
				// A bad value is reported and stored as unset while the remaining exponents are
				// still parsed, so one bad field does not discard the others.
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionalExponents "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from "+s0);
				// The 0 is only a placeholder. Because the entry is marked unset, it is not the
				// same as an explicit exponent of 0.
				lengthExponent_1 = new Entry<int>(DataEntry.Null, 0);
			}
			string s1 = 1 < data.Count ? data[1]:"$";
			if(!ImportIO.TryFromIfcString(s1, out Entry<int> massExponent_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionalExponents "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from "+s1);
				massExponent_2 = new Entry<int>(DataEntry.Null, 0);
			}
			string s2 = 2 < data.Count ? data[2]:"$";
			if(!ImportIO.TryFromIfcString(s2, out Entry<int> timeExponent_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionalExponents "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from "+s2);
				timeExponent_3 = new Entry<int>(DataEntry.Null, 0);
			}
			string s3 = 3 < data.Count ? data[3]:"$";
			if(!ImportIO.TryFromIfcString(s3, out Entry<int> electricCurrentExponent_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionalExponents "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from "+s3);
				electricCurrentExponent_4 = new Entry<int>(DataEntry.Null, 0);
			}
			string s4 = 4 < data.Count ? data[4]:"$";
			if(!ImportIO.TryFromIfcString(s4, out Entry<int> thermodynamicTemperatureExponent_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionalExponents "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from "+s4);
				thermodynamicTemperatureExponent_5 = new Entry<int>(DataEntry.Null, 0);
			}
			string s5 = 5 < data.Count ? data[5]:"$";
			if(!ImportIO.TryFromIfcString(s5, out Entry<int> amountOfSubstanceExponent_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionalExponents "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from "+s5);
				amountOfSubstanceExponent_6 = new Entry<int>(DataEntry.Null, 0);
			}
			string s6 = 6 < data.Count ? data[6]:"$";
			if(!ImportIO.TryFromIfcString(s6, out Entry<int> luminousIntensityExponent_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDimensionalExponents "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from "+s6);
				luminousIntensityExponent_7 = new Entry<int>(DataEntry.Null, 0);
			}
			return (success, new IfcDimensionalExponents(database, id, lengthExponent_1, massExponent_2, timeExponent_3, electricCurrentExponent_4, thermodynamicTemperatureExponent_5, amountOfSubstanceExponent_6, luminousIntensityExponent_7));
		}

        /// <summary>Print the IfcDimensionalExponents to an string, does not contain linebreaks.</summary>
		public override string ToString()
		{
			// Output order must match the parse order: length, mass, time, current, temperature,
			// substance, luminous intensity.
			return ImportIO.ToIfcString(IfcId)+"= IFCDIMENSIONALEXPONENTS("
				+ImportIO.ToIfcString( LengthExponent )+","
				+ImportIO.ToIfcString( MassExponent )+","
				+ImportIO.ToIfcString( TimeExponent )+","
				+ImportIO.ToIfcString( ElectricCurrentExponent )+","
				+ImportIO.ToIfcString( ThermodynamicTemperatureExponent )+","
				+ImportIO.ToIfcString( AmountOfSubstanceExponent )+","
				+ImportIO.ToIfcString( LuminousIntensityExponent )+");";
		}

        /// <summary>Enumerates over all other entities that are referenced by this entity, could contain doublets</summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// None of the attributes is a reference, so there is nothing to yield.
			return Enumerable.Empty<IfcId>();
		}

        /// <summary>Create a copy of this entity, using null as a proxy for missing data entries. Update all references using a remapping list, add the copy to the other databse</summary>
        /// <param name="map">a mapping from IfcIds in this data to that in the other database. Used to update references to point to the copied entity</param>
        /// <param name="other">The database to which the copy will belong</param>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			var newIfcId = this.IfcId.IfcIdCopy(map);
			// All exponents are copied unchanged because they hold no ids. Only the object's own
			// id is remapped.
			_ = new IfcDimensionalExponents(other, newIfcId, this.LengthExponent, this.MassExponent, this.TimeExponent, this.ElectricCurrentExponent, this.ThermodynamicTemperatureExponent, this.AmountOfSubstanceExponent, this.LuminousIntensityExponent);
		}

        /// <summary>Compare to another IfcBase-object, including IfcIds.</summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>Compare to another IfcBase-object, not including IfcIds.</summary>
		public override bool SameContent(IIfcBase item)
		{
			// All seven exponents must match, including whether each one is set.
			if(item is IfcDimensionalExponents s)
				if(this.LengthExponent == s.LengthExponent)
				if(this.MassExponent == s.MassExponent)
				if(this.TimeExponent == s.TimeExponent)
				if(this.ElectricCurrentExponent == s.ElectricCurrentExponent)
				if(this.ThermodynamicTemperatureExponent == s.ThermodynamicTemperatureExponent)
				if(this.AmountOfSubstanceExponent == s.AmountOfSubstanceExponent)
				if(this.LuminousIntensityExponent == s.LuminousIntensityExponent)
			return true;
			return false;
		}

        /// <summary>
        /// Exponents are hashed in fixed attribute order, so swapping two values, for example
        /// length 1 and mass 0 versus length 0 and mass 1, gives different hashes.
        /// </summary>
        static uint ComputeContentHash( Entry<int> lengthExponent_1, Entry<int> massExponent_2, Entry<int> timeExponent_3, Entry<int> electricCurrentExponent_4, Entry<int> thermodynamicTemperatureExponent_5, Entry<int> amountOfSubstanceExponent_6, Entry<int> luminousIntensityExponent_7
        )
		{
			var hash = new Crc32();
			hash.Add(lengthExponent_1);
			hash.Add(massExponent_2);
			hash.Add(timeExponent_3);
			hash.Add(electricCurrentExponent_4);
			hash.Add(thermodynamicTemperatureExponent_5);
			hash.Add(amountOfSubstanceExponent_6);
			hash.Add(luminousIntensityExponent_7);
			return hash.Inverse;
		}

        /// <summary>Break all references to other entities. Needed to allow deconstruction of database objects.</summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>Hash containing all the attributes but no secondary references.</summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn            ) {
            // No reference resolution is needed here. The exponents are hashed directly, in the
            // same order as the content hash.
            var hash = new Crc32();
			hash.Add(LengthExponent);
			hash.Add(MassExponent);
			hash.Add(TimeExponent);
			hash.Add(ElectricCurrentExponent);
			hash.Add(ThermodynamicTemperatureExponent);
			hash.Add(AmountOfSubstanceExponent);
			hash.Add(LuminousIntensityExponent);
			// An id with no entry in addOns, or a null dictionary, is passed on as null rather
			// than as an empty list.
			var _addOns = (addOns is null || !addOns.TryGetValue(IfcId,out var val) ? null : val);
	        hash.Add(SharedDeepComparison.DeepHashExpressSet(Database,_addOns,addOns,true));
            return hash.Inverse;
        }
        /// <summary>Compare the content of two entities in different databases. Generally, this function should only be used when both a and b have non-null Database references.</summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn            ) {
            if(item is null) return false;
	        if(!(item is IfcDimensionalExponents o)) return false;
			// Exponents are compared by value, including their set or unset state. No database
			// lookup is needed.
			if(this.LengthExponent != o.LengthExponent ) return false;
			if(this.MassExponent != o.MassExponent ) return false;
			if(this.TimeExponent != o.TimeExponent ) return false;
			if(this.ElectricCurrentExponent != o.ElectricCurrentExponent ) return false;
			if(this.ThermodynamicTemperatureExponent != o.ThermodynamicTemperatureExponent ) return false;
			if(this.AmountOfSubstanceExponent != o.AmountOfSubstanceExponent ) return false;
			if(this.LuminousIntensityExponent != o.LuminousIntensityExponent ) return false;
	        var _thisAddOns = (thisAddOns is null || !thisAddOns.TryGetValue(IfcId,out var tval) ? null : tval);
	        var _itemAddOns = (itemAddOns is null || !itemAddOns.TryGetValue(o .IfcId, out var ival) ? null : ival);
            // Once every exponent matches, the result depends on the add-ons attached to each
            // side.
            return SharedDeepComparison.DeepEqualsExpressSet ( Database, _thisAddOns, thisAddOns, o.Database, _itemAddOns, itemAddOns, true );
        }
    }
}
