// Stands in for the host's other building elements the plug-in tells apart from walls: ceilings, floors, chimneys, bearers, strip foundations.
using Cad.CyCore;
using Cad.CyMath.Geo2D;

namespace Cad.CyAEC.Elements
{
    public abstract class BaseCeiling : BaseObject
    {
        protected BaseCeiling(Document document) : base(document) { }

        // Outline in the plan.
        public Poly2 Contour { get; } = new Poly2();
    }

    public abstract class BaseFloor : BaseObject
    {
        protected BaseFloor(Document document) : base(document) { }
    }

    public abstract class BaseChimney : BaseObject
    {
        protected BaseChimney(Document document) : base(document) { }
    }

    public abstract class BaseBearer : BaseWall
    {
        protected BaseBearer(BaseWall source) : base(source) { }
    }

    public abstract class BaseStripFoundation : BaseWall
    {
        protected BaseStripFoundation(BaseWall source) : base(source) { }
    }
}
