/*
 * Defines two entity classes for an in-memory IFC database: a spiral curve described by a position
 * reference and eight polynomial coefficients, and a shading device element with reference
 * attributes and an enumerated predefined type. Each class stores its attributes as read-only
 * Entry values, which can be set or null. A content hash is computed from those values before the
 * base constructor runs, and the public constructor then registers the object with its database.
 * Objects reach a database by being spawned, parsed from a list of attribute strings, or copied
 * from another database. Each can be written back out as a text line, compared field by field, or
 * compared and hashed deeply through its references and add-on sets.
 */
using Obtevia;
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Spiral entity with no GlobalId or owner history, so equality and hashing rest only on
    /// Position and the eight coefficient entries.
    /// </summary>
    public sealed class IfcSeventhOrderPolynomialSpiral : IfcSpiral
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcSeventhOrderPolynomialSpiral; }
        /// <summary>
        /// Coefficients are held as Entry&lt;double&gt; rather than double, so a null attribute can
        /// be told apart from a value of 0.0.
        /// </summary>
        public readonly Entry<double> SepticTerm;
        public readonly Entry<double> SexticTerm;
        public readonly Entry<double> QuinticTerm;
        public readonly Entry<double> QuarticTerm;
        public readonly Entry<double> CubicTerm;
        public readonly Entry<double> QuadraticTerm;
        public readonly Entry<double> LinearTerm;
        public readonly Entry<double> ConstantTerm;
        /// <summary>
        /// Computes the content hash from all nine attributes, hands it to the private constructor,
        /// and then adds the object to the given database, so building through this constructor
        /// always has that side effect.
        /// </summary>
        public IfcSeventhOrderPolynomialSpiral(IfcDatabase database, IfcId id,
                                      Entry<IfcId> position_1,
                                      Entry<double> septicTerm_2,
                                      Entry<double> sexticTerm_3,
                                      Entry<double> quinticTerm_4,
                                      Entry<double> quarticTerm_5,
                                      Entry<double> cubicTerm_6,
                                      Entry<double> quadraticTerm_7,
                                      Entry<double> linearTerm_8,
                                      Entry<double> constantTerm_9
) : this(database, id, position_1, septicTerm_2, sexticTerm_3, quinticTerm_4, quarticTerm_5, cubicTerm_6, quadraticTerm_7, linearTerm_8, constantTerm_9, ComputeContentHash(position_1, septicTerm_2, sexticTerm_3, quinticTerm_4, quarticTerm_5, cubicTerm_6, quadraticTerm_7, linearTerm_8, constantTerm_9))
        {
          // Runs after the private constructor has set every field, so the database sees a fully
          // populated object.
          AddToDatabase();
        }
        /// <summary>
        /// Sets the fields without registering the object; Spawn relies on this to build a probe
        /// object with a null database and a hash it has already computed.
        /// </summary>
        private IfcSeventhOrderPolynomialSpiral(IfcDatabase database, IfcId id,
                                      Entry<IfcId> position_1,
                                      Entry<double> septicTerm_2,
                                      Entry<double> sexticTerm_3,
                                      Entry<double> quinticTerm_4,
                                      Entry<double> quarticTerm_5,
                                      Entry<double> cubicTerm_6,
                                      Entry<double> quadraticTerm_7,
                                      Entry<double> linearTerm_8,
                                      Entry<double> constantTerm_9,
                                      uint contentHash) : base(database, id, position_1, contentHash)
        {
            SepticTerm = septicTerm_2;
            SexticTerm = sexticTerm_3;
            QuinticTerm = quinticTerm_4;
            QuarticTerm = quarticTerm_5;
            CubicTerm = cubicTerm_6;
            QuadraticTerm = quadraticTerm_7;
            LinearTerm = linearTerm_8;
            ConstantTerm = constantTerm_9;
        }
        /// <summary>
        /// Returns an existing spiral whose content matches the arguments, if the database has one,
        /// and otherwise creates and registers a new one, so repeated calls with equal content do
        /// not add duplicates.
        /// </summary>
        public static IfcSeventhOrderPolynomialSpiral Spawn(IfcDatabase db,
                                      Entry<IfcId> position_1,
                                      Entry<double> septicTerm_2,
                                      Entry<double> sexticTerm_3,
                                      Entry<double> quinticTerm_4,
                                      Entry<double> quarticTerm_5,
                                      Entry<double> cubicTerm_6,
                                      Entry<double> quadraticTerm_7,
                                      Entry<double> linearTerm_8,
                                      Entry<double> constantTerm_9)
        {
            // The hash is computed once and reused for both the probe and the new object, so it
            // does not have to be recomputed.
            uint contentHash = ComputeContentHash(position_1, septicTerm_2, sexticTerm_3, quinticTerm_4, quarticTerm_5, cubicTerm_6, quadraticTerm_7, linearTerm_8, constantTerm_9);
            // The probe is built with a null database and IfcId.Null, and only serves to ask the
            // database which stored objects have the same content.
            var byHash = db.ExistingIfcId(new IfcSeventhOrderPolynomialSpiral(null, NotIfc.IfcId.Null, position_1, septicTerm_2, sexticTerm_3, quinticTerm_4, quarticTerm_5, cubicTerm_6, quadraticTerm_7, linearTerm_8, constantTerm_9,contentHash));
            // When several objects match, the one with the smallest Id is returned; for example,
            // matches with ids 12 and 7 give object 7.
            if(byHash != null) return (IfcSeventhOrderPolynomialSpiral)db.GetObject(new IfcId(byHash.Select(x => (x.Id)).Min()));
            // The new Id is one past the database's current maximum; for example, a maximum of 41
            // gives 42.
            var result = new IfcSeventhOrderPolynomialSpiral(db,new IfcId(db.MaxIfcId()+1), position_1, septicTerm_2, sexticTerm_3, quinticTerm_4, quarticTerm_5, cubicTerm_6, quadraticTerm_7, linearTerm_8, constantTerm_9, contentHash);
            // Registration is explicit here because the private constructor does not add the
            // object itself.
            result.AddToDatabase();
            return result;
        }
        /// <summary>
        /// Parses the positional attribute strings into a spiral; globalId is ignored because this
        /// entity has none, so data[0] is the position. A failed field is logged, replaced by a
        /// null entry, and parsing goes on, so an object is always built and registered;
        /// parsedCorrect tells the caller whether every field succeeded.
        /// </summary>
        public static (bool parsedCorrect, IfcBase result) TrySeventhOrderPolynomialSpiralFromIfcString(IfcDatabase database,IfcId id, QGuid globalId, List<string> data)
        {
            bool parsedCorrect = true;
            string s;
            // An index beyond the list reads as "$", so a short list does not throw; for example,
            // with data.Count 3 the terms from QuinticTerm onwards are all parsed from "$".
            s = 0 < data.Count ? data[0] : "$";
            // Position is parsed as a SELECT, so it goes through TrySelectFromIfcString with the
            // database rather than the plain reference parser used for the other fields.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> position_1)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s)); position_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> septicTerm_2)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s)); septicTerm_2 = new Entry<double>(DataEntry.Null, 0.0); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> sexticTerm_3)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s)); sexticTerm_3 = new Entry<double>(DataEntry.Null, 0.0); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> quinticTerm_4)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s)); quinticTerm_4 = new Entry<double>(DataEntry.Null, 0.0); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> quarticTerm_5)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s)); quarticTerm_5 = new Entry<double>(DataEntry.Null, 0.0); }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> cubicTerm_6)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s)); cubicTerm_6 = new Entry<double>(DataEntry.Null, 0.0); }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> quadraticTerm_7)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s)); quadraticTerm_7 = new Entry<double>(DataEntry.Null, 0.0); }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> linearTerm_8)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s)); linearTerm_8 = new Entry<double>(DataEntry.Null, 0.0); }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> constantTerm_9)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcSeventhOrderPolynomialSpiral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s)); constantTerm_9 = new Entry<double>(DataEntry.Null, 0.0); }
            // Uses the public constructor, so even a partly failed parse adds the object to the
            // database under the given id.
            return (parsedCorrect, new IfcSeventhOrderPolynomialSpiral(database, id, position_1, septicTerm_2, sexticTerm_3, quinticTerm_4, quarticTerm_5, cubicTerm_6, quadraticTerm_7, linearTerm_8, constantTerm_9));
        }
        /// <summary>
        /// Writes the entity as its id, then the upper-case type name, then the nine attributes in
        /// the same order the parser reads them, so the output can be parsed back into the same
        /// field order.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) +
            "= IFCSEVENTHORDERPOLYNOMIALSPIRAL(" +
            ImportIO.SelectToIfcString(Position, Database) +","+ImportIO.ToIfcString(SepticTerm) +","+ImportIO.ToIfcString(SexticTerm) +","+ImportIO.ToIfcString(QuinticTerm) +","+ImportIO.ToIfcString(QuarticTerm) +","+ImportIO.ToIfcString(CubicTerm) +","+ImportIO.ToIfcString(QuadraticTerm) +","+ImportIO.ToIfcString(LinearTerm) +","+ImportIO.ToIfcString(ConstantTerm) +");";
        }
        /// <summary>
        /// The spiral adds no reference fields of its own; Position is declared and handled in the
        /// base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Re-creates this spiral in another database, translating its own id and Position through
        /// the map while passing the coefficient entries unchanged. The public constructor
        /// registers the new object in the other database, so the returned instance is not needed.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map,IfcDatabase other)
        {
            IfcId thisIfcIdCopy = this.IfcId.IfcIdCopy(map);
            var positionCopy = Position.IfcIdCopy(map);
            new IfcSeventhOrderPolynomialSpiral(other, thisIfcIdCopy, positionCopy, SepticTerm, SexticTerm, QuinticTerm, QuarticTerm, CubicTerm, QuadraticTerm, LinearTerm, ConstantTerm);
        }
        /// <summary>
        /// Without a GlobalId or owner history, data equality and content equality are the same
        /// test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Compares references by IfcId entry, not by what they point to; DeepEquals is the
        /// comparison that follows references.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcSeventhOrderPolynomialSpiral)) return false;
            var other = (IfcSeventhOrderPolynomialSpiral)item;
            return Position == other.Position && SepticTerm == other.SepticTerm && SexticTerm == other.SexticTerm && QuinticTerm == other.QuinticTerm 
			&& QuarticTerm == other.QuarticTerm && CubicTerm == other.CubicTerm && QuadraticTerm == other.QuadraticTerm && LinearTerm == other.LinearTerm 
			&& ConstantTerm == other.ConstantTerm;
        }
        /// <summary>
        /// Must fold in the same fields that SameContent compares, so that objects judged equal by
        /// content get equal hashes and Spawn's lookup can find them.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1,
                                      Entry<double> septicTerm_2,
                                      Entry<double> sexticTerm_3,
                                      Entry<double> quinticTerm_4,
                                      Entry<double> quarticTerm_5,
                                      Entry<double> cubicTerm_6,
                                      Entry<double> quadraticTerm_7,
                                      Entry<double> linearTerm_8,
                                      Entry<double> constantTerm_9)
        {
            var hash = new Crc32();
            // The order of the Add calls fixes the hash value, so it must stay the same wherever
            // this hash is expected to match.
            ImportIO.Add(hash, position_1);
            ImportIO.Add(hash, septicTerm_2);ImportIO.Add(hash, sexticTerm_3);ImportIO.Add(hash, quinticTerm_4);ImportIO.Add(hash, quarticTerm_5);ImportIO.Add(hash, cubicTerm_6);ImportIO.Add(hash, quadraticTerm_7);ImportIO.Add(hash, linearTerm_8);ImportIO.Add(hash, constantTerm_9);
            var result = hash.Inverse;
            return result;
        }
        /// <summary>
        /// A spiral is not an add-on to any other entity, so it contributes no owners to the add-on
        /// maps.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes by content through references: Position goes through AddDeepHash with the
        /// database and add-on map, the coefficients are added directly, and then the set of
        /// add-ons recorded for this object's id is folded in. The field order matches DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var contentHash = new Crc32();
            contentHash.AddDeepHash(Database, Position, addOns);
            ImportIO.Add(contentHash, SepticTerm);
            ImportIO.Add(contentHash, SexticTerm);
            ImportIO.Add(contentHash, QuinticTerm);
            ImportIO.Add(contentHash, QuarticTerm);
            ImportIO.Add(contentHash, CubicTerm);
            ImportIO.Add(contentHash, QuadraticTerm);
            ImportIO.Add(contentHash, LinearTerm);
            ImportIO.Add(contentHash, ConstantTerm);
            // An object with no entry in addOns, or a null map, is treated as having no add-ons,
            // and null is passed on.
            var thisIfcIdAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> thisIfcIdAddOnsT) ?
                thisIfcIdAddOnsT : null;
            // The add-on set is hashed as an EXPRESS set, which is passed true here.
            contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisIfcIdAddOns, addOns, true));
            return contentHash.Inverse;
        }
        /// <summary>
        /// Checks Position through both databases, then each coefficient entry directly, then the
        /// two objects' add-on sets. It returns at the first difference, so the cheap coefficient
        /// checks only run once the reference has matched.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcSeventhOrderPolynomialSpiral)) return false;
            var other = (IfcSeventhOrderPolynomialSpiral)item;
            // References are compared by following them in their own databases, so equal
            // structures under different ids can still match.
            if(!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
            if(SepticTerm != other.SepticTerm) return false;
            if(SexticTerm != other.SexticTerm) return false;
            if(QuinticTerm != other.QuinticTerm) return false;
            if(QuarticTerm != other.QuarticTerm) return false;
            if(CubicTerm != other.CubicTerm) return false;
            if(QuadraticTerm != other.QuadraticTerm) return false;
            if(LinearTerm != other.LinearTerm) return false;
            if(ConstantTerm != other.ConstantTerm) return false;
            // Each side's add-ons are looked up in its own map by its own id, since the two
            // objects may live in different databases with different numbering.
            var thisIfcIdAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisIfcIdAddOnsT) ?
                thisIfcIdAddOnsT : null;
            var itemIfcIdAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemIfcIdAddOnsT) ?
                itemIfcIdAddOnsT : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIfcIdAddOns, thisAddOns, other.Database, itemIfcIdAddOns, itemAddOns, true);
        }
    }
    /// <summary>
    /// Built element carrying a GlobalId and owner history, plus an optional predefined type.
    /// </summary>
    public sealed class IfcShadingDevice : IfcBuiltElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcShadingDevice; }
        /// <summary>
        /// Held as an Entry so that an unset type is kept apart from any enum member.
        /// </summary>
        public readonly Entry<IfcShadingDeviceTypeEnum> PredefinedType;
        /// <summary>
        /// The content hash leaves out GlobalId and OwnerHistory, matching SameContent, so two
        /// devices that differ only in identity or history hash alike.
        /// </summary>
        public IfcShadingDevice(IfcDatabase database, IfcId id,
                                      QGuid globalId_1,
                                      Entry<IfcId> ownerHistory_2,
                                      Entry<IfcId> name_3,
                                      Entry<IfcId> description_4,
                                      Entry<IfcId> objectType_5,
                                      Entry<IfcId> objectPlacement_6,
                                      Entry<IfcId> representation_7,
                                      Entry<IfcId> tag_8,
                                      Entry<IfcShadingDeviceTypeEnum> predefinedType_9
) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
          // As with the spiral, building through the public constructor registers the object with
          // the database.
          AddToDatabase();
        }
        /// <summary>
        /// Passes the identity attributes and the precomputed hash to the base class, keeping only
        /// PredefinedType here.
        /// </summary>
        private IfcShadingDevice(IfcDatabase database, IfcId id,
                                      QGuid globalId_1,
                                      Entry<IfcId> ownerHistory_2,
                                      Entry<IfcId> name_3,
                                      Entry<IfcId> description_4,
                                      Entry<IfcId> objectType_5,
                                      Entry<IfcId> objectPlacement_6,
                                      Entry<IfcId> representation_7,
                                      Entry<IfcId> tag_8,
                                      Entry<IfcShadingDeviceTypeEnum> predefinedType_9,
                                      uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        /// <summary>
        /// Unlike the spiral, a shading device is not reused by content: a GlobalId already in the
        /// database throws. Otherwise it gets the next free id and is registered by the public
        /// constructor.
        /// </summary>
        public static IfcShadingDevice Spawn(IfcDatabase db,
                                      QGuid globalId_1,
                                      Entry<IfcId> ownerHistory_2,
                                      Entry<IfcId> name_3,
                                      Entry<IfcId> description_4,
                                      Entry<IfcId> objectType_5,
                                      Entry<IfcId> objectPlacement_6,
                                      Entry<IfcId> representation_7,
                                      Entry<IfcId> tag_8,
                                      Entry<IfcShadingDeviceTypeEnum> predefinedType_9)
        {
            // The GlobalId must be unique in the database, so an existing mapping for it is an
            // error rather than a match to return.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcShadingDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // No explicit AddToDatabase call here, because the public constructor already makes
            // it.
            var result = new IfcShadingDevice(db,new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return result;
        }
        /// <summary>
        /// The GlobalId comes in already parsed as globalId, so reading starts at data[1]. Indices
        /// past the list become "$", and each failure is logged and replaced by a null entry while
        /// parsing continues.
        /// </summary>
        public static (bool parsedCorrect, IfcBase result) TryShadingDeviceFromIfcString(IfcDatabase database,IfcId id, QGuid globalId, List<string> data)
        {
            bool parsedCorrect = true;
            string s;
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s)); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s)); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s)); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s)); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s)); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s)); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s)); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 8 < data.Count ? data[8] : "$";
            // When parsing fails, the enum falls back to IfcShadingDeviceTypeEnum.NULL inside a
            // null entry.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcShadingDeviceTypeEnum> predefinedType_9)){ parsedCorrect = false;Messages.Handle(Messages.Type.Error, ("IfcShadingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcShadingDeviceTypeEnum> from " + s)); predefinedType_9 = new Entry<IfcShadingDeviceTypeEnum>(DataEntry.Null, IfcShadingDeviceTypeEnum.NULL); }
            return (parsedCorrect, new IfcShadingDevice(database, id, globalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        /// <summary>
        /// Name, Description, ObjectType and Tag are written as SELECT values resolved against the
        /// database, while OwnerHistory, ObjectPlacement and Representation are written as plain
        /// references.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) +
            "= IFCSHADINGDEVICE(" +
            global::ImportIO.ToIfcString(GlobalId) +","+ImportIO.ToIfcString(OwnerHistory) +","+ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ObjectType, Database) +","+ImportIO.ToIfcString(ObjectPlacement) +","+ImportIO.ToIfcString(Representation) +","+ImportIO.SelectToIfcString(Tag, Database)+","+ImportIO.ToIfcString(PredefinedType) +");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// GlobalId is carried over unchanged while every reference is translated through the map,
        /// so the copy keeps its identity in the target database. Spawn's duplicate-GlobalId check
        /// is not applied on this path.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map,IfcDatabase other)
        {
            IfcId thisIfcIdCopy = this.IfcId.IfcIdCopy(map);
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            var nameCopy = Name.IfcIdCopy(map);
            var descriptionCopy = Description.IfcIdCopy(map);
            var objectTypeCopy = ObjectType.IfcIdCopy(map);
            var objectPlacementCopy = ObjectPlacement.IfcIdCopy(map);
            var representationCopy = Representation.IfcIdCopy(map);
            var tagCopy = Tag.IfcIdCopy(map);
            new IfcShadingDevice(other, thisIfcIdCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy, PredefinedType);
        }
        /// <summary>
        /// Full equality: identity and owner history first, then the content checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcShadingDevice)) return false;
            var other = (IfcShadingDevice)item;
            return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
        }
        /// <summary>
        /// Compares only the content attributes, by reference entry, matching the fields used in
        /// ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcShadingDevice)) return false;
            var other = (IfcShadingDevice)item;
            return Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement 
			&& Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType;
        }
        /// <summary>
        /// Reference entries go through ImportIO.Add, while the enum is added by hand as bytes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,
                                      Entry<IfcId> description_4,
                                      Entry<IfcId> objectType_5,
                                      Entry<IfcId> objectPlacement_6,
                                      Entry<IfcId> representation_7,
                                      Entry<IfcId> tag_8,
                                      Entry<IfcShadingDeviceTypeEnum> predefinedType_9)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);ImportIO.Add(hash, description_4);ImportIO.Add(hash, objectType_5);ImportIO.Add(hash, objectPlacement_6);ImportIO.Add(hash, representation_7);ImportIO.Add(hash, tag_8);
            // The entry state byte is always added, and the enum value only when a value is
            // present. An unset entry therefore hashes the same whatever placeholder it holds,
            // while a set entry is told apart from an unset one.
            hash.Add((Byte)predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value) {
            hash.Add((Byte)predefinedType_9.Value);
            }
            var result = hash.Inverse;
            return result;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Follows the same field order as DeepEquals. References are hashed through AddDeepHash,
        /// the enum uses the same state-then-value bytes as the content hash, and the add-on set
        /// for this id is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var contentHash = new Crc32();
            contentHash.AddDeepHash(Database, Name, addOns);
            contentHash.AddDeepHash(Database, Description, addOns);
            contentHash.AddDeepHash(Database, ObjectType, addOns);
            contentHash.AddDeepHash(Database, ObjectPlacement, addOns);
            contentHash.AddDeepHash(Database, Representation, addOns);
            contentHash.AddDeepHash(Database, Tag, addOns);
            contentHash.Add((Byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value) {
            contentHash.Add((Byte)PredefinedType.Value);
            }
            var thisIfcIdAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> thisIfcIdAddOnsT) ?
                thisIfcIdAddOnsT : null;
            contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisIfcIdAddOns, addOns, true));
            return contentHash.Inverse;
        }
        /// <summary>
        /// Checks each reference through both databases, then compares PredefinedType as an entry,
        /// then the add-on sets. It returns at the first mismatch, and GlobalId and OwnerHistory
        /// are not considered.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcShadingDevice)) return false;
            var other = (IfcShadingDevice)item;
            if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if(!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if(!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if(!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if(!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            // Entry comparison covers both the state and the value, so a null type never equals a
            // set one.
            if(PredefinedType != other.PredefinedType) return false;
            var thisIfcIdAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisIfcIdAddOnsT) ?
                thisIfcIdAddOnsT : null;
            var itemIfcIdAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemIfcIdAddOnsT) ?
                itemIfcIdAddOnsT : null;
            // The final result rests on the add-on sets once all attributes have matched.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIfcIdAddOns, thisAddOns, other.Database, itemIfcIdAddOns, itemAddOns, true);
        }
    }
}
