/*
 * Holds one Ifc2x3 permeable covering property set: two required enum attributes, two optional
 * lengths stored as doubles and an optional shape aspect reference, on top of the inherited
 * GlobalId, OwnerHistory, Name and Description. Objects reach the database in three ways: the
 * public constructor, which hashes every attribute except GlobalId and OwnerHistory and then calls
 * AddToDatabase; Spawn, which first rejects a GlobalId the database already holds and takes the id
 * one above the current maximum; and the parser, which reads a positional list of STEP attribute
 * strings. ToString writes the attributes back in that same order. The rest serves reference
 * statistics, copying into another database, and shallow and deep comparison, where the deep forms
 * pass referenced attributes and add-on lists to helpers instead of comparing raw ids.
 */
#pragma warning disable CS0660 // Type defines operator == or operator != but does not override Object.Equals(object o)
#pragma warning disable CS0661 // Type defines operator == or operator != but does not override Object.GetHashCode()
#pragma warning disable 1591 // Ignore "Missing XML comment for publicly visible type or member"
#pragma warning disable 1573 // Ignore "Missing XML comment for parameter", as some XML is generated from IFC schema, where the
// parameter is not described.

using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{
    // From:
    // ENTITY IfcPermeableCoveringProperties
    //   SUBTYPE OF(IfcPropertySetDefinition);
    //     OperationType   : IfcPermeableCoveringOperationEnum;
    //     PanelPosition   : IfcWindowPanelPositionEnum;
    //     FrameDepth      : OPTIONAL IfcPositiveLengthMeasure;
    //     FrameThickness  : OPTIONAL IfcPositiveLengthMeasure;
    //     ShapeAspectStyle: OPTIONAL IfcShapeAspect;

    // ****************************************************************************************************
    /// <summary>
    /// Please refer to: Xml-string //!path/p:ENTITY[@name = "IfcPermeableCoveringProperties"]
    /// </summary>
    //  ****************************************************************************************************
    public sealed class IfcPermeableCoveringProperties : IfcPropertySetDefinition
    {
        // ****************************************************************************************************
        /// <summary>
        /// Gets the ClassId that uniquely identifies an instance of the class that overrides this method.
        /// </summary>
        /// <returns>The class id.</returns>
        //  ****************************************************************************************************
        public override IfcClassId ClassId() { return IfcClassId.IfcPermeableCoveringProperties; }

        // ****************************************************************************************************
        /// <summary>
        /// OperationType
        /// </summary>
        //  ****************************************************************************************************
        public readonly Entry<IfcPermeableCoveringOperationEnum> OperationType;

        // ****************************************************************************************************
        /// <summary>
        /// PanelPosition
        /// </summary>
        //  ****************************************************************************************************
        public readonly Entry<IfcWindowPanelPositionEnum> PanelPosition;

        // ****************************************************************************************************
        /// <summary>
        /// FrameDepth
        /// </summary>
        //  ****************************************************************************************************
        public readonly Entry<double> FrameDepth;

        // ****************************************************************************************************
        /// <summary>
        /// FrameThickness
        /// </summary>
        //  ****************************************************************************************************
        public readonly Entry<double> FrameThickness;

        // ****************************************************************************************************
        /// <summary>
        /// ShapeAspectStyle
        /// </summary>
        //  ****************************************************************************************************
        public readonly Entry<IfcId> ShapeAspectStyle;

        // **************************************************************************************************** 
        /// <summary>
        /// Public constructor that sets values and adds the new instance to the given database.
        /// </summary>
        /// <param name="database">Database the new class instance is related to.</param>
        /// <param name="id">Unique id of the IFC object. In this version it must be positive. In previous
        /// versions it is possible to create instances with negative id:s.</param>
        /// <param name="globalId">Value of the attribute.</param>
        /// <param name="ownerHistory">Value of the attribute.</param>
        /// <param name="name">Value of the attribute.</param>
        /// <param name="description">Value of the attribute.</param>
        /// <param name="operationType">Value of the attribute.</param>
        /// <param name="panelPosition">Value of the attribute.</param>
        /// <param name="frameDepth">Value of the attribute.</param>
        /// <param name="frameThickness">Value of the attribute.</param>
        /// <param name="shapeAspectStyle">Value of the attribute.</param>
        //  ****************************************************************************************************
        public IfcPermeableCoveringProperties(IfcDatabase database, IfcId id,
            QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name,
            Entry<IfcId> description, Entry<IfcPermeableCoveringOperationEnum> operationType, Entry<IfcWindowPanelPositionEnum> panelPosition,
            Entry<double> frameDepth, Entry<double> frameThickness, Entry<IfcId> shapeAspectStyle) :
            this(database, id, globalId, ownerHistory, name,
                description, operationType, panelPosition, frameDepth, frameThickness, shapeAspectStyle, ComputeContentHash(name, description, operationType, panelPosition, frameDepth, frameThickness, shapeAspectStyle))
        {
            // Registration happens here, not in the private constructor, so it runs only after the
            // chained constructor body has assigned every field below and the base has received
            // the content hash.
            AddToDatabase();
        }

        // **************************************************************************************************** 
        /// <summary>
        /// Private constructor that is either used when constructing an object using database
        /// and attributes or adding a new instance to database.
        /// </summary>
        /// <param name="database">Database the new class instance is related to.</param>
        /// <param name="id">Id as stored in database.</param>
        /// <param name="globalId">Attribute value.</param>
        /// <param name="ownerHistory">Attribute value.</param>
        /// <param name="name">Attribute value.</param>
        /// <param name="description">Attribute value.</param>
        /// <param name="operationType">Attribute value.</param>
        /// <param name="panelPosition">Attribute value.</param>
        /// <param name="frameDepth">Attribute value.</param>
        /// <param name="frameThickness">Attribute value.</param>
        /// <param name="shapeAspectStyle">Attribute value.</param>
        //  ****************************************************************************************************
        private IfcPermeableCoveringProperties(IfcDatabase database, IfcId id,
            QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description,
            Entry<IfcPermeableCoveringOperationEnum> operationType, Entry<IfcWindowPanelPositionEnum> panelPosition,
            Entry<double> frameDepth, Entry<double> frameThickness, Entry<IfcId> shapeAspectStyle, uint contentHash) :
            base(database, id, globalId, ownerHistory, name, description, contentHash)
        {
            // The base already holds a content hash that was computed from these same parameters
            // before any field was set, so these fields carry exactly the values that went into
            // the hash.
            OperationType = operationType;
            PanelPosition = panelPosition;
            FrameDepth = frameDepth;
            FrameThickness = frameThickness;
            ShapeAspectStyle = shapeAspectStyle;
        }

        // ****************************************************************************************************
        /// <summary>
        /// Creates a new instance and adds it to the given database, throws exception if GlobalId is already used
        /// in given database. All data items that are required cannot be null.
        /// </summary>
        /// <param name="db">Target database where new instance is added.</param>
        /// <param name="globalId"></param>
        /// <param name="ownerHistory"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="operationType"></param>
        /// <param name="panelPosition"></param>
        /// <param name="frameDepth"></param>
        /// <param name="frameThickness"></param>
        /// <param name="shapeAspectStyle"></param>
        /// <returns>New instance.</returns>
        //  ****************************************************************************************************
        public static IfcPermeableCoveringProperties Spawn(IfcDatabase db,
QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description,
Entry<IfcPermeableCoveringOperationEnum> operationType, Entry<IfcWindowPanelPositionEnum> panelPosition,
Entry<double> frameDepth, Entry<double> frameThickness, Entry<IfcId> shapeAspectStyle)
        {
            // A non-null lookup means an object with this GlobalId is already stored; Spawn then
            // throws rather than returning the existing object, so a GlobalId can be spawned only
            // once per database.
            if (db.GetIfcIdForGuid(globalId) != null)
                throw new Exception("IfcPermeableCoveringProperties.Spawn : database already contains guid " + globalId.IfcGuid);
            // The new id is one above the largest id in use, for example 121 when the maximum is
            // 120; the public constructor then computes the hash and adds the object to db.
            return new IfcPermeableCoveringProperties(db, new IfcId(db.MaxIfcId() + 1),
            globalId, ownerHistory, name, description, operationType, panelPosition,
            frameDepth, frameThickness, shapeAspectStyle);
        }

        // --------------------------------------------------------------------------------------------------------
        public static (bool, IfcBase) TryPermeableCoveringPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            // ok records whether every attribute parsed. A failure does not stop the parse: it is
            // logged, that attribute is set to a Null entry, and the object is still built and
            // returned with ok set to false.
            bool ok = true;

            // OwnerHistory    : IfcOwnerHistory;
            var s = (1 < data.Count) ? data[1] : "$";
            // Index 0 is not read because the GlobalId arrives already parsed as a parameter, so
            // OwnerHistory starts at index 1; any index past the end of data falls back to "$",
            // the STEP unset marker, so a short list leaves the trailing attributes unset.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory))
            {
                // Setting ok to false here, and at each later fallback, is what tells the caller
                // that one or more attributes were replaced after a parse failure.
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback pairs the Null state with IfcId.Null, so ReferencedIfcIds later
                // skips this attribute.
                ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Name            : OPTIONAL IfcLabel;
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Description     : OPTIONAL IfcText;
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // OperationType   : IfcPermeableCoveringOperationEnum;
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcPermeableCoveringOperationEnum> operationType))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcPermeableCoveringOperationEnum> from " + s);
                // An enum that fails to parse keeps the Null state together with the enum's NULL
                // member; ComputeContentHash and DeepHash then add only its state byte.
                operationType = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Null, IfcPermeableCoveringOperationEnum.NULL);
            }

            // PanelPosition   : IfcWindowPanelPositionEnum;
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcWindowPanelPositionEnum> panelPosition))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcWindowPanelPositionEnum> from " + s);
                // Same fallback as OperationType: the Null state with the NULL member, so the
                // value byte stays out of both hashes.
                panelPosition = new Entry<IfcWindowPanelPositionEnum>(DataEntry.Null, IfcWindowPanelPositionEnum.NULL);
            }

            // FrameDepth      : OPTIONAL IfcPositiveLengthMeasure;
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> frameDepth))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                // The Null state marks the length as unset; the 0 beside it is carried only so the
                // entry has a value.
                frameDepth = new Entry<double>(DataEntry.Null, 0);
            }

            // FrameThickness  : OPTIONAL IfcPositiveLengthMeasure;
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> frameThickness))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                frameThickness = new Entry<double>(DataEntry.Null, 0);
            }

            // ShapeAspectStyle: OPTIONAL IfcShapeAspect;
            s = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> shapeAspectStyle))
            {
                ok = false;
                Messages.Handle(Messages.Type.ERROR, "IfcPermeableCoveringProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // A null ShapeAspectStyle reference is skipped by ReferencedIfcIds, so it adds
                // nothing to the reference statistics.
                shapeAspectStyle = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The public constructor is used, so even a partly failed parse is hashed and added to
            // the database before the result is returned.
            return (ok, new IfcPermeableCoveringProperties(database, id, globalId, ownerHistory, name,
                description, operationType, panelPosition,
                frameDepth, frameThickness,
            shapeAspectStyle));
        }

        // ********************************************************************************************************
        /// <summary>
        /// Implicit string conversion.
        /// </summary>
        /// <returns>Class content as IFC format string.</returns> 
        //  ********************************************************************************************************
        public override string ToString()
        {
            // The order of the attributes matches the parser indices, with GlobalId first at index
            // 0. Name and Description are written with SelectToIfcString and the database, while
            // the enums, doubles and the ShapeAspectStyle reference are written directly.
            return ImportIO.ToIfcString(IfcId) + "= IFCPERMEABLECOVERINGPROPERTIES(" +
                GlobalId.ToIfcString() + "," +
            OwnerHistory.ToIfcString() + "," +
            Name.SelectToIfcString(Database) + "," +
            Description.SelectToIfcString(Database) + "," +
            OperationType.ToIfcString() + "," +
            PanelPosition.ToIfcString() + "," +
            FrameDepth.ToIfcString() + "," +
            FrameThickness.ToIfcString() + "," +
                ShapeAspectStyle.ToIfcString() + ");";
        }

        // ****************************************************************************************************
        /// <summary>
        /// This method is executed when the reference statistics is recalculated. In this method
        /// only cross references, neither attributes nor inverses, should be added, as in the
        /// default implementation. Other references have already been added unless
        /// they have bool caller = false parameter.
        /// </summary>
        /// <returns>Overriders of this method should return the cross referenced IFC ids, including
        /// duplicates, using yield return.</returns>
        //  ****************************************************************************************************
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The base references come first; the only reference added here is ShapeAspectStyle,
            // because the enum and double attributes hold no ids.
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            // An id is yielded only when the entry holds a Value and that id is not null; an entry
            // in the Null state or holding a null id adds nothing.
            if (ShapeAspectStyle.Data == DataEntry.Value)
            {
                var id = ShapeAspectStyle.Value;
                if (!id.IsNull)
                    yield return ShapeAspectStyle.Value;
            }
        }

        #region Automatically generated methods for copying and comparing IfcEntities.

        // --------------------------------------------------------------------------------------------------------
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // map gives each id its counterpart in the other database. Only the id-bearing
            // attributes go through it; OperationType, PanelPosition, FrameDepth, FrameThickness
            // and GlobalId are passed on unchanged.
            var copyIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var shapeAspectStyle = ShapeAspectStyle.IfcIdCopy(map);

            // result is not used afterwards; the public constructor adds the copy to other as a
            // side effect.
            var result = new IfcPermeableCoveringProperties(other, copyIfcId,
                GlobalId, ownerHistory, name, description, OperationType, PanelPosition, FrameDepth, FrameThickness, shapeAspectStyle);
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool SameData(IIfcBase item)
        {
            // Any item that is not an IfcPermeableCoveringProperties, null included, makes the
            // cast yield null and the method return false.
            var other = item as IfcPermeableCoveringProperties;
            if (other == null)
                return false;
            // SameData adds the GlobalId and OwnerHistory checks on top of SameContent, mirroring
            // the way ComputeContentHash leaves those two attributes out.
            if (GlobalId != other.GlobalId)
                return false;
            if (OwnerHistory != other.OwnerHistory)
                return false;
            // Once GlobalId and OwnerHistory match, the remaining attributes are checked by
            // SameContent.
            return SameContent(other);
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool SameContent(IIfcBase item)
        {
            // SameContent skips GlobalId and OwnerHistory, so two sets that differ only in those
            // two attributes still count as having the same content.
            var other = item as IfcPermeableCoveringProperties;
            if (other == null)
                return false;
            // Name, Description and ShapeAspectStyle are compared as stored ids, not by the
            // content they point to; DeepEquals is the comparison that passes them to the deep
            // helpers.
            if (Name != other.Name)
                return false;
            if (Description != other.Description)
                return false;
            if (OperationType != other.OperationType)
                return false;
            if (PanelPosition != other.PanelPosition)
                return false;
            // The doubles are compared through the Entry inequality operator, so any tolerance
            // depends on how Entry defines that operator.
            if (FrameDepth != other.FrameDepth)
                return false;
            if (FrameThickness != other.FrameThickness)
                return false;
            if (ShapeAspectStyle != other.ShapeAspectStyle)
                return false;
            // Reached only when all seven content attributes match.
            return true;
        }

        // --------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Computes the content hash from the attribute values, ignoring GlobalId and OwnerHistory.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description,
            Entry<IfcPermeableCoveringOperationEnum> operationType, Entry<IfcWindowPanelPositionEnum> panelPosition,
            Entry<double> frameDepth, Entry<double> frameThickness, Entry<IfcId> shapeAspectStyle)
        {
            // CRC32 is taken over the content attributes in declaration order; changing the order
            // changes every stored hash.
            var crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name);
            ImportIO.Add(crc32, description);
            // For each enum the state byte is always added, but the value byte only in the Value
            // state. A Null entry therefore hashes the same whatever enum value it carries, for
            // example the NULL member set by the parser fallback.
            crc32.Add((byte)operationType.Data);
            if (operationType.Data == DataEntry.Value)
                crc32.Add((byte)operationType.Value);
            // Same pattern for PanelPosition: the state byte first, then the value byte only when
            // a value is present.
            crc32.Add((byte)panelPosition.Data);
            if (panelPosition.Data == DataEntry.Value)
                crc32.Add((byte)panelPosition.Value);
            // The lengths and the ShapeAspectStyle reference are added through ImportIO.Add as
            // they are stored, with no lookup in a database.
            ImportIO.Add(crc32, frameDepth);
            ImportIO.Add(crc32, frameThickness);
            ImportIO.Add(crc32, shapeAspectStyle);
            // The hash ignores GlobalId and OwnerHistory, so two sets that differ only in those
            // attributes get the same content hash.
            return crc32.Inverse;
        }

        // --------------------------------------------------------------------------------------------------------
        public override IEnumerable<IfcId> AddOnTo()
        {
            // An empty sequence means this object is attached to no other object as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        // --------------------------------------------------------------------------------------------------------
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // DeepHash follows ComputeContentHash, except that Name, Description and
            // ShapeAspectStyle go to AddDeepHash together with the database and the add-on map
            // instead of being hashed as raw ids.
            var crc32 = new Obtevia.Crc32();

            // Name and Description are hashed before the enums and lengths, the same order
            // DeepEquals checks them in.
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            // The enums are hashed exactly as in ComputeContentHash, with the state byte always
            // and the value byte only for the Value state, since they hold no references.
            crc32.Add((byte)OperationType.Data);
            if (OperationType.Data == DataEntry.Value)
                crc32.Add((byte)OperationType.Value);
            crc32.Add((byte)PanelPosition.Data);
            if (PanelPosition.Data == DataEntry.Value)
                crc32.Add((byte)PanelPosition.Value);
            // The lengths are hashed by their stored values with ImportIO.Add, the same way as in
            // the content hash.
            ImportIO.Add(crc32, FrameDepth);
            ImportIO.Add(crc32, FrameThickness);
            // ShapeAspectStyle, the only reference among this class's own attributes, goes through
            // AddDeepHash after the enums and lengths.
            ImportDeepComparison.AddDeepHash(crc32, Database, ShapeAspectStyle, addOns);
            // The add-on list for this id is null when the map itself is null or holds no entry
            // for this id; in either case null is passed on to DeepHashExpressSet.
            var addOn = addOns != null && addOns.TryGetValue(this.IfcId, out var found) ? found : null;
            // The hash of the add-on set is added last, after every attribute.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

            // Inverse of the accumulated CRC32 covering the content attributes and the add-on set.
            return crc32.Inverse;
        }

        // --------------------------------------------------------------------------------------------------------
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A type mismatch, null included, fails the pattern match and returns false before any
            // attribute is compared.
            if (!(item is IfcPermeableCoveringProperties other))
                return false;
            // Name and Description are compared through the deep helper, each side with its own
            // database and add-on map, so objects in two different databases can be compared.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            // The enums and lengths hold no references, so they are compared directly with the
            // Entry operator, as in SameContent.
            if (OperationType != other.OperationType)
                return false;
            if (PanelPosition != other.PanelPosition)
                return false;
            if (FrameDepth != other.FrameDepth)
                return false;
            if (FrameThickness != other.FrameThickness)
                return false;
            // ShapeAspectStyle is the last attribute and goes through the deep helper, like Name
            // and Description.
            if (!ImportDeepComparison.DeepEquals(Database, ShapeAspectStyle, thisAddOns, other.Database, other.ShapeAspectStyle, itemAddOns))
                return false;
            // Each side looks up its own add-on list under its own id, getting null when its map
            // is null or has no entry for that id.
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisFound) ? thisFound : null;
            var otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound) ? otherFound : null;
            // The add-on sets are compared only after every attribute has matched, the same order
            // in which DeepHash adds them.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true))
                return false;

            // Returned only when all attributes and both add-on sets match.
            return true;
        }
        #endregion // Automatically generated methods for copying and comparing IfcEntities.

    }
}
