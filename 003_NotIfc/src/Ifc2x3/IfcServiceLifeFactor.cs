/*
 * Represents an IfcServiceLifeFactor property set definition: a predefined factor type plus upper,
 * most-used and lower values, alongside the inherited name and description. Each of the three
 * values is stored as a SELECT reference id. The public constructor hashes the attributes other
 * than global id and owner history and then registers the object. Spawn allocates the next id for
 * new objects, and TryServiceLifeFactorFromIfcString builds one from parsed attribute strings.
 * Because the three values are references, they appear in ReferencedIfcIds, are remapped by
 * AddCopyTo and are followed by DeepHash and DeepEquals, whereas the enum is handled as a plain
 * value.
 */
using NotIfc;
using NotIfc.Ifc2x3;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// The base receives only global id, owner history, name, description and the content hash.
    /// This class owns one enum and three reference attributes.
    /// </summary>
    public sealed class IfcServiceLifeFactor : IfcPropertySetDefinition
    {
        /// <summary>
        /// Kept together with its DataEntry state. It is hashed as a state byte plus a value byte
        /// when set, and it is compared directly rather than through the database.
        /// </summary>
        public readonly Entry<IfcServiceLifeFactorTypeEnum> PredefinedType;
        /// <summary>
        /// The upper, most-used and lower values each hold an IfcId. They are parsed through
        /// TrySelectFromIfcString and written back with SelectToIfcString.
        /// </summary>
        public readonly Entry<IfcId> UpperValue;
        public readonly Entry<IfcId> MostUsedValue;
        public readonly Entry<IfcId> LowerValue;

        public override IfcClassId ClassId() { return IfcClassId.IfcServiceLifeFactor; }

        /// <summary>
        /// The hash is computed before chaining because the base constructor needs it. It covers
        /// name, description, predefined type and the three values, but not global id or owner
        /// history, which mirrors SameContent.
        /// </summary>
        public IfcServiceLifeFactor(IfcDatabase database,
            IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcServiceLifeFactorTypeEnum> predefinedType_5, Entry<IfcId> upperValue_6, Entry<IfcId> mostUsedValue_7, Entry<IfcId> lowerValue_8) :
          this(database,
            id, globalId_1, ownerHistory_2, name_3, description_4, predefinedType_5, upperValue_6, mostUsedValue_7, lowerValue_8,
            ComputeContentHash(name_3, description_4, predefinedType_5, upperValue_6, mostUsedValue_7, lowerValue_8))
        {
            // Registration runs after the chained constructor has assigned every field, so the
            // database only ever receives a fully built object.
            this.AddToDatabase();
        }
        /// <summary>
        /// Assigns only the four fields this class owns. The hash passes straight through to the
        /// base.
        /// </summary>
        private IfcServiceLifeFactor(IfcDatabase database,
            IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcServiceLifeFactorTypeEnum> predefinedType_5, Entry<IfcId> upperValue_6, Entry<IfcId> mostUsedValue_7, Entry<IfcId> lowerValue_8,
          uint contentHash) :
          base(database,
            id, globalId_1, ownerHistory_2, name_3, description_4,
            contentHash)
        {
            this.PredefinedType = predefinedType_5;
            this.UpperValue = upperValue_6;
            this.MostUsedValue = mostUsedValue_7;
            this.LowerValue = lowerValue_8;
        }

        /// <summary>
        /// Throws when the guid is already present. Otherwise the id is one more than the current
        /// highest id (for example, 7 becomes 8), and the built object registers itself.
        /// </summary>
        public static IfcServiceLifeFactor Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcServiceLifeFactorTypeEnum> predefinedType_5, Entry<IfcId> upperValue_6, Entry<IfcId> mostUsedValue_7, Entry<IfcId> lowerValue_8)
        {
            var existingId = db.GetIfcIdForGuid(globalId_1);
            if (existingId != null)
                throw new Exception("IfcServiceLifeFactor.Spawn : database already contains guid " + globalId_1.IfcGuid);
            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcServiceLifeFactor(db, id, globalId_1, ownerHistory_2, name_3, description_4, predefinedType_5, upperValue_6, mostUsedValue_7, lowerValue_8);
        }
        /// <summary>
        /// Reads attribute strings 1 to 7 as owner history, name, description, predefined type and
        /// the three values. Element 0 is skipped because the global id is supplied already parsed.
        /// Missing trailing strings default to "$". Each parse failure logs an error naming the
        /// entity id, clears success and substitutes a Null entry. Parsing continues, so every bad
        /// attribute is reported in one pass, and the object is built and registered even when
        /// success is false.
        /// </summary>
        public static (bool success, IfcBase ifc) TryServiceLifeFactorFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var success = true;
            var index = 0;

            index = 1;
            var str_2 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_2, out Entry<IfcId> r_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLifeFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_2);
                r_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 2;
            var str_3 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_3, out Entry<IfcId> r_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLifeFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_3);
                r_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 3;
            var str_4 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_4, out Entry<IfcId> r_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLifeFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_4);
                r_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 4;
            var str_5 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_5, out Entry<IfcServiceLifeFactorTypeEnum> r_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLifeFactor " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcServiceLifeFactorTypeEnum> from " + str_5);
                r_5 = new Entry<IfcServiceLifeFactorTypeEnum>(DataEntry.Null, IfcServiceLifeFactorTypeEnum.NULL);
            }
            index = 5;
            var str_6 = (index < data.Count) ? data[index] : "$";
            // The three value attributes are parsed with the database passed in, unlike the plain
            // entries above, which go through TryFromIfcString without it.
            if (!ImportIO.TrySelectFromIfcString(str_6, database, out Entry<IfcId> r_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLifeFactor " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str_6);
                r_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 6;
            var str_7 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TrySelectFromIfcString(str_7, database, out Entry<IfcId> r_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLifeFactor " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str_7);
                r_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 7;
            var str_8 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TrySelectFromIfcString(str_8, database, out Entry<IfcId> r_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLifeFactor " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str_8);
                r_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (success, new IfcServiceLifeFactor(database, id, globalId_1, r_2, r_3, r_4, r_5, r_6, r_7, r_8));
        }
        /// <summary>
        /// The attribute order here must match the parse indexes in
        /// TryServiceLifeFactorFromIfcString for the output to read back the same. Name,
        /// description and the three values are rendered with SelectToIfcString against Database.
        /// </summary>
        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCSERVICELIFEFACTOR(" +
              GlobalId.ToIfcString() + "," +
              OwnerHistory.ToIfcString() + "," +
              Name.SelectToIfcString(Database) + "," +
              Description.SelectToIfcString(Database) + "," +
              PredefinedType.ToIfcString() + "," +
              UpperValue.SelectToIfcString(Database) + "," +
              MostUsedValue.SelectToIfcString(Database) + "," +
              LowerValue.SelectToIfcString(Database) + ");";
        }

        /// <summary>
        /// Adds the three values to the inherited references, but only when an entry is set and its
        /// id is not the null id. An unset "$" value, or a Null fallback from a failed parse, is
        /// therefore never reported as a reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            if (UpperValue.Data == DataEntry.Value) { var v = UpperValue.Value; if (!v.IsNull) yield return UpperValue.Value; }
            if (MostUsedValue.Data == DataEntry.Value) { var v = MostUsedValue.Value; if (!v.IsNull) yield return MostUsedValue.Value; }
            if (LowerValue.Data == DataEntry.Value) { var v = LowerValue.Value; if (!v.IsNull) yield return LowerValue.Value; }
        }

        /// <summary>
        /// Translates this id, owner history, name, description and the three value ids through
        /// map, while PredefinedType and GlobalId are copied unchanged. The copy registers itself
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var upperValue_6 = UpperValue.IfcIdCopy(map);
            var mostUsedValue_7 = MostUsedValue.IfcIdCopy(map);
            var lowerValue_8 = LowerValue.IfcIdCopy(map);
            new IfcServiceLifeFactor(other,
                id,
                GlobalId,
                ownerHistory_2,
                name_3,
                description_4,
                PredefinedType,
                upperValue_6,
                mostUsedValue_7,
                lowerValue_8);
        }

        // Equality methods
        public override bool SameData(IIfcBase item)
        {
            if (item is null)
                return false;
            // Identity comparison checks global id and owner history first, then runs the content
            // comparison. An object of a different type is never equal.
            if (item is IfcServiceLifeFactor ifcServiceLifeFactor)
            {
                if (GlobalId != ifcServiceLifeFactor.GlobalId) return false;
                if (OwnerHistory != ifcServiceLifeFactor.OwnerHistory) return false;
                return SameContent(ifcServiceLifeFactor);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Covers the attributes hashed by ComputeContentHash and compares the value ids directly,
        /// not what they point to. DeepEquals is the comparison that follows references.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null)
                return false;
            if (item is IfcServiceLifeFactor ifcServiceLifeFactor)
            {
                if (Name != ifcServiceLifeFactor.Name) return false;
                if (Description != ifcServiceLifeFactor.Description) return false;
                if (PredefinedType != ifcServiceLifeFactor.PredefinedType) return false;
                if (UpperValue != ifcServiceLifeFactor.UpperValue) return false;
                if (MostUsedValue != ifcServiceLifeFactor.MostUsedValue) return false;
                if (LowerValue != ifcServiceLifeFactor.LowerValue) return false;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Hashes the attributes in declaration order. The enum contributes its state byte and,
        /// only when that state is Value, its value byte, so two unset entries hash alike whatever
        /// enum they carry.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcServiceLifeFactorTypeEnum> predefinedType_5, Entry<IfcId> upperValue_6, Entry<IfcId> mostUsedValue_7, Entry<IfcId> lowerValue_8)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add((byte)predefinedType_5.Data);
            if (predefinedType_5.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_5.Value);
            crc.Add(upperValue_6);
            crc.Add(mostUsedValue_7);
            crc.Add(lowerValue_8);
            return crc.Inverse;
        }

        // Deep methods
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Uses the same field order as ComputeContentHash, but the name, description and three
        /// value references are hashed through Database, so the result reflects what they point to
        /// rather than their ids. The enum stays a direct byte. The add-on set recorded under this
        /// id is folded in last, as a null list when the dictionary is null or lacks the id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            crc.AddDeepHash(Database, UpperValue, addOns);
            crc.AddDeepHash(Database, MostUsedValue, addOns);
            crc.AddDeepHash(Database, LowerValue, addOns);

            var addOnThis = (addOns is not null && addOns.TryGetValue(IfcId, out var list)) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOnThis, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Returns false at the first mismatch. Name, description and the three values are compared
        /// by following them into each object's own database with its own add-on dictionary. The
        /// enum is compared directly, and the two add-on sets are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (item is not IfcServiceLifeFactor ifcServiceLifeFactor)
                return false;

            if (!Database.DeepEquals(Name, thisAddOns, ifcServiceLifeFactor.Database, ifcServiceLifeFactor.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, ifcServiceLifeFactor.Database, ifcServiceLifeFactor.Description, itemAddOns))
                return false;
            if (PredefinedType != ifcServiceLifeFactor.PredefinedType)
                return false;
            if (!Database.DeepEquals(UpperValue, thisAddOns, ifcServiceLifeFactor.Database, ifcServiceLifeFactor.UpperValue, itemAddOns))
                return false;
            if (!Database.DeepEquals(MostUsedValue, thisAddOns, ifcServiceLifeFactor.Database, ifcServiceLifeFactor.MostUsedValue, itemAddOns))
                return false;
            if (!Database.DeepEquals(LowerValue, thisAddOns, ifcServiceLifeFactor.Database, ifcServiceLifeFactor.LowerValue, itemAddOns))
                return false;

            // Each side is looked up by its own id in its own dictionary, because matching objects
            // need not share ids across databases.
            var addOnThis = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var list)) ? list : null;
            var addOnItem = (itemAddOns is not null && itemAddOns.TryGetValue(ifcServiceLifeFactor.IfcId, out var list2)) ? list2 : null;
            if (!Database.DeepEqualsExpressSet(addOnThis, thisAddOns, ifcServiceLifeFactor.Database, addOnItem, itemAddOns, true))
                return false;

            return true;
        }
    }
}
