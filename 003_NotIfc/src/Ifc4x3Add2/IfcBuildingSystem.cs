/*
 * Represents one IFC building-system record held in an IfcDatabase, adding a predefined-type enum
 * entry and a long-name reference to the IfcSystem fields. Every instance comes from the public
 * constructor, reached directly, through Spawn with a fresh id, through
 * TryBuildingSystemFromIfcString from split STEP field text, or through AddCopyTo into another
 * database. That constructor computes a CRC content hash from the non-identity fields, lets the
 * private constructor store them, then calls AddToDatabase. ToString writes the record back as a
 * STEP line. SameData and SameContent compare stored field values, while DeepHash and DeepEquals
 * follow references through the database and include add-on objects looked up by IfcId.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2{
    /// <summary>
	/// Functions and Behaviour of IFC IfcBuildingSystem entity.
	/// This is an auto-generated class.
	/// This file must not be modified. If it needs to be modified, please inherit this class, or include this class in an inherited class.
	/// </summary>
    public sealed class IfcBuildingSystem : IfcSystem{

        /// <summary>
        /// Enum value wrapped in an Entry whose Data says whether a value is present; it holds no
        /// IfcId, so AddCopyTo passes it over unchanged.
        /// </summary>
        public readonly Entry<IfcBuildingSystemTypeEnum> PredefinedType;
        /// <summary>
        /// Reference by IfcId; ReferencedIfcIds reports it only when Data is Value and the id is
        /// not null.
        /// </summary>
        public readonly Entry<IfcId> LongName;

        public override IfcClassId ClassId() => IfcClassId.IfcBuildingSystem;

        /// <summary>
        /// The content hash is computed here from the argument values and handed to the private
        /// constructor, so it reflects the fields exactly as stored.
        /// </summary>
        public IfcBuildingSystem(
            IfcDatabase database, 
            IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcBuildingSystemTypeEnum> predefinedType_6, 
            Entry<IfcId> longName_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, longName_7, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, longName_7)){
            // Runs after the chained constructors have assigned every field, including
            // PredefinedType and LongName, so the database only receives a fully built object.
            AddToDatabase();
        }

        /// <summary>
        /// Takes the precomputed hash and stores the fields but does not call AddToDatabase; only
        /// the public constructor does.
        /// </summary>
        private IfcBuildingSystem(
            IfcDatabase database, 
            IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcBuildingSystemTypeEnum> predefinedType_6, 
            Entry<IfcId> longName_7,
            uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash){
            PredefinedType = predefinedType_6;
            LongName = longName_7;
        }

        public static IfcBuildingSystem Spawn(
            IfcDatabase db, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcBuildingSystemTypeEnum> predefinedType_6, 
            Entry<IfcId> longName_7){
            // A GlobalId that the database already maps to an id is rejected, so two records with
            // one GUID cannot be spawned.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcBuildingSystem.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, e.g. a highest id of 41 gives 42.
            return new IfcBuildingSystem(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, longName_7);
        }

        /// <summary>
        /// Index 0 of data is not read, since the GlobalId arrives already parsed; the object is
        /// built and added to the database even when a field fails, with that field set to a Null
        /// entry and the returned flag false.
        /// </summary>
        public static ValueTuple<bool, IfcBase> TryBuildingSystemFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data){
            bool success = true;

            // Missing trailing fields read as "$", e.g. a list of 5 items makes indexes 5 and 6
            // both "$".
            string FieldText(int index) => index < data.Count ? data[index] : "$";

            // On a parse failure this clears success and logs an error, then returns a Null entry
            // so parsing of the remaining fields continues.
            Entry<IfcId> ParseIdEntry(int index){
                string text = FieldText(index);
                if(ImportIO.TryFromIfcString(text, out Entry<IfcId> entry)) return entry;
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBuildingSystem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                return new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            Entry<IfcId> ownerHistory = ParseIdEntry(1);
            Entry<IfcId> name = ParseIdEntry(2);
            Entry<IfcId> description = ParseIdEntry(3);
            Entry<IfcId> objectType = ParseIdEntry(4);

            // The enum field needs its own parse because its Entry type differs from the id
            // fields.
            string predefinedTypeText = FieldText(5);
            if(!ImportIO.TryFromIfcString(predefinedTypeText, out Entry<IfcBuildingSystemTypeEnum> predefinedType)){
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBuildingSystem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBuildingSystemTypeEnum> from " + predefinedTypeText);
                predefinedType = new Entry<IfcBuildingSystemTypeEnum>(DataEntry.Null, IfcBuildingSystemTypeEnum.NULL);
            }

            Entry<IfcId> longName = ParseIdEntry(6);

            return new ValueTuple<bool, IfcBase>(success, new IfcBuildingSystem(database, id, globalId_1, ownerHistory, name, description, objectType, predefinedType, longName));
        }

        /// <summary>
        /// Name, Description, ObjectType and LongName go through SelectToIfcString with the
        /// Database, while OwnerHistory and PredefinedType are written directly.
        /// </summary>
        public override string ToString(){
            return ImportIO.ToIfcString(IfcId) + "= IFCBUILDINGSYSTEM("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ","
                + ImportIO.SelectToIfcString(LongName, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds(){
            foreach(IfcId referenced in base.ReferencedIfcIds()) yield return referenced;
            if(LongName.Data == DataEntry.Value && !LongName.Value.IsNull) yield return LongName.Value;
        }

        /// <summary>
        /// Each IfcId, the object's own included, is remapped through map into the other database;
        /// GlobalId is kept, and the constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other){
            IfcId copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> longName = ImportExtensions.IfcIdCopy(LongName, map);
            new IfcBuildingSystem(other, copyId, GlobalId, ownerHistory, name, description, objectType, PredefinedType, longName);
        }

        /// <summary>
        /// Equal data means the same GlobalId and OwnerHistory plus equal content; the class is
        /// sealed, so the type test alone fixes the class.
        /// </summary>
        public override bool SameData(IIfcBase item){
            if(item is IfcBuildingSystem sameClass 
                && GlobalId == sameClass.GlobalId
                && OwnerHistory == sameClass.OwnerHistory) return SameContent(sameClass);
            else return false;
        }

        /// <summary>
        /// Compares the same five fields that ComputeContentHash covers, so equal content gives an
        /// equal content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item){
            if(item is IfcBuildingSystem sameClass
                && Name == sameClass.Name
                && Description == sameClass.Description
                && ObjectType == sameClass.ObjectType
                && PredefinedType == sameClass.PredefinedType
                && LongName == sameClass.LongName) return true;
            else return false;
        }

        /// <summary>
        /// GlobalId and OwnerHistory are left out, so records differing only in those get the same
        /// hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcBuildingSystemTypeEnum> predefinedType_6, 
            Entry<IfcId> longName_7){
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            // The Data tag byte goes in first so a Null entry and a present value hash
            // differently; the enum byte is added only when a value exists.
            crc.Add((byte)predefinedType_6.Data);
            if(predefinedType_6.Data == DataEntry.Value) crc.Add((byte)predefinedType_6.Value);
            ImportIO.Add(crc, longName_7);
            return crc.Inverse;
        }

        /// <summary>
        /// An empty sequence means this record is not an add-on to any other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Referenced fields are hashed by their content through the database rather than by raw
        /// id, so equal structures in different databases can hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn){
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, LongName, addOns);
            // A null dictionary or a missing key gives a null list, which is still passed on to
            // the set hash.
            List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks run in the same order as DeepHash and stop at the first mismatch; PredefinedType
        /// holds no reference, so it is compared directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn){
            if(!(item is IfcBuildingSystem other)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns)) return false;
            if(PredefinedType != other.PredefinedType) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, LongName, thisAddOns, (IfcDataStorage)other.Database, other.LongName, itemAddOns)) return false;
            // Each side looks up its add-ons in its own dictionary under its own IfcId, since the
            // two objects may live in different databases.
            List<IfcId> ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ownFound) ? ownFound : null;
            List<IfcId> otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherFound) ? otherFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
