/*
 * Models one property-set entity held in an IfcDatabase, adding an energy-sequence enum entry and
 * an id entry for a user-defined sequence to the inherited set attributes. An entity is created by
 * the STEP-style parser, by Spawn for a new global id, or by AddCopyTo when moving to another
 * database, and the public constructor registers each one with its database. A content hash over
 * the non-identity attributes is computed before construction and handed to the base class.
 * SameData and SameContent give shallow comparisons, DeepHash and DeepEquals give add-on-aware
 * ones, and ToString writes the entity back as one STEP instance line.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
	/// IfcEnergyProperties
	/// </summary>
	/// <remarks>
	/// This type of property set is assigned to an <code><a href="http://ifc-wiki.org/index.php/IfcSpace">IfcSpace</a></code> for spatial program planning and zoning. The property set combines general properties as they are usually combined in design brief defintions for space zoning and program planning.
 
	/// </remarks>
    public  class IfcEnergyProperties : IfcPropertySetDefinition
   {
		/// <summary>
		/// Reports the fixed class tag; SameContent and DeepEquals compare it so that an instance
		/// of a derived class with its own ClassId does not count as equal.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEnergyProperties;
		}	
		

		/// <summary>
		/// Enum attribute held inline rather than as a reference, so AddCopyTo passes it over
		/// unchanged and ReferencedIfcIds never yields it.
		/// </summary>
		readonly public Entry<IfcEnergySequenceEnum> EnergySequence;
		/// <summary>
		/// The one attribute of this class treated as a reference to another entity:
		/// ReferencedIfcIds yields it and AddCopyTo remaps it.
		/// </summary>
		readonly public Entry<IfcId> UserDefinedEnergySequence;

		/// <summary>
		/// The hash covers only Name, Description, EnergySequence and UserDefinedEnergySequence, so
		/// two entities differing only in GlobalId or OwnerHistory get the same content hash;
		/// AddToDatabase runs after the chained constructor has set every field.
		/// </summary>
		public IfcEnergyProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcEnergySequenceEnum> energySequence_5, Entry<IfcId> userDefinedEnergySequence_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, energySequence_5, userDefinedEnergySequence_6, ComputeContentHash(name_3, description_4, energySequence_5, userDefinedEnergySequence_6))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Sets the two own fields and passes the precomputed hash to the base; it does not
		/// register the entity, as only the public constructor does that.
		/// </summary>
		protected IfcEnergyProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcEnergySequenceEnum> energySequence_5, Entry<IfcId> userDefinedEnergySequence_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) 
		{
			EnergySequence = energySequence_5;
			UserDefinedEnergySequence = userDefinedEnergySequence_6;
		}

		
		/// <summary>
		/// Creates IfcEnergyProperties and swaps the IfcEnergyProperties from the database, if there is an IfcEnergyProperties with the guid.
		/// </summary>
		public static IfcEnergyProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcEnergySequenceEnum> energySequence_5, Entry<IfcId> userDefinedEnergySequence_6)
		{
			// A global id may map to only one entity: an existing mapping for globalId_1 makes
			// Spawn throw instead of returning or replacing the stored entity.
			var id = db.GetIfcIdForGuid(globalId_1);
			if (id != null)
				throw new Exception("IfcEnergyProperties.Spawn : database already contains guid "+globalId_1.IfcGuid);
			// The new id follows the current maximum, e.g. a database whose highest id is 41 gets
			// #42; the public constructor adds the entity to db.
			return new IfcEnergyProperties(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, energySequence_5, userDefinedEnergySequence_6);
		}
		
		/// <summary>
		/// Slot 0 of data is skipped because the global id arrives already parsed in globalId_1.
		/// Each failed attribute is logged, set to a Null entry and clears the returned flag, but
		/// the entity is still built and registered, so callers must check the bool to know whether
		/// an attribute was lost.
		/// </summary>
		public static (bool, IfcBase) TryEnergyPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string _IfcString;
			bool parsed = true;
			
			
			// Absent trailing slots read as "$", e.g. with data.Count == 3 the Description,
			// EnergySequence and UserDefinedEnergySequence slots all get "$".
			_IfcString = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2; //IfcOwnerHistory
			if (!ImportIO.TryFromIfcString(_IfcString, out ownerHistory_2))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3; //IfcLabel
			if (!ImportIO.TryFromIfcString(_IfcString, out name_3))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4; //IfcText
			if (!ImportIO.TryFromIfcString(_IfcString, out description_4))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			
			_IfcString = 4 < data.Count ? data[4] : "$";
			Entry<IfcEnergySequenceEnum> energySequence_5; //IfcEnergySequenceEnum
			if (!ImportIO.TryFromIfcString(_IfcString, out energySequence_5))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcEnergySequenceEnum> from " + _IfcString);
				energySequence_5 = new Entry<IfcEnergySequenceEnum>(DataEntry.Null, IfcEnergySequenceEnum.NULL);
			}
			
			
			_IfcString = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> userDefinedEnergySequence_6; //IfcLabel
			if (!ImportIO.TryFromIfcString(_IfcString, out userDefinedEnergySequence_6))
			{
				parsed = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + _IfcString);
				userDefinedEnergySequence_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			return (parsed, new IfcEnergyProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, energySequence_5, userDefinedEnergySequence_6));
		}
		
		
		/// <summary>
		/// Writes GlobalId, OwnerHistory, Name, Description, EnergySequence and
		/// UserDefinedEnergySequence in the order the parser reads data slots 0 to 5; the label and
		/// text attributes go through SelectToIfcString with the database, the rest through
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCENERGYPROPERTIES"
				+ "("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.ToIfcString(EnergySequence) + ","
				+ ImportIO.SelectToIfcString(UserDefinedEnergySequence, Database) + ");";	
		}
		
        //==============================================================

		/// <summary>
		/// Yields the ids of entities, that this entity references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Inherited references come first; the user-defined sequence follows only when it
			// holds a value that is not the null id, so a Null entry contributes nothing.
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
				
			if (UserDefinedEnergySequence.Data == DataEntry.Value && !UserDefinedEnergySequence.Value.IsNull)
				yield return UserDefinedEnergySequence.Value;
		}

		/// <summary>
		/// Creates a copy of this entity and stores it in the other database.
		/// </summary>
		/// <param name="map">The map from ids in this database to ids in the other database.</param>
		/// <param name="other">The target database.</param>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id attribute, including this entity's own id, is translated through map.
			var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var ownerHistory_2_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
			var name_3_2 = ImportExtensions.IfcIdCopy(this.Name, map);
			var description_4_2 = ImportExtensions.IfcIdCopy(this.Description, map);
			var userDefinedEnergySequence_6_2 = ImportExtensions.IfcIdCopy(this.UserDefinedEnergySequence, map);
			// The result is not kept here, since the public constructor registers the copy in
			// other; EnergySequence is copied as is because it references nothing.
			new IfcEnergyProperties(other, id, this.GlobalId, ownerHistory_2_2, name_3_2, description_4_2, this.EnergySequence, userDefinedEnergySequence_6_2);
		}
		
	    /// <summary>
	    /// Equal data requires the same GlobalId and OwnerHistory on top of SameContent, which
	    /// ignores exactly the two attributes left out of the content hash.
	    /// </summary>
	    public override bool SameData(IIfcBase item)
	    {
		    if (item != null)
			    if (item is IfcEnergyProperties x)
				    if (GlobalId == x.GlobalId)
					    if (OwnerHistory == x.OwnerHistory)
							return SameContent(x);
			return false;
		}
	
	    public override bool SameContent(IIfcBase item)
	    {
		    // Besides the type test, the class-tag comparison rejects an instance of a derived
		    // class; the attributes are compared as entries, without following the referenced
		    // entities as DeepEquals does.
		    if (item != null)
			    if (item is IfcEnergyProperties x)
				    if (IfcClassId.IfcEnergyProperties == x.ClassId())
					    if (Name == x.Name)
						    if (Description == x.Description)
							    if (EnergySequence == x.EnergySequence)
								    if (UserDefinedEnergySequence == x.UserDefinedEnergySequence)
									    return true;
			return false;
		}

		/// <summary>
		/// The enum adds its Data flag byte and, only when Data is Value, a second byte with the
		/// enum value, so an unset entry mixes in no enum value.
		/// </summary>
		static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcEnergySequenceEnum> energySequence_5, Entry<IfcId> userDefinedEnergySequence_6)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			crc.Add((byte)energySequence_5.Data);
			if (energySequence_5.Data == DataEntry.Value)
				crc.Add((byte)energySequence_5.Value);
			ImportIO.Add(crc, userDefinedEnergySequence_6);
			return crc.Inverse;
		}

		/// <summary>
		/// Yields the ids of entities, that reference this entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			// This entity is never attached to another one as an add-on.
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Computes a hash value for this entity including add-on comparison.
		/// </summary>
		/// <param name="addOns">The add-ons for entities in the database.</param>
		/// <param name="callAsAddOn">Do not call this from outside!</param>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Uses the same attribute order as the content hash, but hashes reference attributes
			// through the entities they point at.
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			crc.Add((byte)EnergySequence.Data);
			if (EnergySequence.Data == DataEntry.Value)
				crc.Add((byte)EnergySequence.Value);
			ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedEnergySequence, addOns);
			// A null addOns map or no entry for this entity's id leaves the add-on list null
			// before it is hashed.
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var _thisAddOns)) ? _thisAddOns : null;
			// Mixes in the add-on set registered under this entity's id, so equal attributes with
			// different add-ons give different hashes.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks type and class, then each attribute in turn, returning false at the first
		/// mismatch; each side resolves its references in its own database with its own add-on map,
		/// so entities from two databases can be compared.
		/// </summary>
		public override bool DeepEquals
		(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn
		)
		{
			if (!(item is IfcEnergyProperties i))
				return false;
			if (IfcClassId.IfcEnergyProperties != i.ClassId())
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns))
				return false;
			// The enum holds no reference, so plain entry equality suffices.
			if (EnergySequence != i.EnergySequence)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, UserDefinedEnergySequence, thisAddOns, i.Database, i.UserDefinedEnergySequence, itemAddOns))
				return false;
			// Each entity's add-on list is looked up under its own id in its own map, and a
			// missing map or entry yields null.
			var ii_thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _thisAddOns)) ? _thisAddOns : null;
			var ii_itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var __itemAddOns)) ? __itemAddOns : null;
			// The final step compares the two add-on sets, so equal attributes alone are not
			// enough.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ii_thisAddOns, thisAddOns, i.Database, ii_itemAddOns, itemAddOns, true);
		}
	}
}
