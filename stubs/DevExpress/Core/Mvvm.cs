/*
 * Stand-in for DevExpress MVVM (DevExpress.Mvvm): the data-annotation attribute the plug-ins put
 * on property-grid rows.
 */
using System;

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>
    /// The numeric edit mask a property is shown with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NumericMaskAttribute : Attribute
    {
        public string Mask { get; set; }
    }
}
