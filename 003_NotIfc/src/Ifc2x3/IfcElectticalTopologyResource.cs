/*
 * Defines two entity types for an in-memory model database, each of which can be created fresh,
 * parsed from the attribute strings of one record, written back as a single record line, copied
 * into another database and compared. There are three creation routes. Spawn checks that the
 * global id is unused and takes the next free id, the import method parses each attribute with a
 * warning and a null fallback on failure, and AddCopyTo remaps ids. All three end in the public
 * constructor, which computes a content hash and then registers the object with its database.
 * SameData adds GlobalId and OwnerHistory to SameContent's shallow checks, while DeepHash and
 * DeepEquals follow referenced ids and add-on lists through the databases.
 */
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Adds six double attributes, one int attribute and one electric current enum to those
    /// inherited from IfcEnergyProperties. None of its own fields hold ids, which is why
    /// ReferencedIfcIds and AddCopyTo leave them untouched.
    /// </summary>
    public sealed class IfcElectricalBaseProperties : IfcEnergyProperties
    {
        /// <summary>
        /// These fields are readonly and assigned once in the private constructor, before the
        /// public constructor registers the object. They therefore cannot drift from the content
        /// hash, which is computed from the same arguments.
        /// </summary>
        public readonly Entry<IfcElectricCurrentEnum> ElectricCurrentType;
        public readonly Entry<double> InputVoltage;
        public readonly Entry<double> InputFrequency;
        public readonly Entry<double> FullLoadCurrent;
        public readonly Entry<double> MinimumCircuitCurrent;
        public readonly Entry<double> MaximumPowerInput;
        public readonly Entry<double> RatedPowerInput;
        public readonly Entry<int> InputPhase;

        /// <summary>
        /// Reports the concrete type tag; both classes here return their own member of IfcClassId.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcElectricalBaseProperties;
        }

        /// <summary>
        /// Every creation path ends here. The content hash is computed from the arguments before
        /// the chained constructor runs, because it must be handed to the base constructor.
        /// GlobalId and OwnerHistory are left out of it, so records that differ only in those two
        /// attributes get the same hash.
        /// </summary>
        public IfcElectricalBaseProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcEnergySequenceEnum> energySequence_5, Entry<IfcId> userDefinedEnergySequence_6, Entry<IfcElectricCurrentEnum> electricCurrentType_7, Entry<double> inputVoltage_8, Entry<double> inputFrequency_9, Entry<double> fullLoadCurrent_10, Entry<double> minimumCircuitCurrent_11, Entry<double> maximumPowerInput_12, Entry<double> ratedPowerInput_13, Entry<int> inputPhase_14) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, energySequence_5, userDefinedEnergySequence_6, electricCurrentType_7, inputVoltage_8, inputFrequency_9, fullLoadCurrent_10, minimumCircuitCurrent_11, maximumPowerInput_12, ratedPowerInput_13, inputPhase_14, ComputeContentHash(name_3, description_4, energySequence_5, userDefinedEnergySequence_6, electricCurrentType_7, inputVoltage_8, inputFrequency_9, fullLoadCurrent_10, minimumCircuitCurrent_11, maximumPowerInput_12, ratedPowerInput_13, inputPhase_14))
        {
            // Registration happens last, after the private constructor has set every field, so the
            // database never holds a half-filled object. The private constructor on its own would
            // create an object the database does not know about.
            this.AddToDatabase();
        }

        /// <summary>
        /// Only assigns fields; it neither hashes nor registers, so it is meant to be reached
        /// through the public constructor.
        /// </summary>
        private IfcElectricalBaseProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcEnergySequenceEnum> energySequence_5, Entry<IfcId> userDefinedEnergySequence_6, Entry<IfcElectricCurrentEnum> electricCurrentType_7, Entry<double> inputVoltage_8, Entry<double> inputFrequency_9, Entry<double> fullLoadCurrent_10, Entry<double> minimumCircuitCurrent_11, Entry<double> maximumPowerInput_12, Entry<double> ratedPowerInput_13, Entry<int> inputPhase_14, uint contentHash) 
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, energySequence_5, userDefinedEnergySequence_6, contentHash)
        {
            this.ElectricCurrentType = electricCurrentType_7;
            this.InputVoltage = inputVoltage_8;
            this.InputFrequency = inputFrequency_9;
            this.FullLoadCurrent = fullLoadCurrent_10;
            this.MinimumCircuitCurrent = minimumCircuitCurrent_11;
            this.MaximumPowerInput = maximumPowerInput_12;
            this.RatedPowerInput = ratedPowerInput_13;
            this.InputPhase = inputPhase_14;
        }

        /// <summary>
        /// Creates a new entity in db with a fresh id one above the current maximum; for example,
        /// the new id is 42 when MaxIfcId returns 41. It throws if globalId_1 already maps to an
        /// id, so this route never adds a second entity with the same global id.
        /// </summary>
        public static IfcElectricalBaseProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcEnergySequenceEnum> energySequence_5, Entry<IfcId> userDefinedEnergySequence_6, Entry<IfcElectricCurrentEnum> electricCurrentType_7, Entry<double> inputVoltage_8, Entry<double> inputFrequency_9, Entry<double> fullLoadCurrent_10, Entry<double> minimumCircuitCurrent_11, Entry<double> maximumPowerInput_12, Entry<double> ratedPowerInput_13, Entry<int> inputPhase_14)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcElectricalBaseProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcElectricalBaseProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, energySequence_5, userDefinedEnergySequence_6, electricCurrentType_7, inputVoltage_8, inputFrequency_9, fullLoadCurrent_10, minimumCircuitCurrent_11, maximumPowerInput_12, ratedPowerInput_13, inputPhase_14);
        }

        /// <summary>
        /// Rebuilds an entity from the already split attribute strings of one record. Index 0 is
        /// not read because the global id arrives parsed as globalId_1, so data[1] is OwnerHistory
        /// and data[13] is InputPhase. A parse failure does not stop the import: the attribute
        /// becomes a Null entry, a warning is reported and success becomes false. The entity is
        /// still constructed and registered, so callers must check the first tuple item to know
        /// whether the record was read cleanly.
        /// </summary>
        public static (bool, IfcBase) TryElectricalBasePropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool success = true;
            // A short list is not an error by itself: a missing position is read as "$", the
            // marker STEP files use for an unset attribute. With a list of 5 items, attributes 5
            // to 13 are all parsed from "$".
            string text = (1 < data.Count) ? data[1] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                // Fallback for a failed parse is a Null entry carrying the type's null value; the
                // same pattern repeats for every attribute below.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (2 < data.Count) ? data[2] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (3 < data.Count) ? data[3] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (4 < data.Count) ? data[4] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcEnergySequenceEnum> energySequence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcEnergySequenceEnum> from " + text);
                // The NULL placeholder never reaches the content hash, because an enum's value is
                // only hashed when Data is DataEntry.Value.
                energySequence_5 = new Entry<IfcEnergySequenceEnum>(DataEntry.Null, IfcEnergySequenceEnum.NULL);
            }
            text = (5 < data.Count) ? data[5] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcId> userDefinedEnergySequence_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                userDefinedEnergySequence_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (6 < data.Count) ? data[6] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcElectricCurrentEnum> electricCurrentType_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcElectricCurrentEnum> from " + text);
                electricCurrentType_7 = new Entry<IfcElectricCurrentEnum>(DataEntry.Null, IfcElectricCurrentEnum.NULL);
            }
            text = (7 < data.Count) ? data[7] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<double> inputVoltage_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
                // Numeric fallbacks carry 0 with a Null flag, so a failed voltage and a genuine 0
                // differ in the Data flag, not in the value.
                inputVoltage_8 = new Entry<double>(DataEntry.Null, 0d);
            }
            text = (8 < data.Count) ? data[8] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<double> inputFrequency_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
                inputFrequency_9 = new Entry<double>(DataEntry.Null, 0d);
            }
            text = (9 < data.Count) ? data[9] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<double> fullLoadCurrent_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
                fullLoadCurrent_10 = new Entry<double>(DataEntry.Null, 0d);
            }
            text = (10 < data.Count) ? data[10] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<double> minimumCircuitCurrent_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
                minimumCircuitCurrent_11 = new Entry<double>(DataEntry.Null, 0d);
            }
            text = (11 < data.Count) ? data[11] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<double> maximumPowerInput_12))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
                maximumPowerInput_12 = new Entry<double>(DataEntry.Null, 0d);
            }
            text = (12 < data.Count) ? data[12] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<double> ratedPowerInput_13))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
                ratedPowerInput_13 = new Entry<double>(DataEntry.Null, 0d);
            }
            text = (13 < data.Count) ? data[13] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<int> inputPhase_14))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalBaseProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + text);
                inputPhase_14 = new Entry<int>(DataEntry.Null, 0);
            }
            // Goes through the public constructor, so the entity is hashed and added to database
            // even when success is false.
            return (success, new IfcElectricalBaseProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, energySequence_5, userDefinedEnergySequence_6, electricCurrentType_7, inputVoltage_8, inputFrequency_9, fullLoadCurrent_10, minimumCircuitCurrent_11, maximumPowerInput_12, ratedPowerInput_13, inputPhase_14));
        }

        /// <summary>
        /// Writes one record line: the id, the type keyword, then the attributes in the same order
        /// the import method reads them, with GlobalId first. Name, Description and
        /// UserDefinedEnergySequence go through SelectToIfcString with the Database; the other
        /// attributes use ToIfcString directly.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCELECTRICALBASEPROPERTIES(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name, Database) + "," + ImportIO.SelectToIfcString(this.Description, Database) + "," + ImportIO.ToIfcString(this.EnergySequence) + "," + ImportIO.SelectToIfcString(this.UserDefinedEnergySequence, Database) + "," + ImportIO.ToIfcString(this.ElectricCurrentType) + "," + ImportIO.ToIfcString(this.InputVoltage) + "," + ImportIO.ToIfcString(this.InputFrequency) + "," + ImportIO.ToIfcString(this.FullLoadCurrent) + "," + ImportIO.ToIfcString(this.MinimumCircuitCurrent) + "," + ImportIO.ToIfcString(this.MaximumPowerInput) + "," + ImportIO.ToIfcString(this.RatedPowerInput) + "," + ImportIO.ToIfcString(this.InputPhase) + ");";
        }

        /// <summary>
        /// Adds nothing to the base list because the fields declared here hold values, not ids.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this entity in other. Its own id and every id-valued attribute are translated
        /// through map with IfcIdCopy, while GlobalId, the enums and the numbers are copied
        /// unchanged. Because the public constructor is used, the copy gets a content hash computed
        /// from the translated ids and is registered in other. Unlike Spawn, no check is made for
        /// an existing GlobalId there.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_ = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_ = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_ = this.Description.IfcIdCopy(map);
            Entry<IfcId> userDefinedEnergySequence_ = this.UserDefinedEnergySequence.IfcIdCopy(map);
            // The new object is not kept in a local; its registration in other by the public
            // constructor is what makes the copy reachable.
            new IfcElectricalBaseProperties(other, ifcId, this.GlobalId, ownerHistory_, name_, description_, this.EnergySequence, userDefinedEnergySequence_, this.ElectricCurrentType, this.InputVoltage, this.InputFrequency, this.FullLoadCurrent, this.MinimumCircuitCurrent, this.MaximumPowerInput, this.RatedPowerInput, this.InputPhase);
        }

        /// <summary>
        /// Strictest shallow comparison: GlobalId and OwnerHistory must match, and the rest is left
        /// to SameContent. SameData being true therefore implies SameContent is true, but not the
        /// reverse.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if ((item != null) && item is IfcElectricalBaseProperties cast && (this.GlobalId == cast.GlobalId) && (this.OwnerHistory == cast.OwnerHistory))
            {
                return this.SameContent(cast);
            }
            return false;
        }

        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set fed into
        /// ComputeContentHash. Id attributes are compared with == on the entries themselves,
        /// without following the records they point to; following them is left to DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if ((item != null) && item is IfcElectricalBaseProperties cast && (this.Name == cast.Name) && (this.Description == cast.Description) && (this.EnergySequence == cast.EnergySequence) && (this.UserDefinedEnergySequence == cast.UserDefinedEnergySequence) && (this.ElectricCurrentType == cast.ElectricCurrentType) && (this.InputVoltage == cast.InputVoltage) && (this.InputFrequency == cast.InputFrequency) && (this.FullLoadCurrent == cast.FullLoadCurrent) && (this.MinimumCircuitCurrent == cast.MinimumCircuitCurrent) && (this.MaximumPowerInput == cast.MaximumPowerInput) && (this.RatedPowerInput == cast.RatedPowerInput))
            {
                return (this.InputPhase == cast.InputPhase);
            }
            return false;
        }

        /// <summary>
        /// Feeds each content attribute into the Crc32 accumulator in declaration order and returns
        /// its Inverse. Changing this order or the set of attributes changes the hash every
        /// instance passes to its base constructor, and the set must stay in step with SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcEnergySequenceEnum> energySequence_5, Entry<IfcId> userDefinedEnergySequence_6, Entry<IfcElectricCurrentEnum> electricCurrentType_7, Entry<double> inputVoltage_8, Entry<double> inputFrequency_9, Entry<double> fullLoadCurrent_10, Entry<double> minimumCircuitCurrent_11, Entry<double> maximumPowerInput_12, Entry<double> ratedPowerInput_13, Entry<int> inputPhase_14)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add((byte)energySequence_5.Data);
            // Enum entries are added by hand: the Data flag byte always goes in, and the value
            // byte only for DataEntry.Value. A Value entry whose enum value is 3 adds the flag
            // byte and then 3, while any two Null entries add only their flag, so they hash the
            // same whatever placeholder they carry.
            if (energySequence_5.Data == DataEntry.Value)
            {
                crc32.Add((byte)energySequence_5.Value);
            }
            crc32.Add(userDefinedEnergySequence_6);
            crc32.Add((byte)electricCurrentType_7.Data);
            if (electricCurrentType_7.Data == DataEntry.Value)
            {
                crc32.Add((byte)electricCurrentType_7.Value);
            }
            crc32.Add(inputVoltage_8);
            crc32.Add(inputFrequency_9);
            crc32.Add(fullLoadCurrent_10);
            crc32.Add(minimumCircuitCurrent_11);
            crc32.Add(maximumPowerInput_12);
            crc32.Add(ratedPowerInput_13);
            crc32.Add(inputPhase_14);
            return crc32.Inverse;
        }

        /// <summary>
        /// Yields an empty sequence, so this entity lists no ids through AddOnTo.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes content by following references. Id attributes go through AddDeepHash with this
        /// entity's Database and the add-on map, value attributes are added as in
        /// ComputeContentHash, and the hash of this entity's add-on list is appended last. GlobalId
        /// and OwnerHistory are left out, so equal content in two databases can give equal deep
        /// hashes. The attributes covered must stay the same as those DeepEquals checks.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(this.Database, this.Name, addOns);
            crc32.AddDeepHash(this.Database, this.Description, addOns);
            crc32.Add((byte)this.EnergySequence.Data);
            if (this.EnergySequence.Data == DataEntry.Value)
            {
                crc32.Add((byte)this.EnergySequence.Value);
            }
            crc32.AddDeepHash(this.Database, this.UserDefinedEnergySequence, addOns);
            crc32.Add((byte)this.ElectricCurrentType.Data);
            if (this.ElectricCurrentType.Data == DataEntry.Value)
            {
                crc32.Add((byte)this.ElectricCurrentType.Value);
            }
            crc32.Add(this.InputVoltage);
            crc32.Add(this.InputFrequency);
            crc32.Add(this.FullLoadCurrent);
            crc32.Add(this.MinimumCircuitCurrent);
            crc32.Add(this.MaximumPowerInput);
            crc32.Add(this.RatedPowerInput);
            crc32.Add(this.InputPhase);
            // The add-on list is looked up by this entity's IfcId. A null addOns map and a missing
            // key both give null, which is passed on to DeepHashExpressSet rather than skipped, so
            // the final Add always runs.
            System.Collections.Generic.List<IfcId> orAdd = ((addOns != null) && addOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> value)) ? value : null;
            // The add-on set's hash is added as one more value, so the add-ons take part in this
            // entity's deep hash.
            crc32.Add(this.Database.DeepHashExpressSet(orAdd, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks the same attributes as DeepHash and returns false at the first difference. A null
        /// item or a type mismatch is rejected first. Id attributes are then compared across the
        /// two databases with Database.DeepEquals, enums and numbers with !=, and the two add-on
        /// lists last. Each side uses its own add-on map, thisAddOns for this entity and itemAddOns
        /// for item, since the two may live in different databases.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcElectricalBaseProperties cast))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.Name, thisAddOns, cast.Database, cast.Name, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.Description, thisAddOns, cast.Database, cast.Description, itemAddOns))
            {
                return false;
            }
            // Enum and value attributes hold no ids, so a direct comparison is enough; only Name,
            // Description and UserDefinedEnergySequence need the database-aware check.
            if (this.EnergySequence != cast.EnergySequence)
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.UserDefinedEnergySequence, thisAddOns, cast.Database, cast.UserDefinedEnergySequence, itemAddOns))
            {
                return false;
            }
            if (this.ElectricCurrentType != cast.ElectricCurrentType)
            {
                return false;
            }
            if (this.InputVoltage != cast.InputVoltage)
            {
                return false;
            }
            if (this.InputFrequency != cast.InputFrequency)
            {
                return false;
            }
            if (this.FullLoadCurrent != cast.FullLoadCurrent)
            {
                return false;
            }
            if (this.MinimumCircuitCurrent != cast.MinimumCircuitCurrent)
            {
                return false;
            }
            if (this.MaximumPowerInput != cast.MaximumPowerInput)
            {
                return false;
            }
            if (this.RatedPowerInput != cast.RatedPowerInput)
            {
                return false;
            }
            if (this.InputPhase != cast.InputPhase)
            {
                return false;
            }
            // Each add-on list is looked up by that entity's own IfcId in its own map; a missing
            // map or key yields null, which DeepEqualsExpressSet receives as is.
            System.Collections.Generic.List<IfcId> thisList = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> value)) ? value : null;
            System.Collections.Generic.List<IfcId> itemList = ((itemAddOns != null) && itemAddOns.TryGetValue(cast.IfcId, out System.Collections.Generic.List<IfcId> value2)) ? value2 : null;
            return this.Database.DeepEqualsExpressSet(thisList, thisAddOns, cast.Database, itemList, itemAddOns, true);
        }
    }

    /// <summary>
    /// Declares no fields of its own. Its five attributes, GlobalId, OwnerHistory, Name,
    /// Description and ObjectType, all go to IfcSystem, so its methods mirror
    /// IfcElectricalBaseProperties with ObjectType as the one extra id attribute.
    /// </summary>
    public sealed class IfcElectricalCircuit : IfcSystem
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcElectricalCircuit;
        }

        /// <summary>
        /// Hashes Name, Description and ObjectType before chaining, then registers the fully built
        /// object; as above, GlobalId and OwnerHistory are not part of the content hash.
        /// </summary>
        public IfcElectricalCircuit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5))
        {
            this.AddToDatabase();
        }

        /// <summary>
        /// Passes everything to IfcSystem without registering; it is reached through the public
        /// constructor, which does the hashing and registration.
        /// </summary>
        private IfcElectricalCircuit(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) 
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
        }

        /// <summary>
        /// Same rule as the other Spawn: a global id that is already present is rejected, otherwise
        /// the id is MaxIfcId plus one and the object is registered through the public constructor.
        /// </summary>
        public static IfcElectricalCircuit Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcElectricalCircuit.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcElectricalCircuit(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
        }

        /// <summary>
        /// Reads OwnerHistory, Name, Description and ObjectType from data[1] to data[4], using "$"
        /// for missing positions. Any failure sets success to false, reports a warning and
        /// substitutes a Null entry, and the circuit is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryElectricalCircuitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool success = true;
            string text = (1 < data.Count) ? data[1] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (2 < data.Count) ? data[2] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (3 < data.Count) ? data[3] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (4 < data.Count) ? data[4] : "$";
            if (! ImportIO.TryFromIfcString(text, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricalCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcElectricalCircuit(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5));
        }

        public override string ToString()
        {
            // Writes the id, the keyword and the five attributes in parse order; Name, Description
            // and ObjectType go through SelectToIfcString with the Database.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCELECTRICALCIRCUIT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name, Database) + "," + ImportIO.SelectToIfcString(this.Description, Database) + "," + ImportIO.SelectToIfcString(this.ObjectType, Database) + ");";
        }

        /// <summary>
        /// Nothing beyond the base list, since this class adds no fields.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Its own id and all four id attributes are translated through map and GlobalId is kept.
        /// The public constructor then hashes the copy and registers it in other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_ = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_ = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_ = this.Description.IfcIdCopy(map);
            Entry<IfcId> objectType_ = this.ObjectType.IfcIdCopy(map);
            new IfcElectricalCircuit(other, ifcId, this.GlobalId, ownerHistory_, name_, description_, objectType_);
        }

        public override bool SameData(IIfcBase item)
        {
            if ((item != null) && item is IfcElectricalCircuit cast && (this.GlobalId == cast.GlobalId) && (this.OwnerHistory == cast.OwnerHistory))
            {
                return this.SameContent(cast);
            }
            return false;
        }

        /// <summary>
        /// Compares Name, Description and ObjectType, the same set ComputeContentHash covers.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if ((item != null) && item is IfcElectricalCircuit cast && (this.Name == cast.Name) && (this.Description == cast.Description))
            {
                return (this.ObjectType == cast.ObjectType);
            }
            return false;
        }

        /// <summary>
        /// All three inputs are id entries, so the enum flag handling used in the other hash is not
        /// needed.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            return crc32.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows Name, Description and ObjectType through AddDeepHash, then appends the hash of
        /// this entity's add-on list. That list is found by IfcId, or is null when the map or key
        /// is absent.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(this.Database, this.Name, addOns);
            crc32.AddDeepHash(this.Database, this.Description, addOns);
            crc32.AddDeepHash(this.Database, this.ObjectType, addOns);
            System.Collections.Generic.List<IfcId> orAdd = ((addOns != null) && addOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> value)) ? value : null;
            crc32.Add(this.Database.DeepHashExpressSet(orAdd, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Every attribute compared here is an id, so all three go through the database-aware
        /// comparison before the add-on lists are compared. It returns false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcElectricalCircuit cast))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.Name, thisAddOns, cast.Database, cast.Name, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.Description, thisAddOns, cast.Database, cast.Description, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.ObjectType, thisAddOns, cast.Database, cast.ObjectType, itemAddOns))
            {
                return false;
            }
            System.Collections.Generic.List<IfcId> thisList = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> value)) ? value : null;
            System.Collections.Generic.List<IfcId> itemList = ((itemAddOns != null) && itemAddOns.TryGetValue(cast.IfcId, out System.Collections.Generic.List<IfcId> value2)) ? value2 : null;
            return this.Database.DeepEqualsExpressSet(thisList, thisAddOns, cast.Database, itemList, itemAddOns, true);
        }
    }
}
