/*
 * Code annotations for the view models: marks the method that raises PropertyChanged, for tools
 * that check property-change notification.
 */
using System;

namespace SoldeNix.Annotations
{
    /// <summary>
    /// Marks a method that raises PropertyChanged for the property it is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
