/*
 * Represents one electric time control type entity, holding the inherited type attributes plus a
 * PredefinedType value. Instances are created in three ways: the public constructor computes a
 * content hash and registers the object, Spawn checks the GlobalId and assigns the next free id,
 * and the string parser builds an instance from positional attribute text. ToString writes the
 * attributes back in the same order the parser reads them. SameData, SameContent,
 * ComputeContentHash, DeepHash and DeepEquals cover the same attribute set and must be changed
 * together, otherwise objects that compare equal can hash differently.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	///<summary>
	///<para><b>Definition from IFC2x3 documentation: </b>Type information on the IfcElectricTimeControl.</para>
	///<para>HISTORY New entity in IFC2x2 Addendum 1</para>
	///</summary>
	///<remarks>
	///<para><b>IFC2x3 attribute name: PredefinedType</b></para>
	///<list type="bullet">
	///<item>PREDEFINEDTYPE determines whether the element is a predefined type or whether the element type is determined by other means. In the element instance if PREDEFINEDTYPE = USERDEFINED is asserted, then the ObjectTypeOverride attribute should contain the value.</item>
	///</list>
	///</remarks>
	public sealed class IfcElectricTimeControlType : IfcFlowControllerType
    {
        /// <summary>
        /// Entry pairs a DataEntry tag with the enum, so Value is only meaningful when Data is
        /// DataEntry.Value; the hash and DeepHash methods check that tag before reading Value.
        /// </summary>
        public readonly Entry<IfcElectricTimeControlTypeEnum> PredefinedType;

        /// <summary>
        /// The database uses this id to group entities by class, so GetAllEntitiesOfType queries on
        /// this class id find instances of this type.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcElectricTimeControlType; }
    
        /// <summary>
        /// Hashes every attribute except GlobalId and OwnerHistory, then chains to the private
        /// constructor. AddToDatabase runs only after that constructor has assigned PredefinedType,
        /// so the object is complete when it is registered.
        /// </summary>
        public IfcElectricTimeControlType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not call AddToDatabase, so objects built here by the parser are not registered by
        /// this class.
        /// </summary>
        private IfcElectricTimeControlType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        
        public static IfcElectricTimeControlType Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10)
        {
            // A GlobalId must appear only once per database, so a repeated one throws a plain
            // System.Exception whose message includes the IfcGuid text.
            if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcElectricTimeControlType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum. For example, if MaxIfcId returns 41, the
            // entity gets id 42 and then goes through the public constructor, which computes the
            // hash and registers it.
            return new IfcElectricTimeControlType(db, new IfcId(db.MaxIfcId() + 1), 
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                applicableOccurrence_5,
                hasPropertySets_6,
                representationMaps_7,
                tag_8,
                elementType_9,
                predefinedType_10);
        }
		
        /// <summary>
        /// Reads attribute i from data[i] for i from 1 to 9; data[0] is never read because the
        /// GlobalId arrives already parsed. A failed field logs an error, sets result to false and
        /// takes a null Entry, so the caller always gets an object back and must check result.
        /// </summary>
        public static (bool result, IfcBase ifcObject) TryElectricTimeControlTypeFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, List<string> data)
        {
            string dataString;
            bool result = true;
            // A short list is padded with "$". For example, if data.Count is 5, fields 5 to 9 are
            // all parsed from "$" and not read from out-of-range indices.
            dataString = data.Count > 1 ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 2 ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 3 ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 4 ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> applicableOccurrence_5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 5 ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataString}");
                // The fallback collection is EmptyIfcIdCollection, not null, so later code that
                // reads Value gets an empty collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            dataString = data.Count > 6 ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataString}");
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            dataString = data.Count > 7 ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 8 ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> elementType_9))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataString}");
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 9 ? data[9] : "$";
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcElectricTimeControlTypeEnum> predefinedType_10))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcElectricTimeControlType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcElectricTimeControlTypeEnum> from {dataString}");
                // A failed enum takes IfcElectricTimeControlTypeEnum.NULL with a Null tag, and
                // ComputeContentHash then hashes only that tag.
                predefinedType_10 = new Entry<IfcElectricTimeControlTypeEnum>(DataEntry.Null, IfcElectricTimeControlTypeEnum.NULL);
            }
            // Uses the private constructor, so the parsed object is built even when result is
            // false.
            return (result, new IfcElectricTimeControlType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the fields in the same order the parser reads data[1] to data[9]. Name,
        /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
        /// the Database to write those id fields, while OwnerHistory and the two id lists use plain
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return
                "" + ImportIO.ToIfcString(this.IfcId) + "= IFCELECTRICTIMECONTROLTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.ToIfcString(RepresentationMaps) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.SelectToIfcString(ElementType, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and holds no ids, so the inherited list is complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds(); 
        }

        /// <summary>
        /// Every id-bearing attribute, including this object's own id, is translated through map.
        /// GlobalId and PredefinedType are passed on unchanged. Building the copy with the public
        /// constructor registers it in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId_0 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcElectricTimeControlType(other, ifcId_0, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
        
        /// <summary>
        /// Adds GlobalId and OwnerHistory to the content comparison, which SameContent and the
        /// content hash leave out.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item == null) return false;
            if (!(item is IfcElectricTimeControlType that)) return false;
            if(this.GlobalId != that.GlobalId) return false;
            if(this.OwnerHistory != that.OwnerHistory) return false;
            // Content
            return SameContent(that);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            if(item == null) return false;
            if (!(item is IfcElectricTimeControlType that)) return false;
            if(this.Name != that.Name) return false;
            if(this.Description != that.Description) return false;
            if(this.ApplicableOccurrence != that.ApplicableOccurrence) return false;
            // HasPropertySets uses the ExpressSet comparison, matching AddExpressSet in
            // ComputeContentHash, while RepresentationMaps uses ContentEquals, matching plain Add.
            if(!this.HasPropertySets.ContentEqualsExpressSet(that.HasPropertySets)) return false;
            if(!this.RepresentationMaps.ContentEquals(that.RepresentationMaps)) return false;
            if(this.Tag != that.Tag) return false;
            if(this.ElementType != that.ElementType) return false;
            if(this.PredefinedType != that.PredefinedType) return false;
            return true;
        }
		
		/// <summary>
		/// Covers exactly the attributes SameContent checks, in the same order, and returns the
		/// CRC32's Inverse. Adding an attribute to one of these two methods without the other
		/// breaks the hash-equality contract.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10)
        {
            Crc32 tmp = new Crc32();
            tmp.Add(name_3);
            tmp.Add(description_4);
            tmp.Add(applicableOccurrence_5);
            tmp.AddExpressSet(hasPropertySets_6);
            tmp.Add(representationMaps_7);
            tmp.Add(tag_8);
            tmp.Add(elementType_9);
            // The tag byte goes in first and the enum byte only when a value is present. This
            // keeps a Null or unset entry from hashing like a present value.
            tmp.Add((byte)predefinedType_10.Data);
            if(predefinedType_10.Data == DataEntry.Value)
                tmp.Add((byte)predefinedType_10.Value);
            return tmp.Inverse;
        }

        /// <summary>
        /// This type attaches to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        
        /// <summary>
        /// Hashes referenced entities through the database rather than their raw ids, so copies in
        /// different databases with different ids but equal referenced content get equal hashes.
        /// The hash of any add-ons registered under this entity's IfcId is folded in last;
        /// callAsAddOn is not read.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 tmp = new Crc32();
            tmp.AddDeepHash((IfcDataStorage)Database, Name, addOns);
            tmp.AddDeepHash((IfcDataStorage)Database, Description, addOns);
            tmp.AddDeepHash((IfcDataStorage)Database, ApplicableOccurrence, addOns);
            tmp.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            tmp.AddDeepHash((IfcDataStorage)Database, RepresentationMaps, addOns);
            tmp.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
            tmp.AddDeepHash((IfcDataStorage)Database, ElementType, addOns);
            tmp.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
                tmp.Add((byte)PredefinedType.Value);
            // A null addOns map, or no entry for this IfcId, yields null, which is passed on to
            // DeepHashExpressSet.
            List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> val) ? val : null;
            tmp.Add(Database.DeepHashExpressSet(addOnsOfThis, addOns, true));
            return tmp.Inverse;
        }

        /// <summary>
        /// Compares attributes in the same order and by the same methods as DeepHash, following
        /// references across the two databases. Its add-on lookup matches DeepHash, so deep-equal
        /// objects get equal deep hashes.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcElectricTimeControlType that)) return false;
            if(!((IfcDataStorage)this.Database).DeepEquals(this.Name, thisAddOns, (IfcDataStorage)that.Database, that.Name, itemAddOns)) return false;
            if(!((IfcDataStorage)this.Database).DeepEquals(this.Description, thisAddOns, (IfcDataStorage)that.Database, that.Description, itemAddOns)) return false;
            if(!((IfcDataStorage)this.Database).DeepEquals(this.ApplicableOccurrence, thisAddOns, (IfcDataStorage)that.Database, that.ApplicableOccurrence, itemAddOns)) return false;
            if(!this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, that.Database, that.HasPropertySets, itemAddOns)) return false;
            if(!((IfcDataStorage)this.Database).DeepEquals(this.RepresentationMaps, thisAddOns, (IfcDataStorage)that.Database, that.RepresentationMaps, itemAddOns)) return false;
            if(!((IfcDataStorage)this.Database).DeepEquals(this.Tag, thisAddOns, (IfcDataStorage)that.Database, that.Tag, itemAddOns)) return false;
            if(!((IfcDataStorage)this.Database).DeepEquals(this.ElementType, thisAddOns, (IfcDataStorage)that.Database, that.ElementType, itemAddOns)) return false;
            // The enum holds no references, so a direct comparison is enough here.
            if(this.PredefinedType != that.PredefinedType) return false;
            List<IfcId> addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> val) ? val : null;
            // Each side's add-ons are looked up in its own map by its own IfcId, because the two
            // objects can come from different databases with different ids.
            List<IfcId> addOnsOfItem = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out List<IfcId> val2) ? val2 : null;
            return Database.DeepEqualsExpressSet(addOnsOfThis, thisAddOns, that.Database, addOnsOfItem, itemAddOns, true);
        }
    }
}
