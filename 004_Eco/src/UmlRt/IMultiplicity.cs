namespace Eco.UmlRt
{
  /// <summary>
  /// Defines the lower and upper bounds of a feature.
  /// </summary>
  public interface IMultiplicity
  {
    /// <summary>
    /// Gets the lower bound.
    /// </summary>
    int Lower { get; }

    /// <summary>
    /// Gets the upper bound; int.MaxValue stands for unbounded.
    /// </summary>
    int Upper { get; }

    /// <summary>
    /// Determines whether the upper bound is 1.
    /// </summary>
    bool IsSingle { get; }

    /// <summary>
    /// Determines whether the upper bound is unbounded.
    /// </summary>
    bool IsUnbounded { get; }
  }
}
