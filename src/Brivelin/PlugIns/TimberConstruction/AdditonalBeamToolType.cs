/*
 * Three tool kinds, Horizontal, Vertical and Bracing, with ordinals 0 to 2.
 */
namespace Brivelin.PlugIns.TimberConstruction {
	internal enum AdditonalBeamToolType {
		Horizontal, Vertical, Bracing
	}
}
