namespace PrivoDex.Core.Models
{
    // Pairs an incoming value with the model's existing value of the same id.
    public class ModelMap<TSource, TTarget>
    {
        public ModelMap(TSource source, TTarget target)
        {
            Source = source;
            Target = target;
        }

        public TSource Source { get; }

        public TTarget Target { get; }
    }
}
