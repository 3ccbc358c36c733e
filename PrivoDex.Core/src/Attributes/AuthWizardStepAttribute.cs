/*
 * Declares a marker attribute that carries no data and can be applied at most once, and only to
 * classes.
 */
using System;

namespace PrivoDex.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class AuthWizardStepAttribute : Attribute
    {
        public AuthWizardStepAttribute()
        {
        }
    }
}
