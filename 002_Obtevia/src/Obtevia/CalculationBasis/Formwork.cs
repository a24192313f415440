/*
 * Wraps one Boundary as a formwork piece. It exposes that boundary's Brep and reports the piece as
 * empty when the Brep is empty.
 */
using OblaVio.BrepVariants;

namespace Obtevia.CalculationBasis
{
    public class Formwork
    {
        private readonly Boundary _boundary;

        public Formwork()
        {
        }

        public Formwork(Boundary boundary)
        {
            _boundary = boundary;
        }
        
        public Brep Brep => _boundary.Brep;

        public Boundary Boundary => _boundary;
        
        public bool IsEmpty()
        {
            return _boundary.Brep.IsEmpty();
        }
    }
}
