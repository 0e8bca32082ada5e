namespace Eco.UmlRt
{
  /// <summary>
  /// What an association end is made for. A modeled end of an association without an
  /// association class is None. An association class adds two kinds of ends: on the link class,
  /// one single end for each role, leading from the link object to the object it links
  /// (InnerLink; its callers also name it Part, Object and Container); and on each class at an
  /// end of the association, an end leading to the link objects (ToLinkObject; also named Link
  /// and Inner), with the multiplicity of the role.
  /// </summary>
  public enum AssociationEndKind
  {
    None = 0,
    InnerLink = 1,
    Part = 1,
    Object = 1,
    Container = 1,
    ToLinkObject = 2,
    Link = 2,
    Inner = 2
  }
}
