// Stand-in for the part of the Borland Delphi runtime that the project's units build on: class
// references (TClass), the helpers that the units' "new" members forward to (TObjectHelper,
// ExceptionHelper). No registry serves the runtime; this holds only the members its callers use.
namespace Borland.Delphi
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Class reference: a class as a value. Each nested ...ClassRef derives from it and sets the
    /// class it stands for and, where there is one, the reference of its parent class.
    /// </summary>
    public class TClass
    {
        protected internal RuntimeTypeHandle FInstanceTypeHandle;
        protected internal TClass FClassParent;
    }

    /// <summary>
    /// Class introspection shared by every class of the units, worked out from class references.
    /// </summary>
    public static class TObjectHelper
    {
        private const BindingFlags AllMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;

        public static void Free(object AObject)
        {
            var Disposable = AObject as IDisposable;
            if (Disposable != null)
                Disposable.Dispose();
        }

        /// <summary>
        /// The shared instance of the object's own nested ClassRef: the one static field that the
        /// ClassRef declares of its own type (ClassInstance, or ClassInstance2 where a parent's
        /// ClassRef already holds that name).
        /// </summary>
        public static TClass ClassType(object AObject)
        {
            var InstanceType = AObject.GetType();
            var RefType = InstanceType.GetNestedType(InstanceType.Name + "ClassRef");
            TClass Result = null;
            foreach (var Field in RefType.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                if (Field.FieldType == RefType)
                    Result = (TClass)Field.GetValue(null);
            return Result;
        }

        public static string ClassName(TClass Self)
        {
            var Result = ClassInfo(Self).Name;
            return Result;
        }

        public static bool ClassNameIs(TClass Self, string Name)
        {
            var Result = string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);
            return Result;
        }

        public static TClass ClassParent(TClass Self)
        {
            var Result = Self.FClassParent;
            return Result;
        }

        public static Type ClassInfo(TClass Self)
        {
            var Result = Type.GetTypeFromHandle(Self.FInstanceTypeHandle);
            return Result;
        }

        /// <summary>
        /// True when AClass is Self or one of the parents that Self's parent links lead to.
        /// </summary>
        public static bool InheritsFrom(TClass Self, TClass AClass)
        {
            var Current = Self;
            while (Current != null && !Current.FInstanceTypeHandle.Equals(AClass.FInstanceTypeHandle))
                Current = Current.FClassParent;
            var Result = Current != null;
            return Result;
        }

        /// <summary>
        /// The class's method of that name (case ignored), or null when it has none.
        /// </summary>
        public static MemberInfo MethodAddress(TClass Self, string AName)
        {
            var Methods = ClassInfo(Self).GetMember(AName, MemberTypes.Method, AllMembers);
            var Result = Methods.Length > 0 ? Methods[0] : null;
            return Result;
        }

        public static string MethodName(TClass Self, MemberInfo ACode)
        {
            var Result = ACode.Name;
            return Result;
        }

        /// <summary>
        /// The object's field of that name (case ignored), or null when it has none.
        /// </summary>
        public static object FieldAddress(object AObject, string AName)
        {
            var Result = AObject.GetType().GetField(AName, AllMembers);
            return Result;
        }

        /// <summary>
        /// Routes a message to the object's handler for it. None of the units' classes declares a
        /// message handler, so every message goes unhandled.
        /// </summary>
        public static void Dispatch(object AObject, ref object Message)
        {
        }
    }

    /// <summary>
    /// Constructors that the exception classes share: each makes an exception of Self's class.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// Key under which an exception keeps its help context in Exception.Data.
        /// </summary>
        public const string HelpContext = "HelpContext";

        public static Exception CreateFmt(TClass Self, string Msg, object[] Args)
        {
            var Result = (Exception)Activator.CreateInstance(TObjectHelper.ClassInfo(Self), string.Format(Msg, Args));
            return Result;
        }

        public static Exception CreateHelp(TClass Self, string Msg, int AHelpContext)
        {
            var Result = (Exception)Activator.CreateInstance(TObjectHelper.ClassInfo(Self), Msg);
            Result.Data[HelpContext] = AHelpContext;
            return Result;
        }

        public static Exception CreateFmtHelp(TClass Self, string Msg, object[] Args, int AHelpContext)
        {
            var Result = CreateHelp(Self, string.Format(Msg, Args), AHelpContext);
            return Result;
        }
    }
}
