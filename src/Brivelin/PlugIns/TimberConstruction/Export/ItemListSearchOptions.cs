/*
 * Three scopes, from all buildings down to the current story.
 */
namespace Brivelin.PlugIns.TimberConstruction.Export {
	public enum ItemListSearchOptions {
		Buildings,
		CurrentBuilding,
		CurrentStory
	}
}
