namespace Exams.Data
{
    /// <summary>
    /// How <see cref="Math.Round"/> rounds. Automatic (Simple) is 0, the mode of a new Math.
    /// </summary>
    public enum RoundingMode
    {
        Automatic,
        Down,
        Up,
        Simple = Automatic,
        RoundDown = Down,
        RoundUp = Up
    }
}
