/*
 * Empty marker attribute, allowed once on a property or field.
 */
using System;

namespace PelsaNia {

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class DebugAttribute : Attribute {
    }
}
