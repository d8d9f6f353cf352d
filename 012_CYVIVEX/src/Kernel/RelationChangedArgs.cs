using System;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Event data for an object that was added to or removed from a relationship.
  /// </summary>
  public class RelationChangedArgs : EventArgs
  {
    /// <summary>
    /// The relationship that changed.
    /// </summary>
    public Relationship Relation { get; private set; }

    /// <summary>
    /// The object on the other side (the child for the owner's events, the parent for the child's).
    /// </summary>
    public RelationalObject RelatedObject { get; private set; }

    public RelationChangedArgs(Relationship relation, RelationalObject relatedObject)
    {
      Relation = relation;
      RelatedObject = relatedObject;
    }
  }
}
