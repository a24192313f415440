namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Colour of a brep, face or other object, held as a packed 0xAARRGGBB index; it follows its
    /// object through copies, splits and merges like any attribute.
    /// </summary>
    public class IwColorAttribute : IwAttribute
    {
        /// <summary>Opaque light grey, the colour of faces that carry none.</summary>
        public const int DefaultFaceColorIndex = unchecked((int)0xFFC8C8C8);

        /// <summary>Opaque blue that highlights selected faces.</summary>
        public const int HighlightedFaceColorIndex = unchecked((int)0xFF3399FF);

        private int _color;

        public IwColorAttribute(int colorIndex)
        {
            _color = colorIndex;
        }

        private IwColorAttribute() { }

        /// <summary>The packed 0xAARRGGBB colour.</summary>
        public int Color => _color;

        /// <summary>Changes the colour in place.</summary>
        public void Edit(int colorIndex)
        {
            _color = colorIndex;
        }

        /// <summary>
        /// The colour a face is shown with: its own colour attribute, else the highlight colour
        /// when selected, else the default face colour.
        /// </summary>
        public static int FaceColorIndex(bool bSelected, IwAObject pObject)
        {
            var pAttribute = pObject?.FindAttribute<IwColorAttribute>();
            if (pAttribute != null)
                return pAttribute.Color;
            return bSelected ? HighlightedFaceColorIndex : DefaultFaceColorIndex;
        }

        public override bool SameData(IwAttribute attribute)
        {
            return attribute is IwColorAttribute other && other._color == _color;
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            return new IwColorAttribute(_color);
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            writer.Write(_color);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            _color = reader.ReadInt32();
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eColorAttribute;
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwColorAttribute().Init(reader, opts);
        }
    }
}
