// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
namespace Xceed.Document.NET
{
    /// <summary>The writing direction.</summary>
    public enum Direction
    {
        LeftToRight, RightToLeft
    }
}
