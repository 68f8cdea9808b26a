/*
 * Pairs a wall's Guid with its timber construction properties and a dirty flag; the constructor
 * sets all three, and public setters let callers replace each one later.
 */
namespace Cad.PlugIns.TimberConstruction
{
    public class PreviewIntersection
    {
        public PreviewIntersection(Guid wallGuid, TimberConstructionProperties timberConstructionProperties, bool isDirty)
        {
            this.WallGuid = wallGuid;
            this.ConstructionProperties = timberConstructionProperties;
            this.Dirty = isDirty;
        }

        public Guid WallGuid { get; set; }

        public TimberConstructionProperties ConstructionProperties { get; set; }

        public bool Dirty { get; set; }
    }

    
}
