/*
 * Gives any object a Guid identity through a single Id property.
 */
using System;

namespace PrivoDex.Core.Models.ValueObjects
{
    public interface IIdentifiableObject
    {
        Guid Id { get; }
    }
}
