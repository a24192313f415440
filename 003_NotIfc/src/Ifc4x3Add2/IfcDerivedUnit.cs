using Obtevia;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDerivedUnit : IfcBase, IIfcUnit, IDerivedUnit, IUnit
    {
        /// <summary>The XML schema name of this entity.</summary>
		public override IfcClassId ClassId() => IfcClassId.IfcDerivedUnit;

        /// <summary>The actual units, see IfcDerivedUnitElement</summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Elements;
        /// <summary>
        /// Elements that do not resolve to an IfcDerivedUnitElement are dropped by OfType, so the
        /// sequence can be shorter than Elements. A part whose Unit is unset or not an INamedUnit
        /// yields a null unit, and an unset Exponent yields 0. When Elements is not set at all the
        /// result is empty.
        /// </summary>
        public IEnumerable<(INamedUnit, int)> UnitElements => Elements.Data == DataEntry.Value ? Elements.Value.Select(_ => Database.GetObject(_)).OfType<IfcDerivedUnitElement>().Select(e => (e.Unit.Data == DataEntry.Value ? Database.GetObject(e.Unit.Value) as INamedUnit : null, e.Exponent.Data == DataEntry.Value ? e.Exponent.Value : 0)) : Array.Empty< (INamedUnit, int)>();

        public readonly Entry<IfcDerivedUnitEnum> UnitType;
        /// <summary>
        /// An unset UnitType reads as IfcDerivedUnitEnum.NULL, so callers cannot tell an explicit
        /// NULL from a missing value.
        /// </summary>
        public Obtevia.Units.IfcDerivedUnitEnum DerivedUnitType => UnitType.Data == DataEntry.Value ? UnitType.Value.Convert() : Obtevia.Units.IfcDerivedUnitEnum.NULL;

        public readonly Entry<IfcId> UserDefinedType;
        /// <summary>The name to be use for reporting the value in which the unit is used.</summary>
        public readonly Entry<IfcId> Name;

        /// <summary>Constructs an IfcDerivedUnit, assigns it an IfcId, adds it to the database and appends it to the file.</summary>
		public IfcDerivedUnit(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3, Entry<IfcId> name_4
			) : this( database, id, elements_1, unitType_2, userDefinedType_3, name_4
				, ComputeContentHash(elements_1, unitType_2, userDefinedType_3, name_4) )
		{
			// The content hash is computed in the chained constructor before this runs, so the
			// object is fully populated by the time it becomes visible in the database.
			AddToDatabase();
		}

        /// <summary>
        /// This constructor never registers the object, which lets Spawn build a probe with a null
        /// database to look for an existing duplicate.
        /// </summary>
        private IfcDerivedUnit(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3, Entry<IfcId> name_4
			, uint contentHash
            ) : base(database, id, contentHash)
		{
			Elements = elements_1;
			UnitType = unitType_2;
			UserDefinedType = userDefinedType_3;
			Name = name_4;
		}

        /// <summary>Constructs an IfcDerivedUnit, assigns it a temporary IfcId, adds it to the database and appends it to the file.</summary>
		public static IfcDerivedUnit Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3, Entry<IfcId> name_4
			)
		{
			// The hash is computed once and shared by the probe and the stored object, so both are
			// looked up under the same key.
			var c = ComputeContentHash(elements_1, unitType_2, userDefinedType_3, name_4);
			// Don't add this temporary id to the database:
			var existing = db.ExistingIfcId(new IfcDerivedUnit(null, IfcId.Null, elements_1, unitType_2, userDefinedType_3, name_4, c));
			// When several stored records match, the one with the smallest id is returned, so
			// repeated Spawn calls with equal content always give back the same object.
			if (existing != null)
				return (IfcDerivedUnit)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// New ids are one past the current maximum. For example, if the highest id is 41, the
			// new object gets 42.
			var uniqueObject = new IfcDerivedUnit(db, new IfcId(db.MaxIfcId()+1), elements_1, unitType_2, userDefinedType_3, name_4
			, c);
			uniqueObject.AddToDatabase();
			return uniqueObject;
		}

        /// <summary>Static method used to convert data from a file into a new IfcDerivedUnit. Returns true if data was correct.</summary>
		public static (bool, IfcBase) TryDerivedUnitFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool success = true;
			// A missing trailing argument is read as "$", the unset marker, so a short line parses
			// as unset attributes rather than failing on the index.
			string s0 = 0 < data.Count ? data[0]:"$";
			if(!ImportIO.TryFromIfcString(s0, out Entry<ReadOnlyCollection<IfcId>> elements_1))
			{
				// A parse failure is reported and the attribute is stored as unset, but the object
				// is still built and added. Only the returned flag shows that the line was bad.
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDerivedUnit "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s0);
				elements_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string s1 = 1 < data.Count ? data[1]:"$";
			if(!ImportIO.TryFromIfcString(s1, out Entry<IfcDerivedUnitEnum> unitType_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDerivedUnit "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4x3Add2.IfcDerivedUnitEnum> from "+s1);
				unitType_2 = new Entry<IfcDerivedUnitEnum>(DataEntry.Null, IfcDerivedUnitEnum.NULL);
			}
			string s2 = 2 < data.Count ? data[2]:"$";
			if(!ImportIO.TryFromIfcString(s2, out Entry<IfcId> userDefinedType_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDerivedUnit "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s2);
				userDefinedType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string s3 = 3 < data.Count ? data[3]:"$";
			if(!ImportIO.TryFromIfcString(s3, out Entry<IfcId> name_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDerivedUnit "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s3);
				name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (success, new IfcDerivedUnit(database, id, elements_1, unitType_2, userDefinedType_3, name_4));
		}

        /// <summary>Print the IfcDerivedUnit to an string, does not contain linebreaks.</summary>
		public override string ToString()
		{
			// Attribute order must match the order the parser reads: elements, unit type, user
			// defined type, name.
			return ImportIO.ToIfcString(IfcId)+"= IFCDERIVEDUNIT("
				+ImportIO.ToIfcString( Elements )+","
				+ImportIO.ToIfcString( UnitType )+","
				+ImportIO.SelectToIfcString( UserDefinedType, Database )+","
				+ImportIO.SelectToIfcString( Name, Database )+");";
		}

        /// <summary>Enumerates over all other entities that are referenced by this entity, could contain doublets</summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Unset entries and null ids are skipped, so only real references are yielded, and
			// duplicates are not removed.
			if(Elements.Data == DataEntry.Value)
				if( Elements.Value != null )
				foreach(var x in Elements.Value)
					if(!x .IsNull)
				yield return x;

			if( UserDefinedType.Data == DataEntry.Value )
			{ var x = UserDefinedType.Value; if(!x .IsNull) yield return UserDefinedType.Value; }
			if( Name.Data == DataEntry.Value )
			{ var x = Name.Value; if(!x .IsNull) yield return Name.Value; }
		}

        /// <summary>Create a copy of this entity, using null as a proxy for missing data entries. Update all references using a remapping list, add the copy to the other databse</summary>
        /// <param name="map">a mapping from IfcIds in this data to that in the other database. Used to update references to point to the copied entity</param>
        /// <param name="other">The database to which the copy will belong</param>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			// The object's own id and every reference are remapped through the same map, so
			// references stay consistent in the target database. UnitType holds no id and is
			// copied as is.
			var newIfcId = this.IfcId.IfcIdCopy(map);
			var newElements_1 = ImportExtensions.IfcIdCopy( Elements,map);
			var newUserDefinedType_3 = ImportExtensions.IfcIdCopy( UserDefinedType,map);
			var newName_4 = ImportExtensions.IfcIdCopy( Name,map);
			_ = new IfcDerivedUnit(other, newIfcId, newElements_1, this.UnitType, newUserDefinedType_3, newName_4);
		}

        /// <summary>Compare to another IfcBase-object, including IfcIds.</summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>Compare to another IfcBase-object, not including IfcIds.</summary>
		public override bool SameContent(IIfcBase item)
		{
			// Elements are compared as a set, so the same ids in a different order count as equal
			// content.
			if(item is IfcDerivedUnit s)
				if(ImportExtensions.ContentEqualsExpressSet( Elements, s.Elements ))
				if(this.UnitType == s.UnitType)
				if(this.UserDefinedType == s.UserDefinedType)
				if(this.Name == s.Name)
			return true;
			return false;
		}

        /// <summary>
        /// Hash inputs must stay in step with SameContent, otherwise records with equal content
        /// would not be found as duplicates in Spawn.
        /// </summary>
        static uint ComputeContentHash( Entry<ReadOnlyCollection<IfcId>> elements_1, Entry<IfcDerivedUnitEnum> unitType_2, Entry<IfcId> userDefinedType_3, Entry<IfcId> name_4
        )
		{
			var hash = new Crc32();
			hash.AddExpressSet(elements_1);
			// The data state is hashed before the value, so an unset enum and a set enum with the
			// same byte produce different hashes. The value is added only when it is set.
			hash.Add( (byte)unitType_2.Data ); if(unitType_2.Data == DataEntry.Value) hash.Add((byte)unitType_2.Value);
			hash.Add(userDefinedType_3);
			hash.Add(name_4);
			return hash.Inverse;
		}

        /// <summary>Break all references to other entities. Needed to allow deconstruction of database objects.</summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>Hash containing all the attributes but no secondary references.</summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn            ) {
            var hash = new Crc32();
			hash.AddDeepHashExpressSet( Database, Elements, addOns );
			hash.Add( (byte)UnitType.Data ); if(UnitType.Data == DataEntry.Value) hash.Add((byte)UnitType.Value);
			ImportDeepComparison.AddDeepHash(hash, Database, UserDefinedType,addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Name,addOns);
			// An id with no entry in addOns, or a null dictionary, is passed on as null rather
			// than as an empty list.
			var _addOns = (addOns is null || !addOns.TryGetValue(IfcId,out var val) ? null : val);
	        hash.Add(SharedDeepComparison.DeepHashExpressSet(Database,_addOns,addOns,true));
            return hash.Inverse;
        }
        /// <summary>Compare the content of two entities in different databases. Generally, this function should only be used when both a and b have non-null Database references.</summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn            ) {
            if(item is null) return false;
	        if(!(item is IfcDerivedUnit o)) return false;
			if(!ImportDeepComparison.DeepEqualsExpressSet( Database, Elements, thisAddOns, o.Database, o.Elements, itemAddOns )) return false;
			// UnitType is compared directly because, unlike the other attributes, it holds no
			// reference that would need resolving across databases.
			if(this.UnitType != o.UnitType ) return false;
			if(!ImportDeepComparison.DeepEquals( Database, UserDefinedType, thisAddOns, o.Database, o.UserDefinedType, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
	        var _thisAddOns = (thisAddOns is null || !thisAddOns.TryGetValue(IfcId,out var tval) ? null : tval);
	        var _itemAddOns = (itemAddOns is null || !itemAddOns.TryGetValue(o .IfcId, out var ival) ? null : ival);
            // After the own attributes match, the result depends only on the add-ons attached to
            // each side.
            return SharedDeepComparison.DeepEqualsExpressSet ( Database, _thisAddOns, thisAddOns, o.Database, _itemAddOns, itemAddOns, true );
        }
    }
}
