namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a procedure which forms an entry action, exit action, 
  /// an attribute, a method operation or a transition operation or path activity.
  /// </summary>
  public interface IActivity
  {
    /// <summary>
    /// Language of the activity.
    /// </summary>
    string Language { get; }

    /// <summary>
    /// Body of the activity.
    /// </summary>
    string Body { get; }
  }
}
