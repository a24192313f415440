using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDerivedUnitElement : IfcBase
    {
        /// <summary>The XML schema name of this entity.</summary>
		public override IfcClassId ClassId() => IfcClassId.IfcDerivedUnitElement;

        /// <summary>Reference to the unit that is used to create the derived unit element based on its exponential that is defined in the Exponent attribute.</summary>
        public readonly Entry<IfcId> Unit;
        /// <summary>Defines the exponential value of the associated single unit used to create the derived unit.</summary>
        public readonly Entry<int> Exponent;

        /// <summary>Constructs an IfcDerivedUnitElement, assigns it an IfcId, adds it to the database and appends it to the file.</summary>
		public IfcDerivedUnitElement(IfcDatabase database, IfcId id, Entry<IfcId> unit_1, Entry<int> exponent_2
			) : this( database, id, unit_1, exponent_2
				, ComputeContentHash(unit_1, exponent_2) )
		{
			// The content hash is computed in the chained constructor, so the object is complete
			// before it is registered in the database.
			AddToDatabase();
		}

        /// <summary>
        /// This constructor never registers the object, which lets Spawn use it as an unregistered
        /// duplicate probe.
        /// </summary>
        private IfcDerivedUnitElement(IfcDatabase database, IfcId id, Entry<IfcId> unit_1, Entry<int> exponent_2
			, uint contentHash
            ) : base(database, id, contentHash)
		{
			Unit = unit_1;
			Exponent = exponent_2;
		}

        /// <summary>Constructs an IfcDerivedUnitElement, assigns it a temporary IfcId, adds it to the database and appends it to the file.</summary>
		public static IfcDerivedUnitElement Spawn(IfcDatabase db, Entry<IfcId> unit_1, Entry<int> exponent_2
			)
		{
			var c = ComputeContentHash(unit_1, exponent_2);
			// Don't add this temporary id to the database:
			var existing = db.ExistingIfcId(new IfcDerivedUnitElement(null, IfcId.Null, unit_1, exponent_2, c));
			// The lowest matching id wins, so deduplication picks the same record every time.
			if (existing != null)
				return (IfcDerivedUnitElement)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The new id is one past the current maximum. For example, if the maximum is 9, the
			// new object gets 10.
			var uniqueObject = new IfcDerivedUnitElement(db, new IfcId(db.MaxIfcId()+1), unit_1, exponent_2
			, c);
			uniqueObject.AddToDatabase();
			return uniqueObject;
		}

        /// <summary>Static method used to convert data from a file into a new IfcDerivedUnitElement. Returns true if data was correct.</summary>
		public static (bool, IfcBase) TryDerivedUnitElementFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool success = true;
			// A missing trailing argument becomes "$" and parses as unset instead of going out of
			// range.
			string s0 = 0 < data.Count ? data[0]:"$";
			if(!ImportIO.TryFromIfcString(s0, out Entry<IfcId> unit_1))
			{
				// The object is still built and registered even when parsing fails. Only the flag
				// reports the failure.
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDerivedUnitElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s0);
				unit_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string s1 = 1 < data.Count ? data[1]:"$";
			if(!ImportIO.TryFromIfcString(s1, out Entry<int> exponent_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDerivedUnitElement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<int> from "+s1);
				// A failed exponent is stored as unset with a placeholder of 0. The Data state,
				// not the value, tells it apart from a real exponent of 0.
				exponent_2 = new Entry<int>(DataEntry.Null, 0);
			}
			return (success, new IfcDerivedUnitElement(database, id, unit_1, exponent_2));
		}

        /// <summary>Print the IfcDerivedUnitElement to an string, does not contain linebreaks.</summary>
		public override string ToString()
		{
			// Unit is written by reference id and Exponent as an integer, in the same order the
			// parser reads them.
			return ImportIO.ToIfcString(IfcId)+"= IFCDERIVEDUNITELEMENT("
				+ImportIO.ToIfcString( Unit )+","
				+ImportIO.ToIfcString( Exponent )+");";
		}

        /// <summary>Enumerates over all other entities that are referenced by this entity, could contain doublets</summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if(Unit.Data == DataEntry.Value)
			{ var x = Unit.Value; if(!x .IsNull) yield return Unit.Value; }
		}

        /// <summary>Create a copy of this entity, using null as a proxy for missing data entries. Update all references using a remapping list, add the copy to the other databse</summary>
        /// <param name="map">a mapping from IfcIds in this data to that in the other database. Used to update references to point to the copied entity</param>
        /// <param name="other">The database to which the copy will belong</param>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			var newIfcId = this.IfcId.IfcIdCopy(map);
			var newUnit_1 = ImportExtensions.IfcIdCopy( Unit,map);
			// Exponent holds no reference, so only Unit and the object's own id are remapped.
			_ = new IfcDerivedUnitElement(other, newIfcId, newUnit_1, this.Exponent);
		}

        /// <summary>Compare to another IfcBase-object, including IfcIds.</summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>Compare to another IfcBase-object, not including IfcIds.</summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcDerivedUnitElement s)
				if(this.Unit == s.Unit)
				if(this.Exponent == s.Exponent)
			return true;
			return false;
		}

        /// <summary>
        /// These inputs must match what SameContent compares so that Spawn finds exact duplicates.
        /// </summary>
        static uint ComputeContentHash( Entry<IfcId> unit_1, Entry<int> exponent_2
        )
		{
			var hash = new Crc32();
			hash.Add(unit_1);
			hash.Add(exponent_2);
			return hash.Inverse;
		}

        /// <summary>Break all references to other entities. Needed to allow deconstruction of database objects.</summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>Hash containing all the attributes but no secondary references.</summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn            ) {
            var hash = new Crc32();
			// Unit is hashed by resolving what it refers to rather than by its raw id, so equal
			// content in different databases hashes the same.
			ImportDeepComparison.AddDeepHash(hash, Database, Unit,addOns);
			hash.Add(Exponent);
			var _addOns = (addOns is null || !addOns.TryGetValue(IfcId,out var val) ? null : val);
	        // The add-ons attached to this id are folded in, so equal attributes with different
	        // add-ons hash differently.
	        hash.Add(SharedDeepComparison.DeepHashExpressSet(Database,_addOns,addOns,true));
            return hash.Inverse;
        }
        /// <summary>Compare the content of two entities in different databases. Generally, this function should only be used when both a and b have non-null Database references.</summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn            ) {
            if(item is null) return false;
	        if(!(item is IfcDerivedUnitElement o)) return false;
			if(!ImportDeepComparison.DeepEquals( Database, Unit, thisAddOns, o.Database, o.Unit, itemAddOns)) return false;
			// Exponent is compared by value, including its set or unset state.
			if(this.Exponent != o.Exponent ) return false;
	        var _thisAddOns = (thisAddOns is null || !thisAddOns.TryGetValue(IfcId,out var tval) ? null : tval);
	        var _itemAddOns = (itemAddOns is null || !itemAddOns.TryGetValue(o .IfcId, out var ival) ? null : ival);
            // After the attributes match, equality rests on the attached add-ons.
            return SharedDeepComparison.DeepEqualsExpressSet ( Database, _thisAddOns, thisAddOns, o.Database, _itemAddOns, itemAddOns, true );
        }
    }
}
