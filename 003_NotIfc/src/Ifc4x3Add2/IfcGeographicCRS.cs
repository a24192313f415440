#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcGeographicCRS :
        IfcCoordinateReferenceSystem
    {
        public readonly Entry<IfcId> PrimeMeridian; // = IN(IfcGeographicCRS,PrimeMeridian) : IfcIdentifier
        public readonly Entry<IfcId> AngleUnit; // = IN(IfcGeographicCRS,AngleUnit) : IfcNamedUnit
        public readonly Entry<IfcId> HeightUnit; // = IN(IfcGeographicCRS,HeightUnit) : IfcNamedUnit

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcGeographicCRS;
        }

        public IfcGeographicCRS(
            IfcDatabase? database, IfcId id,
            Entry<IfcId> name_1, // IN(IfcCoordinateReferenceSystem,Name) : IfcLabel
            Entry<IfcId> description_2, // IN(IfcCoordinateReferenceSystem,Description) : IfcText
            Entry<IfcId> geodeticDatum_3, // IN(IfcCoordinateReferenceSystem,GeodeticDatum) : IfcIdentifier
            Entry<IfcId> primeMeridian_4, // IN(IfcGeographicCRS,PrimeMeridian) : IfcIdentifier
            Entry<IfcId> angleUnit_5, // IN(IfcGeographicCRS,AngleUnit) : IfcNamedUnit
            Entry<IfcId> heightUnit_6) // IN(IfcGeographicCRS,HeightUnit) : IfcNamedUnit
            : this(database, id,
                name_1,
                description_2,
                geodeticDatum_3,
                primeMeridian_4,
                angleUnit_5,
                heightUnit_6,
                ComputeContentHash(
                    name_1,
                    description_2,
                    geodeticDatum_3,
                    primeMeridian_4,
                    angleUnit_5,
                    heightUnit_6))
        {
            AddToDatabase();
        }

        private IfcGeographicCRS(
            IfcDatabase? database, IfcId id,
            Entry<IfcId> name_1, // IN(IfcCoordinateReferenceSystem,Name) : IfcLabel
            Entry<IfcId> description_2, // IN(IfcCoordinateReferenceSystem,Description) : IfcText
            Entry<IfcId> geodeticDatum_3, // IN(IfcCoordinateReferenceSystem,GeodeticDatum) : IfcIdentifier
            Entry<IfcId> primeMeridian_4, // IN(IfcGeographicCRS,PrimeMeridian) : IfcIdentifier
            Entry<IfcId> angleUnit_5, // IN(IfcGeographicCRS,AngleUnit) : IfcNamedUnit
            Entry<IfcId> heightUnit_6, // IN(IfcGeographicCRS,HeightUnit) : IfcNamedUnit
            uint contentHash)
            : base(database, id,
                name_1,
                description_2,
                geodeticDatum_3,
                contentHash)
        {
            this.PrimeMeridian = primeMeridian_4;
            this.AngleUnit = angleUnit_5;
            this.HeightUnit = heightUnit_6;
        }

        public static IfcGeographicCRS Spawn(IfcDatabase? db,
            Entry<IfcId> name_1, // IN(IfcCoordinateReferenceSystem,Name) : IfcLabel
            Entry<IfcId> description_2, // IN(IfcCoordinateReferenceSystem,Description) : IfcText
            Entry<IfcId> geodeticDatum_3, // IN(IfcCoordinateReferenceSystem,GeodeticDatum) : IfcIdentifier
            Entry<IfcId> primeMeridian_4, // IN(IfcGeographicCRS,PrimeMeridian) : IfcIdentifier
            Entry<IfcId> angleUnit_5, // IN(IfcGeographicCRS,AngleUnit) : IfcNamedUnit
            Entry<IfcId> heightUnit_6) // IN(IfcGeographicCRS,HeightUnit) : IfcNamedUnit
        {
            var contentHash = ComputeContentHash(name_1, description_2, geodeticDatum_3, primeMeridian_4, angleUnit_5, heightUnit_6);
            var existingIfcId = db.ExistingIfcId(new IfcGeographicCRS(
                null, IfcId.Null, name_1, description_2, geodeticDatum_3, primeMeridian_4, angleUnit_5, heightUnit_6, contentHash));
            if (existingIfcId != null)
            {
                return (IfcGeographicCRS)db.GetObject(new IfcId(existingIfcId.Min(x => x.Id)));
            }

            var spawn = new IfcGeographicCRS(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, geodeticDatum_3, primeMeridian_4, angleUnit_5, heightUnit_6, contentHash);
            spawn.AddToDatabase();
            return spawn;
        }

        public static (bool ok, IfcBase spawn) TryGeographicCRSFromIfcString(IfcDatabase? database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var check = true;

            string ifcString;

            ifcString = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> name_1; // IN(IfcCoordinateReferenceSystem,Name) : IfcLabel
            if (!ImportIO.TryFromIfcString(ifcString, out name_1))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicCRS {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> description_2; // IN(IfcCoordinateReferenceSystem,Description) : IfcText
            if (!ImportIO.TryFromIfcString(ifcString, out description_2))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicCRS {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> geodeticDatum_3; // IN(IfcCoordinateReferenceSystem,GeodeticDatum) : IfcIdentifier
            if (!ImportIO.TryFromIfcString(ifcString, out geodeticDatum_3))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicCRS {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                geodeticDatum_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> primeMeridian_4; // IN(IfcGeographicCRS,PrimeMeridian) : IfcIdentifier
            if (!ImportIO.TryFromIfcString(ifcString, out primeMeridian_4))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicCRS {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                primeMeridian_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> angleUnit_5; // IN(IfcGeographicCRS,AngleUnit) : IfcNamedUnit
            if (!ImportIO.TryFromIfcString(ifcString, out angleUnit_5))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicCRS {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                angleUnit_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcString = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> heightUnit_6; // IN(IfcGeographicCRS,HeightUnit) : IfcNamedUnit
            if (!ImportIO.TryFromIfcString(ifcString, out heightUnit_6))
            {
                check = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcGeographicCRS {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                heightUnit_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (check, new IfcGeographicCRS(database, id, name_1, description_2, geodeticDatum_3, primeMeridian_4, angleUnit_5, heightUnit_6));
        }

        public override string ToString()
        {
            return //
                $"{ImportIO.ToIfcString(IfcId)}= IFCGEOGRAPHICCRS(" +
                $"{ImportIO.SelectToIfcString(Name, Database)}," +
                $"{ImportIO.SelectToIfcString(Description, Database)}," +
                $"{ImportIO.SelectToIfcString(GeodeticDatum, Database)}," +
                $"{ImportIO.SelectToIfcString(PrimeMeridian, Database)}," +
                $"{ImportIO.ToIfcString(AngleUnit)}," +
                $"{ImportIO.ToIfcString(HeightUnit)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var referencedIfcId in base.ReferencedIfcIds()) yield return referencedIfcId;
            IfcId check;
            if (this.PrimeMeridian.Data == DataEntry.Value)
            {
                check = this.PrimeMeridian.Value;
                if (!check.IsNull) yield return this.PrimeMeridian.Value;
            }
            if (this.AngleUnit.Data == DataEntry.Value)
            {
                check = this.AngleUnit.Value;
                if (!check.IsNull) yield return this.AngleUnit.Value;
            }
            if (this.HeightUnit.Data == DataEntry.Value)
            {
                check = this.HeightUnit.Value;
                if (!check.IsNull) yield return this.HeightUnit.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId>? map, IfcDatabase? other)
        {
            var ifcId_primary = this.IfcId.IfcIdCopy(map);
            var name_1 = this.Name.IfcIdCopy(map); // IN(IfcCoordinateReferenceSystem,Name) : IfcLabel
            var description_2 = this.Description.IfcIdCopy(map); // IN(IfcCoordinateReferenceSystem,Description) : IfcText
            var geodeticDatum_3 = this.GeodeticDatum.IfcIdCopy(map); // IN(IfcCoordinateReferenceSystem,GeodeticDatum) : IfcIdentifier
            var primeMeridian_4 = this.PrimeMeridian.IfcIdCopy(map); // IN(IfcGeographicCRS,PrimeMeridian) : IfcIdentifier
            var angleUnit_5 = this.AngleUnit.IfcIdCopy(map); // IN(IfcGeographicCRS,AngleUnit) : IfcNamedUnit
            var heightUnit_6 = this.HeightUnit.IfcIdCopy(map); // IN(IfcGeographicCRS,HeightUnit) : IfcNamedUnit

            var ifcGeographicCRS = new IfcGeographicCRS(other, ifcId_primary,
                name_1, // IN(IfcCoordinateReferenceSystem,Name) : IfcLabel
                description_2, // IN(IfcCoordinateReferenceSystem,Description) : IfcText
                geodeticDatum_3, // IN(IfcCoordinateReferenceSystem,GeodeticDatum) : IfcIdentifier
                primeMeridian_4, // IN(IfcGeographicCRS,PrimeMeridian) : IfcIdentifier
                angleUnit_5, // IN(IfcGeographicCRS,AngleUnit) : IfcNamedUnit
                heightUnit_6); // IN(IfcGeographicCRS,HeightUnit) : IfcNamedUnit
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase? item)
        {
            if (item is IfcGeographicCRS other)
            {
                if (this.Name != other.Name) return false;
                if (this.Description != other.Description) return false;
                if (this.GeodeticDatum != other.GeodeticDatum) return false;
                if (this.PrimeMeridian != other.PrimeMeridian) return false;
                if (this.AngleUnit != other.AngleUnit) return false;
                if (this.HeightUnit != other.HeightUnit) return false;

                return true;
            }
            return false;
        }

        static uint ComputeContentHash(
            Entry<IfcId> name_1, // IN(IfcCoordinateReferenceSystem,Name) : IfcLabel
            Entry<IfcId> description_2, // IN(IfcCoordinateReferenceSystem,Description) : IfcText
            Entry<IfcId> geodeticDatum_3, // IN(IfcCoordinateReferenceSystem,GeodeticDatum) : IfcIdentifier
            Entry<IfcId> primeMeridian_4, // IN(IfcGeographicCRS,PrimeMeridian) : IfcIdentifier
            Entry<IfcId> angleUnit_5, // IN(IfcGeographicCRS,AngleUnit) : IfcNamedUnit
            Entry<IfcId> heightUnit_6) // IN(IfcGeographicCRS,HeightUnit) : IfcNamedUnit
        {
            var crc32 = new Obtevia.Crc32();

            crc32.Add(name_1);
            crc32.Add(description_2);
            crc32.Add(geodeticDatum_3);
            crc32.Add(primeMeridian_4);
            crc32.Add(angleUnit_5);
            crc32.Add(heightUnit_6);

            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, this.Name, addOns);
            crc32.AddDeepHash(Database, this.Description, addOns);
            crc32.AddDeepHash(Database, this.GeodeticDatum, addOns);
            crc32.AddDeepHash(Database, this.PrimeMeridian, addOns);
            crc32.AddDeepHash(Database, this.AngleUnit, addOns);
            crc32.AddDeepHash(Database, this.HeightUnit, addOns);
            var set = addOns != null && addOns.TryGetValue(this.IfcId, out var list) ? list : null;
            crc32.Add(Database.DeepHashExpressSet(set, addOns, true));
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns,
            IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcGeographicCRS other)) return false;

            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.GeodeticDatum, thisAddOns, other.Database, other.GeodeticDatum, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.PrimeMeridian, thisAddOns, other.Database, other.PrimeMeridian, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.AngleUnit, thisAddOns, other.Database, other.AngleUnit, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.HeightUnit, thisAddOns, other.Database, other.HeightUnit, itemAddOns)) return false;

            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
            var otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
            return this.Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
        }
    }
}
