/*
 * Declares two plain enums, each numbered from zero in declaration order.
 */
namespace Brivelin.PlugIns.TimberConstruction.Tools
{
	public enum BeamType
	{
		Horizontal,
		Vertical,
		Irregular
	}

	public enum ItemListSearchOptions
	{
		Buildings,
		CurrentBuilding,
		CurrentStory,
		SelectedObjects,
		Terrain,
		User,
		/// <summary>
		/// All is its own value, 6, not a combination of flags.
		/// </summary>
		All
	}
}
