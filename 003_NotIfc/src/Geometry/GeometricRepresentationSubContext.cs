/*
 * Wraps a geometric representation sub-context: the context fields passed to its base plus a
 * parent context id, an optional target scale, a target view and an optional user-defined target
 * view name. Reading an existing item resolves its three text attributes from string ids through
 * item.Database.GetString and maps other absent attributes to null or IfcId.Null. Spawn works the
 * reverse way for the database's version: text goes into new string entries, null markers become
 * DataEntry.Null entries, the target view is converted to that schema's enumeration, and the
 * wrapper is built from the new item's id and the caller's arguments.
 */
using Obtevia.MicroIfc;
using NotIfc.IfcCommon;

namespace NotIfc.Geometry
{
    public sealed class GeometricRepresentationSubContext : GeometricRepresentationContext
    {
        /// <summary>
        /// Id of the parent context, or IfcId.Null when the item has none; only the id is held, the
        /// parent itself is not loaded.
        /// </summary>
        public readonly IfcId ParentContext;
        /// <summary>
        /// Null when the source item has no target scale or when Spawn was called with null.
        /// </summary>
        public readonly double? TargetScale;
        /// <summary>
        /// Unlike the other optional attributes, the target view has no null mapping;
        /// item.TargetView.Convert() is always called and its result stored.
        /// </summary>
        public readonly IfcGeometricProjectionEnum TargetView;
        /// <summary>
        /// Holds the text itself, not a string id: the constructors look it up with
        /// item.Database.GetString, and Spawn keeps the caller's string.
        /// </summary>
        public readonly string UserDefinedTargetView;

        override public RepresentationContextId RepresentationContextId => RepresentationContextId.GeometricRepresentationSubContext;

        /// <summary>
        /// Each string attribute is looked up only when present, so an absent ContextIdentifier,
        /// ContextType or UserDefinedTargetView yields null without a GetString call.
        /// </summary>
        public GeometricRepresentationSubContext(Ifc2x3.IfcGeometricRepresentationSubContext item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null, item.CoordinateSpaceDimension.HasValue ? item.CoordinateSpaceDimension.Value : null, item.Precision.HasValue ? item.Precision.Value : null, item.WorldCoordinateSystem.HasValue ? item.WorldCoordinateSystem.Value : IfcId.Null, item.TrueNorth.HasValue ? item.TrueNorth.Value : IfcId.Null, item.ParentContext.HasValue ? item.ParentContext.Value : IfcId.Null, item.TargetScale.HasValue ? item.TargetScale.Value : null, item.TargetView.Convert(), item.UserDefinedTargetView.HasValue ? item.Database.GetString(item.UserDefinedTargetView.Value) : null) { }
        public GeometricRepresentationSubContext(Ifc4.IfcGeometricRepresentationSubContext item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null, item.CoordinateSpaceDimension.HasValue ? item.CoordinateSpaceDimension.Value : null, item.Precision.HasValue ? item.Precision.Value : null, item.WorldCoordinateSystem.HasValue ? item.WorldCoordinateSystem.Value : IfcId.Null, item.TrueNorth.HasValue ? item.TrueNorth.Value : IfcId.Null, item.ParentContext.HasValue ? item.ParentContext.Value : IfcId.Null, item.TargetScale.HasValue ? item.TargetScale.Value : null, item.TargetView.Convert(), item.UserDefinedTargetView.HasValue ? item.Database.GetString(item.UserDefinedTargetView.Value) : null) { }
        public GeometricRepresentationSubContext(Ifc4x3Add2.IfcGeometricRepresentationSubContext item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.ContextIdentifier.HasValue ? item.Database.GetString(item.ContextIdentifier.Value) : null, item.ContextType.HasValue ? item.Database.GetString(item.ContextType.Value) : null, item.CoordinateSpaceDimension.HasValue ? item.CoordinateSpaceDimension.Value : null, item.Precision.HasValue ? item.Precision.Value : null, item.WorldCoordinateSystem.HasValue ? item.WorldCoordinateSystem.Value : IfcId.Null, item.TrueNorth.HasValue ? item.TrueNorth.Value : IfcId.Null, item.ParentContext.HasValue ? item.ParentContext.Value : IfcId.Null, item.TargetScale.HasValue ? item.TargetScale.Value : null, item.TargetView.Convert(), item.UserDefinedTargetView.HasValue ? item.Database.GetString(item.UserDefinedTargetView.Value) : null) { }

        /// <summary>
        /// Takes coordinateSpaceDimension as int? because a read item may lack it, while Spawn
        /// always supplies an int; the first eight arguments go to the base constructor and the
        /// last four are kept here.
        /// </summary>
        private GeometricRepresentationSubContext(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, string contextIdentifier, string contextType, int? coordinateSpaceDimension, double? precision, IfcId worldCoordinateSystem, IfcId trueNorth, IfcId parentContext, double? targetScale, IfcGeometricProjectionEnum targetView, string userDefinedTargetView)
            : base(version, ifcId, contextIdentifier, contextType, coordinateSpaceDimension, precision, worldCoordinateSystem, trueNorth)
        {
            ParentContext = parentContext;
            TargetScale = targetScale;
            TargetView = targetView;
            UserDefinedTargetView = userDefinedTargetView;
        }

