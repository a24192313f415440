/*
 * Defines three IFC2x3 surface-style entities as immutable records stored in an IfcDatabase. Each
 * entity follows the same pattern. The public constructor hashes the attributes and registers the
 * object. Spawn reuses an existing equal object or creates one under the next free id. A static
 * Try…FromIfcString method builds the object from positional STEP parameter strings, and ToString
 * writes it back as a STEP line. The content hash, SameContent and the deep hash and equality
 * methods must stay in step, because the database looks up duplicates through them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc2x3
{
   /// <summary>
   /// Surface style with an optional side and a set of style element ids; the name is passed
   /// through to the IfcPresentationStyle base, which also receives the content hash.
   /// </summary>
   public sealed class IfcSurfaceStyle : IfcPresentationStyle , IIfcPresentationStyleSelect, IEquatable<IIfcBase>
   {
        #region Attributes
        /// <summary>
        /// Stored as an Entry, so an unset side is told apart by its Data tag, not by the enum
        /// value alone.
        /// </summary>
        public readonly Entry<IfcSurfaceSide> Side; // : OPTIONAL IfcSurfaceSide;
        /// <summary>
        /// Holds ids of other objects, not the objects themselves; they are resolved through
        /// Database wherever the code needs the referenced content.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > Styles; // : SET [1:5] OF IfcSurfaceStyleElementSelect;
        #endregion
        #region Common
        public override IfcClassId ClassId() { return IfcClassId.IfcSurfaceStyle; }
        #endregion
        #region Constructors
        /// <summary>
        /// Public path used by parsing and copying: hashes the three attributes, builds through the
        /// private constructor and then registers the object in the given database straight away.
        /// </summary>
        public IfcSurfaceStyle(IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1, // : OPTIONAL IfcLabel;
            Entry<IfcSurfaceSide> side_2, // : OPTIONAL IfcSurfaceSide;
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > styles_3 // : SET [1:5] OF IfcSurfaceStyleElementSelect;
        ) : this(database, id , name_1 , side_2 , styles_3 ,
            ComputeContentHash(name_1, side_2, styles_3))
        {
            // Registration happens only here and in Spawn, never in the private constructor, so
            // probe objects built with a null database stay out of every store.
            AddToDatabase();
        }
        #endregion
        #region Private Constructor
        /// <summary>
        /// Builds the object without registering it; callers pass an already computed hash so Spawn
        /// can reuse one hash for both the probe and the real object.
        /// </summary>
        private IfcSurfaceStyle(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1, // : OPTIONAL IfcLabel;
            Entry<IfcSurfaceSide> side_2, // : OPTIONAL IfcSurfaceSide;
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > styles_3, // : SET [1:5] OF IfcSurfaceStyleElementSelect;
            uint contentHash)
            : base(database, id , name_1 ,
                contentHash)
        {
            Side = side_2; // : OPTIONAL IfcSurfaceSide;
            Styles = styles_3; // : SET [1:5] OF IfcSurfaceStyleElementSelect;
        }
        #endregion
        #region Spawn
        /// <summary>
        /// Returns an object equal in content to the given attributes, creating one only when the
        /// database has none, so repeated calls with the same values give the same instance.
        /// </summary>
        public static IfcSurfaceStyle Spawn(IfcDatabase db,
            Entry<IfcId> name_1, // : OPTIONAL IfcLabel;
            Entry<IfcSurfaceSide> side_2, // : OPTIONAL IfcSurfaceSide;
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > styles_3 // : SET [1:5] OF IfcSurfaceStyleElementSelect;
        ) {
            var localContentHash =
                ComputeContentHash(name_1, side_2, styles_3);
            // The probe object has a null database and a null id and is never added; it exists
            // only so ExistingIfcId can match by hash and content.
            var equal = db.ExistingIfcId(new IfcSurfaceStyle(null, IfcId.Null , name_1 , side_2 , styles_3, localContentHash));
            if (equal != null)
                return (IfcSurfaceStyle)db.GetObject(new IfcId(equal.Select(x => x.Id).Min()));
            // A new id is one above the current maximum: with ids up to 107 in use, the new style
            // gets 108.
            IfcSurfaceStyle result = new IfcSurfaceStyle(db, new IfcId(db.MaxIfcId() + 1), name_1 , side_2 , styles_3, localContentHash);
            // Required because the private constructor does not register the object; without it
            // the returned style would be unknown to the database.
            result.AddToDatabase();
            return result; 
        }
        #endregion
        #region StepDataTable
        /// <summary>
        /// Parses the positional STEP parameters in the order name, side, styles; a parse failure
        /// is logged, flips the success flag and substitutes a Null entry, so an object is always
        /// returned and registered, even for bad input.
        /// </summary>
        public static (bool, IfcBase) TrySurfaceStyleFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            bool success = true;
            // A parameter list that is too short is read as "$", the STEP unset marker: with two
            // entries, Styles is parsed from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tName))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback keeps the constructor's inputs well-formed so hashing and
                // registration still work after an error.
                tName = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcSurfaceSide> tSide))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyle " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc2x3.IfcSurfaceSide> from " + s );
                tSide = new Entry<IfcSurfaceSide>(DataEntry.Null, IfcSurfaceSide.NULL);
            }
            s = 2 < data.Count ? data[2] : "$";
            // Styles is read with the select parser, which gets the database, unlike the plain id
            // and enum parsers above.
            if (!ImportIO.TrySelectFromIfcString( s, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > tStyles))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyle " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<SELECT (IfcId)> from " + s );
                // The fallback uses the shared empty id collection rather than null, so later set
                // hashing and comparison see an empty set.
                tStyles = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The public constructor is used, so even a partially failed parse leaves the object
            // in the database; callers must check the returned flag.
            return (success, new IfcSurfaceStyle(
		        database,
		        id,
		        tName,
		        tSide,
		        tStyles
            ));
        }
        #endregion
        #region toString
        /// <summary>
        /// Writes one STEP line such as "#5= IFCSURFACESTYLE(...);" with parameters in the same
        /// order the parser reads them; Name and Styles go through the select writer, which needs
        /// Database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString( IfcId) + "= IFCSURFACESTYLE(" +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.ToIfcString(Side) + "," +
            ImportIO.SelectToIfcString(Styles, Database) + ");"
            ;
        }
        #endregion
        #region ReferenceEnumeration
        /// <summary>
        /// Yields the base class references first, then every non-null style id, giving the ids
        /// this object depends on.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var i in base.ReferencedIfcIds())
                yield return i;
            // Styles is walked only when it holds a value and its collection exists; null ids
            // inside the set are skipped.
            if (Styles.Data == DataEntry.Value && Styles.Value != null)
                foreach (var i in Styles.Value.Where(id => !id.IsNull))
                    yield return i; // : SET [1:5] OF IfcSurfaceStyleElementSelect;
        }
        #endregion
        #region SaftyNet
        /// <summary>
        /// Creates the equivalent style in another database, translating this object's id and each
        /// referenced id through map; the map must already hold entries for the referenced objects.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy's own id is translated through the same map as its references.
            var lMap = IfcId.IfcIdCopy(map);
            var lName = Name.IfcIdCopy(map); // : OPTIONAL IfcLabel;
            // The side is an enum value, not a reference, so it is copied unchanged.
            var lSide = Side; // : OPTIONAL IfcSurfaceSide;
            var lStyles = Styles.IfcIdCopy(map); // : SET [1:5] OF IfcSurfaceStyleElementSelect;
            // The result is not kept because the public constructor already registers the copy in
            // the other database.
            new IfcSurfaceStyle(other, lMap , lName , lSide , lStyles);
        }
        #endregion
        #region IEquatableFunctions
        /// <summary>
        /// For this type, data equality and content equality are the same check.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Compares attribute values only, not ids or databases, so two styles in different
        /// databases with identical attributes are equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var u = item as IfcSurfaceStyle;
            // Styles uses the set comparison helper while the other two attributes use ==;
            // ComputeContentHash pairs it with AddExpressSet, and both must change together so
            // that equal objects keep equal hashes.
            return item != null && u != null &&
                Name == u.Name && // : OPTIONAL IfcLabel;
                Side == u.Side && // : OPTIONAL IfcSurfaceSide;
                Styles.ContentEqualsExpressSet(u.Styles); // : SET [1:5] OF IfcSurfaceStyleElementSelect;
        }
        #endregion
        #region ContentHashFunction
        /// <summary>
        /// CRC32 over the three attributes in declaration order; Spawn and both constructors rely
        /// on it matching SameContent.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_1, // : OPTIONAL IfcLabel;
            Entry<IfcSurfaceSide> side_2, // : OPTIONAL IfcSurfaceSide;
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > styles_3 // : SET [1:5] OF IfcSurfaceStyleElementSelect;
        ) {
            Crc32 ch = new Crc32();
            ch.Add(name_1) ; // : OPTIONAL IfcLabel;
            // The Data tag is hashed first so an unset side hashes differently from a set one.
            ch.Add((byte)side_2.Data); // : OPTIONAL IfcSurfaceSide;
            // The enum value is added only when present, so two unset sides hash alike whatever
            // value their entries carry.
            if (side_2.Data == DataEntry.Value) ch.Add((byte)side_2.Value);
            ch.AddExpressSet(styles_3) ; // : SET [1:5] OF IfcSurfaceStyleElementSelect;
            return ch.Inverse;
        }
        #endregion
        #region DeepComparison
        /// <summary>
        /// This style attaches to no other object as an add-on, so it contributes nothing to other
        /// objects' add-on lists.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike the content hash, this follows Name and Styles into the referenced objects
        /// through Database, then mixes in the deep hash of any add-ons recorded for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var ch = new Crc32();
            ch.AddDeepHash(Database, Name, addOns); // : OPTIONAL IfcLabel;
            ch.Add((byte)Side.Data); // : OPTIONAL IfcSurfaceSide;
            if (Side.Data == DataEntry.Value) ch.Add((byte)Side.Value);
            ch.AddDeepHashExpressSet(Database, Styles, addOns); // : SET [1:5] OF IfcSurfaceStyleElementSelect;
            // A null dictionary or a missing entry both give a null add-on list for this object.
            var lAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tValue) ? tValue : null;
            // The add-on hash is added even when the list is null, so all objects of this type end
            // with the same kind of trailing value.
            ch.Add(SharedDeepComparison.DeepHashExpressSet(Database, lAddOns, addOns, true));
            return ch.Inverse;
        }

        /// <summary>
        /// Structural comparison that can span two databases: references are compared through what
        /// they point to, not by id, then the add-on lists of both objects are compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var inst = item as IfcSurfaceStyle;
            if (inst == null)
                return false;

            if (!Database.DeepEquals(Name, thisAddOns, inst.Database, inst.Name, itemAddOns))
                return false;
            // Side holds no reference, so a direct comparison is enough here.
            if (Side != inst.Side)
                return false;
            if (!Database.DeepEqualsExpressSet(Styles, thisAddOns, inst.Database, inst.Styles, itemAddOns))
                return false;
            // Each object's add-ons are looked up in its own dictionary under its own id, since
            // the two ids may differ between databases.
            var lAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tValue) ? tValue : null;
            var iAddOns = itemAddOns != null && itemAddOns.TryGetValue(inst.IfcId, out List<IfcId> tValue2) ? tValue2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, lAddOns, thisAddOns, inst.Database, iAddOns, itemAddOns, true))
                return false;
            return true;
        }
        #endregion
    }
   /// <summary>
   /// Lighting parameters of a surface: four colour references, each stored as an entry holding an
   /// id.
   /// </summary>
   public sealed class IfcSurfaceStyleLighting : IfcBase , IIfcSurfaceStyleElementSelect, IEquatable<IIfcBase>
   {
        #region Attributes
        public readonly Entry<IfcId> DiffuseTransmissionColour; // : IfcColourRgb;
        public readonly Entry<IfcId> DiffuseReflectionColour; // : IfcColourRgb;
        public readonly Entry<IfcId> TransmissionColour; // : IfcColourRgb;
        public readonly Entry<IfcId> ReflectanceColour; // : IfcColourRgb;
        #endregion
        #region Common
        public override IfcClassId ClassId() { return IfcClassId.IfcSurfaceStyleLighting; }
        #endregion
        #region Constructors
        /// <summary>
        /// Hashes all four colour references, builds the object and registers it in the database.
        /// </summary>
        public IfcSurfaceStyleLighting(IfcDatabase database,
            IfcId id,
            Entry<IfcId> diffuseTransmissionColour_1, // : IfcColourRgb;
            Entry<IfcId> diffuseReflectionColour_2, // : IfcColourRgb;
            Entry<IfcId> transmissionColour_3, // : IfcColourRgb;
            Entry<IfcId> reflectanceColour_4 // : IfcColourRgb;
        ) : this(database, id , diffuseTransmissionColour_1 , diffuseReflectionColour_2 , transmissionColour_3 , reflectanceColour_4 ,
            ComputeContentHash(diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4))
        {
            AddToDatabase();
        }
        #endregion
        #region Private Constructor
        /// <summary>
        /// Builds without registering, for Spawn's probe and result objects.
        /// </summary>
        private IfcSurfaceStyleLighting(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> diffuseTransmissionColour_1, // : IfcColourRgb;
            Entry<IfcId> diffuseReflectionColour_2, // : IfcColourRgb;
            Entry<IfcId> transmissionColour_3, // : IfcColourRgb;
            Entry<IfcId> reflectanceColour_4, // : IfcColourRgb;
            uint contentHash)
            : base(database, id , contentHash)
        {
            DiffuseTransmissionColour = diffuseTransmissionColour_1; // : IfcColourRgb;
            DiffuseReflectionColour = diffuseReflectionColour_2; // : IfcColourRgb;
            TransmissionColour = transmissionColour_3; // : IfcColourRgb;
            ReflectanceColour = reflectanceColour_4; // : IfcColourRgb;
        }
        #endregion
        #region Spawn
        /// <summary>
        /// Returns the existing lighting entity with the same four colour ids, or registers a new
        /// one under the next free id.
        /// </summary>
        public static IfcSurfaceStyleLighting Spawn(IfcDatabase db,
            Entry<IfcId> diffuseTransmissionColour_1, // : IfcColourRgb;
            Entry<IfcId> diffuseReflectionColour_2, // : IfcColourRgb;
            Entry<IfcId> transmissionColour_3, // : IfcColourRgb;
            Entry<IfcId> reflectanceColour_4 // : IfcColourRgb;
        ) {
            var localContentHash =
                ComputeContentHash(diffuseTransmissionColour_1, diffuseReflectionColour_2, transmissionColour_3, reflectanceColour_4);
            // The unregistered probe with a null database is used only for the lookup.
            var equal = db.ExistingIfcId(new IfcSurfaceStyleLighting(null, IfcId.Null , diffuseTransmissionColour_1 , diffuseReflectionColour_2 , transmissionColour_3 , reflectanceColour_4, localContentHash));
            if (equal != null)
                return (IfcSurfaceStyleLighting)db.GetObject(new IfcId(equal.Select(x => x.Id).Min()));
            // The id is one above the database maximum, then the object is explicitly registered
            // below, since this constructor does not do it.
            IfcSurfaceStyleLighting result = new IfcSurfaceStyleLighting(db, new IfcId(db.MaxIfcId() + 1), diffuseTransmissionColour_1 , diffuseReflectionColour_2 , transmissionColour_3 , reflectanceColour_4, localContentHash);
            result.AddToDatabase();
            return result;
        }
        #endregion
        #region StepDataTable
        /// <summary>
        /// Reads four colour references in declaration order; each failure is logged, clears the
        /// success flag and falls back to a Null entry with a null id.
        /// </summary>
        public static (bool, IfcBase) TrySurfaceStyleLightingFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            bool success = true;
            // Missing trailing parameters are read as "$", so a list with three entries leaves
            // ReflectanceColour to be parsed from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tDiffuseTransmissionColour))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleLighting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tDiffuseTransmissionColour = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tDiffuseReflectionColour))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleLighting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tDiffuseReflectionColour = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tTransmissionColour))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleLighting " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                tTransmissionColour = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tReflectanceColour))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleLighting " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + s );
                tReflectanceColour = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Registered by the public constructor whether or not every parameter parsed.
            return (success, new IfcSurfaceStyleLighting(
		        database,
		        id,
		        tDiffuseTransmissionColour,
		        tDiffuseReflectionColour,
		        tTransmissionColour,
		        tReflectanceColour
            ));
        }
        #endregion
        #region toString
        /// <summary>
        /// Writes the four colour references in the same order the parser reads them.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString( IfcId) + "= IFCSURFACESTYLELIGHTING(" +
            ImportIO.ToIfcString(DiffuseTransmissionColour) + "," + // : IfcColourRgb;
            ImportIO.ToIfcString(DiffuseReflectionColour) + "," + // : IfcColourRgb;
            ImportIO.ToIfcString(TransmissionColour) + "," + // : IfcColourRgb;
            ImportIO.ToIfcString(ReflectanceColour) + ");" // : IfcColourRgb;
            ;
        }
        #endregion
        #region ReferenceEnumeration
        /// <summary>
        /// Yields up to four ids, in declaration order, skipping colours that are unset or hold a
        /// null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (DiffuseTransmissionColour.Data == DataEntry.Value)
            {
                var e = DiffuseTransmissionColour.Value;
                if (!e.IsNull)
                    yield return DiffuseTransmissionColour.Value; // : IfcColourRgb;
            }
            if (DiffuseReflectionColour.Data == DataEntry.Value)
            {
                var e = DiffuseReflectionColour.Value;
                if (!e.IsNull)
                    yield return DiffuseReflectionColour.Value; // : IfcColourRgb;
            }
            if (TransmissionColour.Data == DataEntry.Value)
            {
                var e = TransmissionColour.Value;
                if (!e.IsNull)
                    yield return TransmissionColour.Value; // : IfcColourRgb;
            }
            if (ReflectanceColour.Data == DataEntry.Value)
            {
                var e = ReflectanceColour.Value;
                if (!e.IsNull)
                    yield return ReflectanceColour.Value; // : IfcColourRgb;
            }
        }

        #endregion
        #region SaftyNet
        /// <summary>
        /// Copies into the other database, translating the object's own id and all four colour ids
        /// through map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var lMap = IfcId.IfcIdCopy(map);
            var lDiffuseTransmissionColour = DiffuseTransmissionColour.IfcIdCopy(map); // : IfcColourRgb;
            var lDiffuseReflectionColour = DiffuseReflectionColour.IfcIdCopy(map); // : IfcColourRgb;
            var lTransmissionColour = TransmissionColour.IfcIdCopy(map); // : IfcColourRgb;
            var lReflectanceColour = ReflectanceColour.IfcIdCopy(map); // : IfcColourRgb;
            new IfcSurfaceStyleLighting(other, lMap , lDiffuseTransmissionColour , lDiffuseReflectionColour , lTransmissionColour , lReflectanceColour);
        }
        #endregion
        #region IEquatableFunctions
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Compares the four colour entries by value; the ids themselves are compared, not the
        /// colours they refer to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var u = item as IfcSurfaceStyleLighting;
            return item != null && u != null &&
                DiffuseTransmissionColour == u.DiffuseTransmissionColour && // : IfcColourRgb;
                DiffuseReflectionColour == u.DiffuseReflectionColour && // : IfcColourRgb;
                TransmissionColour == u.TransmissionColour && // : IfcColourRgb;
                ReflectanceColour == u.ReflectanceColour; // : IfcColourRgb;
        }
        #endregion
        #region ContentHashFunction
        /// <summary>
        /// CRC32 over the four colour entries in declaration order, consistent with SameContent.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> diffuseTransmissionColour_1, // : IfcColourRgb;
            Entry<IfcId> diffuseReflectionColour_2, // : IfcColourRgb;
            Entry<IfcId> transmissionColour_3, // : IfcColourRgb;
            Entry<IfcId> reflectanceColour_4 // : IfcColourRgb;
        ) {
            Crc32 ch = new Crc32();
            ch.Add(diffuseTransmissionColour_1) ; // : IfcColourRgb;
            ch.Add(diffuseReflectionColour_2) ; // : IfcColourRgb;
            ch.Add(transmissionColour_3) ; // : IfcColourRgb;
            ch.Add(reflectanceColour_4) ; // : IfcColourRgb;
            return ch.Inverse;
        }
        #endregion
        #region DeepComparison
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes the colours through Database so two lighting entities pointing at different but
        /// equal colour objects hash alike, then adds the add-on deep hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var ch = new Crc32();
            ch.AddDeepHash(Database, DiffuseTransmissionColour, addOns); // : IfcColourRgb;
            ch.AddDeepHash(Database, DiffuseReflectionColour, addOns); // : IfcColourRgb;
            ch.AddDeepHash(Database, TransmissionColour, addOns); // : IfcColourRgb;
            ch.AddDeepHash(Database, ReflectanceColour, addOns); // : IfcColourRgb;
            var lAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tValue) ? tValue : null;
            ch.Add(SharedDeepComparison.DeepHashExpressSet(Database, lAddOns, addOns, true));
            return ch.Inverse;
        }

        /// <summary>
        /// Each colour is compared through the objects it refers to across both databases; the
        /// first mismatch returns false before the add-on lists are compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var inst = item as IfcSurfaceStyleLighting;
            if (inst == null)
                return false;

            if (!Database.DeepEquals(DiffuseTransmissionColour, thisAddOns, inst.Database, inst.DiffuseTransmissionColour, itemAddOns))
                return false;
            if (!Database.DeepEquals(DiffuseReflectionColour, thisAddOns, inst.Database, inst.DiffuseReflectionColour, itemAddOns))
                return false;
            if (!Database.DeepEquals(TransmissionColour, thisAddOns, inst.Database, inst.TransmissionColour, itemAddOns))
                return false;
            if (!Database.DeepEquals(ReflectanceColour, thisAddOns, inst.Database, inst.ReflectanceColour, itemAddOns))
                return false;
            var lAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tValue) ? tValue : null;
            var iAddOns = itemAddOns != null && itemAddOns.TryGetValue(inst.IfcId, out List<IfcId> tValue2) ? tValue2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, lAddOns, thisAddOns, inst.Database, iAddOns, itemAddOns, true))
                return false;
            return true;
        }
        #endregion
    }
   /// <summary>
   /// Refraction parameters of a surface: two optional real numbers and no references to other
   /// objects.
   /// </summary>
   public sealed class IfcSurfaceStyleRefraction : IfcBase , IIfcSurfaceStyleElementSelect, IEquatable<IIfcBase>
   {
        #region Attributes
        /// <summary>
        /// An unset value is marked by the entry's Data tag; the double carried with it is not
        /// meaningful then.
        /// </summary>
        public readonly Entry<double> RefractionIndex; // : OPTIONAL REAL;
        public readonly Entry<double> DispersionFactor; // : OPTIONAL REAL;
        #endregion
        #region Common
        public override IfcClassId ClassId() { return IfcClassId.IfcSurfaceStyleRefraction; }
        #endregion
        #region Constructors
        /// <summary>
        /// Hashes both numbers, builds the object and registers it straight away.
        /// </summary>
        public IfcSurfaceStyleRefraction(IfcDatabase database,
            IfcId id,
            Entry<double> refractionIndex_1, // : OPTIONAL REAL;
            Entry<double> dispersionFactor_2 // : OPTIONAL REAL;
        ) : this(database, id , refractionIndex_1 , dispersionFactor_2 ,
            ComputeContentHash(refractionIndex_1, dispersionFactor_2))
        {
            AddToDatabase();
        }
        #endregion
        #region Private Constructor
        private IfcSurfaceStyleRefraction(
            IfcDatabase database,
            IfcId id,
            Entry<double> refractionIndex_1, // : OPTIONAL REAL;
            Entry<double> dispersionFactor_2, // : OPTIONAL REAL;
            uint contentHash)
            : base(database, id , contentHash)
        {
            RefractionIndex = refractionIndex_1; // : OPTIONAL REAL;
            DispersionFactor = dispersionFactor_2; // : OPTIONAL REAL;
        }
        #endregion
        #region Spawn
        /// <summary>
        /// Reuses the lowest-id object whose two numbers match the arguments, or registers a new
        /// one under maximum id plus one.
        /// </summary>
        public static IfcSurfaceStyleRefraction Spawn(IfcDatabase db,
            Entry<double> refractionIndex_1, // : OPTIONAL REAL;
            Entry<double> dispersionFactor_2 // : OPTIONAL REAL;
        ) {
            var localContentHash =
                ComputeContentHash(refractionIndex_1, dispersionFactor_2);
            var equal = db.ExistingIfcId(new IfcSurfaceStyleRefraction(null, IfcId.Null , refractionIndex_1 , dispersionFactor_2, localContentHash));
            if (equal != null)
                return (IfcSurfaceStyleRefraction)db.GetObject(new IfcId(equal.Select(x => x.Id).Min()));
            IfcSurfaceStyleRefraction result = new IfcSurfaceStyleRefraction(db, new IfcId(db.MaxIfcId() + 1), refractionIndex_1 , dispersionFactor_2, localContentHash);
            result.AddToDatabase();
            return result;
        }
        #endregion
        #region StepDataTable
        /// <summary>
        /// Parses both numbers from their STEP strings; a failure is logged, clears the success
        /// flag and falls back to a Null entry.
        /// </summary>
        public static (bool, IfcBase) TrySurfaceStyleRefractionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            bool success = true;
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> tRefractionIndex))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRefraction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                // The zero only fills the value slot; the Null tag marks the attribute as unset.
                tRefractionIndex = new Entry<double>(DataEntry.Null, 0d);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> tDispersionFactor))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcSurfaceStyleRefraction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                tDispersionFactor = new Entry<double>(DataEntry.Null, 0d);
            }

            return (success, new IfcSurfaceStyleRefraction(
		        database,
		        id,
		        tRefractionIndex,
		        tDispersionFactor
            ));
        }
        #endregion
        #region toString
        public override string ToString()
        {
            return ImportIO.ToIfcString( IfcId) + "= IFCSURFACESTYLEREFRACTION(" +
            ImportIO.ToIfcString(RefractionIndex) + "," + // : OPTIONAL REAL;
            ImportIO.ToIfcString(DispersionFactor) + ");" // : OPTIONAL REAL;
            ;
        }
        #endregion
        #region ReferenceEnumeration
        /// <summary>
        /// No attribute holds an id, so nothing is referenced.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        #endregion
        #region SaftyNet
        /// <summary>
        /// Only the object's own id is translated through map; both numbers are copied unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var lMap = IfcId.IfcIdCopy(map);
            var lRefractionIndex = RefractionIndex; // : OPTIONAL REAL;
            var lDispersionFactor = DispersionFactor; // : OPTIONAL REAL;
            new IfcSurfaceStyleRefraction(other, lMap , lRefractionIndex , lDispersionFactor);
        }
        #endregion
        #region IEquatableFunctions
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Compares both entries with ==, which covers their Data tags as well as their values.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var u = item as IfcSurfaceStyleRefraction;
            return item != null && u != null &&
                RefractionIndex == u.RefractionIndex && // : OPTIONAL REAL;
                DispersionFactor == u.DispersionFactor; // : OPTIONAL REAL;
        }
        #endregion
        #region ContentHashFunction
        /// <summary>
        /// CRC32 over the two entries in declaration order, paired with SameContent.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<double> refractionIndex_1, // : OPTIONAL REAL;
            Entry<double> dispersionFactor_2 // : OPTIONAL REAL;
        ) {
            Crc32 ch = new Crc32();
            ch.Add(refractionIndex_1) ; // : OPTIONAL REAL;
            ch.Add(dispersionFactor_2) ; // : OPTIONAL REAL;
            return ch.Inverse;
        }
        #endregion
        #region DeepComparison
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// With no references to follow, the numbers are hashed as stored, and the only deep part
        /// is the add-on hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var ch = new Crc32();
            ch.Add(RefractionIndex) ; // : OPTIONAL REAL;
            ch.Add(DispersionFactor) ; // : OPTIONAL REAL;
            var lAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tValue) ? tValue : null;
            ch.Add(SharedDeepComparison.DeepHashExpressSet(Database, lAddOns, addOns, true));
            return ch.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var inst = item as IfcSurfaceStyleRefraction;
            if (inst == null)
                return false;

            // Direct comparisons suffice because neither attribute points into a database; only
            // the add-on check needs both databases.
            if (RefractionIndex != inst.RefractionIndex)
                return false;
            if (DispersionFactor != inst.DispersionFactor)
                return false;
            var lAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tValue) ? tValue : null;
            var iAddOns = itemAddOns != null && itemAddOns.TryGetValue(inst.IfcId, out List<IfcId> tValue2) ? tValue2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, lAddOns, thisAddOns, inst.Database, iAddOns, itemAddOns, true))
                return false;
            return true;
        }
        #endregion
    }
} // NotIfc namespace
