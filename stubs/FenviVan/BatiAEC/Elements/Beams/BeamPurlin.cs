// Stands in for the roof library's purlin, a roof beam under the rafters.
using Cad.CyCore;

namespace FenviVan.BatiAEC.Elements.Beams
{
    public abstract class BeamPurlin : BaseObject
    {
        protected BeamPurlin(Document document) : base(document) { }
    }
}
