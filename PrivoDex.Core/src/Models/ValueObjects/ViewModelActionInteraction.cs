/*
 * Wraps an Action<T> so a caller can run it later through Invoke, which passes the argument
 * straight to the stored delegate.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ViewModelActionInteraction<T>
    {
        private readonly Action<T> _action;
        
        public ViewModelActionInteraction(Action<T> action)
        {
            _action = action;
        }

        public void Invoke(T param)
        {
            _action.Invoke(param);
        }
    }
}
