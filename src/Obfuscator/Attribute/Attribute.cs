/*
 * Declares six empty attribute classes that carry meaning only by being present on a declaration.
 * AttributeUsage limits three of them to classes, two to any target, and one to classes and
 * methods.
 */
using System;

namespace Obfuscator.Attribute
{
    [AttributeUsageAttribute(AttributeTargets.Class)]
    public class DoNotObfuscateClassAttribute : System.Attribute
    {
    }
    
    [AttributeUsageAttribute(AttributeTargets.Class)]
    public class DoNotUseClassForFakeCodeAttribute : System.Attribute
    {
    }
    
    [AttributeUsageAttribute(AttributeTargets.Class)]
    public class DoNotMakeClassUnDecompileAbleAttribute : System.Attribute
    {
    }
    
    [AttributeUsageAttribute(AttributeTargets.All)]
    public class DoNotRenameAttribute : System.Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.All)]
    public class SharedNameAttribute : System.Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Method)]
    public class DoNotObfuscateMethodBodyAttribute : System.Attribute
    {
    }
}
