/*
 * Gives SectionPlane equality through its == operator, and a text form showing its normal and
 * position.
 */
namespace Obtevia
{
	public readonly partial struct SectionPlane
	{
		public bool Equals(SectionPlane other) => this == other;

		public override bool Equals(object obj) => obj is SectionPlane other && this == other;

		public override string ToString() => $"SectionPlane({Normal}, {Position})";
	}
}
