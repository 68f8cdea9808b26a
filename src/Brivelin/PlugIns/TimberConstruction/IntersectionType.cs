/*
 * Three values, Inferior, Superior and None, with None last at ordinal 2.
 */
namespace Brivelin.PlugIns.TimberConstruction {
	public enum IntersectionType {
		Inferior, Superior, None
	}
}
