// A stand-in for the outside library LiveCharts, which no registry here serves; only the members this program calls.
namespace LiveCharts.Configurations
{
    /// <summary>
    /// The library's mappers of values to points. No mapper is called here; this class only makes
    /// the namespace that the program names in a using directive.
    /// </summary>
    public static class Mappers
    {
    }
}