        /// <summary>
        /// coordinateSpaceDimension is a plain int here and is always written as a DataEntry.Value
        /// entry, so a spawned sub-context never has an absent dimension. Optional doubles that are
        /// null become a DataEntry.Null entry carrying 0; for example precision null with
        /// targetScale 0.01 writes a null precision entry and a value entry of 0.01, and the
        /// wrapper keeps null and 0.01.
        /// </summary>
        public static GeometricRepresentationSubContext Spawn(Database db, string contextIdentifier, string contextType, int coordinateSpaceDimension, double? precision, IfcId worldCoordinateSystem, IfcId trueNorth, IfcId parentContext, double? targetScale, IfcGeometricProjectionEnum targetView, string userDefinedTargetView)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // C# evaluates arguments left to right before the call, so the string
                        // entries for contextIdentifier, then contextType, then
                        // userDefinedTargetView are written to db2x3 before the sub-context entity
                        // itself.
                        var db2x3 = db.Database2x3;
                        // Each text argument gets its own string entry through
                        // ObteviaString.Spawn and is referenced by IfcId; a null string becomes a
                        // null entry, so no string entry is created for it.
                        var item = Ifc2x3.IfcGeometricRepresentationSubContext.Spawn(
                            db2x3,
                            contextIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, contextIdentifier).IfcId),
                            contextType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, contextType).IfcId),
                            new Entry<int>(DataEntry.Value, coordinateSpaceDimension),
                            precision.HasValue ? new Entry<double>(DataEntry.Value, precision.Value) : new Entry<double>(DataEntry.Null, 0),
                            worldCoordinateSystem.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, worldCoordinateSystem),
                            trueNorth.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, trueNorth),
                            parentContext.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentContext),
                            targetScale.HasValue ? new Entry<double>(DataEntry.Value, targetScale.Value) : new Entry<double>(DataEntry.Null, 0),
                            targetView.ConvertTo2x3(),
                            userDefinedTargetView == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc2x3.ObteviaString.Spawn(db2x3, userDefinedTargetView).IfcId));
                        // The wrapper stores the caller's strings and values, not the new string
                        // entries' ids, so ContextIdentifier reads back as the text passed in.
                        return new GeometricRepresentationSubContext(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, contextIdentifier, contextType, coordinateSpaceDimension, precision, worldCoordinateSystem, trueNorth, parentContext, targetScale, targetView, userDefinedTargetView);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        // Same steps as the Ifc2x3 branch, except that strings are created with
                        // Ifc4.ObteviaString.Spawn in db4 and the view goes through ConvertTo4.
                        var db4 = db.Database4;
                        var item = Ifc4.IfcGeometricRepresentationSubContext.Spawn(
                            db4,
                            contextIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, contextIdentifier).IfcId),
                            contextType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, contextType).IfcId),
                            new Entry<int>(DataEntry.Value, coordinateSpaceDimension),
                            precision.HasValue ? new Entry<double>(DataEntry.Value, precision.Value) : new Entry<double>(DataEntry.Null, 0),
                            worldCoordinateSystem.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, worldCoordinateSystem),
                            trueNorth.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, trueNorth),
                            parentContext.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentContext),
                            targetScale.HasValue ? new Entry<double>(DataEntry.Value, targetScale.Value) : new Entry<double>(DataEntry.Null, 0),
                            targetView.ConvertTo4(),
                            userDefinedTargetView == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4.ObteviaString.Spawn(db4, userDefinedTargetView).IfcId));
                        return new GeometricRepresentationSubContext(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, contextIdentifier, contextType, coordinateSpaceDimension, precision, worldCoordinateSystem, trueNorth, parentContext, targetScale, targetView, userDefinedTargetView);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        // Same steps again for the Ifc4x3Add2 schema, with ConvertTo4x3Add2 for
                        // the target view.
                        var db4x3Add2 = db.Database4x3Add2;
                        var item = Ifc4x3Add2.IfcGeometricRepresentationSubContext.Spawn(
                            db4x3Add2,
                            contextIdentifier == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, contextIdentifier).IfcId),
                            contextType == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, contextType).IfcId),
                            new Entry<int>(DataEntry.Value, coordinateSpaceDimension),
                            precision.HasValue ? new Entry<double>(DataEntry.Value, precision.Value) : new Entry<double>(DataEntry.Null, 0),
                            worldCoordinateSystem.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, worldCoordinateSystem),
                            trueNorth.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, trueNorth),
                            parentContext.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, parentContext),
                            targetScale.HasValue ? new Entry<double>(DataEntry.Value, targetScale.Value) : new Entry<double>(DataEntry.Null, 0),
                            targetView.ConvertTo4x3Add2(),
                            userDefinedTargetView == null ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, Ifc4x3Add2.ObteviaString.Spawn(db4x3Add2, userDefinedTargetView).IfcId));
                        return new GeometricRepresentationSubContext(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, contextIdentifier, contextType, coordinateSpaceDimension, precision, worldCoordinateSystem, trueNorth, parentContext, targetScale, targetView, userDefinedTargetView);
                    }
                // Unhandled versions throw before any string entry or entity is written.
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
