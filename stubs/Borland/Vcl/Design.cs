// Stand-in for the attributes of the Borland Delphi runtime that the project's units are marked with.
// No registry serves the runtime; each attribute here only takes the argument its callers give.
namespace Borland.Vcl.Design
{
    using System;

    /// <summary>
    /// Names the Delphi unit that a class belongs to.
    /// </summary>
    public class TUnitName : Attribute
    {
        public TUnitName(string AUnitName)
        {
        }
    }

    /// <summary>
    /// Marks a static method that takes its class reference as the first argument, Self.
    /// </summary>
    public class TMethod : Attribute
    {
        public TMethod(int AKind)
        {
        }
    }

    /// <summary>
    /// Names the Delphi type that a return value stands for.
    /// </summary>
    public class TAliasType : Attribute
    {
        public TAliasType(Type AType)
        {
        }
    }

    /// <summary>
    /// Base of the marker classes that make a Delphi type distinct from the one it is declared as.
    /// </summary>
    public class TUniqueTypeModifier
    {
    }
}
