// Stands in for the host's roof kinds of solids and its dormers.
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;

namespace Cad.CyAEC.Elements.Roof
{
    // What a roof solid is made for; the caller sets the thickness that goes with it.
    public enum eRoofSolidTyp { Clipping, DormerBoarding, CladdingGable }

    // A dormer; its side walls are children that share its left and right wall properties.
    public abstract class BaseDormer : BaseObject
    {
        protected BaseDormer(Document document) : base(document) { }

        public BaseWallProperties LeftWallProps { get; }

        public BaseWallProperties RightWallProps { get; }
    }
}
