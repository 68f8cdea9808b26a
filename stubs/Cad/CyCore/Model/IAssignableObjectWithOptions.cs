// Stands in for the host's mark of objects whose assignable properties come with options.
namespace Cad.CyCore
{
    public interface IAssignableObjectWithOptions
    {
    }
}
