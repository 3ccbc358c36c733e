namespace PrivoDex.Core.Models.ValueObjects
{
    // An object with a place in a user-defined order, compared by OrderedObjectComparer.
    public interface IOrderedObject
    {
        int OrderIndex { get; }
    }
}
