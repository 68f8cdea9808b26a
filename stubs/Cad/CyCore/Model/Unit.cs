// Stands in for the host's units: a unit and the factor from model values (metres) to it.
namespace Cad.CyCore
{
    public class Unit
    {
        public Unit(string symbol, double factor) { DefaultDescription = new UnitDescription(symbol, factor); }

        public UnitDescription DefaultDescription { get; }
    }

    public class UnitDescription
    {
        public UnitDescription(string symbol, double factor)
        {
            Symbol = symbol;
            Factor = factor;
        }

        public string Symbol { get; }

        public double Factor { get; }
    }
}
