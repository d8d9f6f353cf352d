using System;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// Event data for an object that became (or stopped being) the target of another object's reference property.
  /// </summary>
  public class ReferenceChangedArgs : EventArgs
  {
    /// <summary>
    /// The reference property of the referencing object.
    /// </summary>
    public BaseProperty Property { get; private set; }

    /// <summary>
    /// The meta reference of that property, if it is a reference property.
    /// </summary>
    public Reference Reference { get; private set; }

    /// <summary>
    /// The referencing object.
    /// </summary>
    public BaseClass ReferencingObject { get; private set; }

    public ReferenceChangedArgs(BaseProperty property, Reference reference, BaseClass referencingObject)
    {
      Property = property;
      Reference = reference;
      ReferencingObject = referencingObject;
    }
  }
}
