// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
namespace Xceed.Document.NET
{
    /// <summary>The table look; Custom means CustomTableDesignName.</summary>
    public enum TableDesign
    {
        None, Custom, LightGridAccent3
    }
}
