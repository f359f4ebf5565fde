/*
 * Provides three exception types and a reader-writer lock wrapper, each with a nested
 * class-reference type that stands for the class at run time. Each class-reference type keeps one
 * shared instance created by its static constructor, records the type handle of the class it
 * builds, and offers CreateInstance overloads that mirror that class's constructors. Static
 * members on each class take such a reference as Self and forward it to TObjectHelper or
 * ExceptionHelper, while instance members forward this. Every static constructor here forces
 * another one to run: reference, then class, then the SysUtils unit.
 */
namespace Borland.Vcl
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using Borland.Delphi;
    using Borland.Vcl.Design;

    using Borland.Vcl.Units;

    /// <summary>
    /// Derives directly from System.Exception, so a handler for Exception catches it; its three
    /// constructors pass the message and inner exception straight to the base.
    /// </summary>
    [TUnitName("Borland.Vcl.SysUtils")]
    public class EAbort : Exception
    {
        /// <summary>
        /// Class reference for EAbort: each CreateInstance overload calls the EAbort constructor
        /// with the same arguments, so code holding the reference can build the exception without
        /// naming its type.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public new class EAbortClassRef : TClass
        {
            public new virtual object CreateInstance()
            {
                var Result = new EAbort();
                return Result;
            }
            public new virtual object CreateInstance(string message)
            {
                var Result = new EAbort(message);
                return Result;
            }
            public new virtual object CreateInstance(string message, Exception innerException)
            {
                var Result = new EAbort(message, innerException);
                return Result;
            }
            public static EAbort.EAbortClassRef ClassInstance;
            public EAbortClassRef()
            {
                FInstanceTypeHandle = typeof(global::Borland.Vcl.EAbort).TypeHandle;
            }
            /// <summary>
            /// When entry comes through the reference, ClassInstance is assigned before EAbort's
            /// class constructor runs, and that one in turn runs the SysUtils unit's.
            /// </summary>
            static EAbortClassRef()
            {
                ClassInstance = new EAbortClassRef();
                RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.EAbort).TypeHandle);
            }
        }
        /// <summary>
        /// These three factories hand Self to ExceptionHelper with the message, the format
        /// arguments or the help context, and return what it builds.
        /// </summary>
        [TMethod(0x00000004)]
        public static new Exception CreateFmt(EAbortClassRef Self, [In]string Msg, [In]params object[] Args)
        {
            return ExceptionHelper.CreateFmt(Self, Msg, Args);
        }
        [TMethod(0x00000004)]
        public static new Exception CreateHelp(EAbortClassRef Self, [In]string Msg, int AHelpContext)
        {
            return ExceptionHelper.CreateHelp(Self, Msg, AHelpContext);
        }
        [TMethod(0x00000004)]
        public static new Exception CreateFmtHelp(EAbortClassRef Self, [In]string Msg, [In]object[] Args, int AHelpContext)
        {
            return ExceptionHelper.CreateFmtHelp(Self, Msg, Args, AHelpContext);
        }
        /// <summary>
        /// Instance members forward this, and class-level members forward Self, to TObjectHelper.
        /// </summary>
        public new void Free()
        {
            TObjectHelper.Free(this);
        }
        [return : TAliasType(typeof(TClass))]
        public new TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }
        [TMethod(0x00000004)]
        public static new string ClassName(EAbortClassRef Self)
        {
            return TObjectHelper.ClassName(Self);
        }
        [TMethod(0x00000004)]
        public static new bool ClassNameIs(EAbortClassRef Self, [In]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        [TMethod(0x00000004)]
        [return : TAliasType(typeof(TClass))]
        public static new TClass ClassParent(EAbortClassRef Self)
        {
            return TObjectHelper.ClassParent(Self);
        }
        [TMethod(0x00000004)]
        public static new Type ClassInfo(EAbortClassRef Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }
        [TMethod(0x00000004)]
        public static new bool InheritsFrom(EAbortClassRef Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        [TMethod(0x00000004)]
        public static new MemberInfo MethodAddress(EAbortClassRef Self, [In]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        [TMethod(0x00000004)]
        public static new string MethodName(EAbortClassRef Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }
        public new object FieldAddress([In]string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }
        public new void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
        /// <summary>
        /// Runs the SysUtils unit's class constructor before EAbort is first used.
        /// </summary>
        static EAbort()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.SysUtils).TypeHandle);
        }
        public EAbort() : base()
        {
        }
        public EAbort(string message) : base(message)
        {
        }
        public EAbort(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class UniqueTypeMarker : TUniqueTypeModifier
    {
    }

    /// <summary>
    /// Lets many threads read at once while a writer has sole access, by wrapping one
    /// ReaderWriterLock; every Begin call must be matched by its End call on the same thread.
    /// </summary>
    [TUnitName("Borland.Vcl.SysUtils")]
    public class TMultiReadExclusiveWriteSynchronizer : IReadWriteSync
    {
        [ComVisible(false)]
        [CLSCompliant(false)]
        public new class TMultiReadExclusiveWriteSynchronizerClassRef : TClass
        {
            public new virtual object CreateInstance()
            {
                var Result = new TMultiReadExclusiveWriteSynchronizer();
                return Result;
            }
            public static TMultiReadExclusiveWriteSynchronizer.TMultiReadExclusiveWriteSynchronizerClassRef ClassInstance;
            public TMultiReadExclusiveWriteSynchronizerClassRef()
            {
                FInstanceTypeHandle = typeof(global::Borland.Vcl.TMultiReadExclusiveWriteSynchronizer).TypeHandle;
            }
            static TMultiReadExclusiveWriteSynchronizerClassRef()
            {
                ClassInstance = new TMultiReadExclusiveWriteSynchronizerClassRef();
                RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.TMultiReadExclusiveWriteSynchronizer).TypeHandle);
            }
        }
        
        /// <summary>
        /// Created once in the constructor and shared by all read and write calls.
        /// </summary>
        internal ReaderWriterLock FReaderWriterLock;
        /// <summary>
        /// WriterSeqNum goes up each time any thread acquires the writer lock, so two readings that
        /// differ show a write happened in between; e.g. 5 read before and 6 after means one write.
        /// </summary>
        internal int GetRevisionLevel()
        {
            var Result = FReaderWriterLock.WriterSeqNum;
            return Result;
        }
        public TMultiReadExclusiveWriteSynchronizer() : base()
        {
            FReaderWriterLock = new ReaderWriterLock();
        }
        /// <summary>
        /// A timeout of -1 waits without limit, so the call returns only once the read lock is
        /// held. A thread may take it again while holding it and must call EndRead once per
        /// BeginRead.
        /// </summary>
        public void BeginRead()
        {
            FReaderWriterLock.AcquireReaderLock(-1);
        }
        /// <summary>
        /// ReaderWriterLock throws ApplicationException if the calling thread holds no reader lock.
        /// </summary>
        public void EndRead()
        {
            FReaderWriterLock.ReleaseReaderLock();
        }
        /// <summary>
        /// Also waits without limit, so the result is true on return. A thread that still holds a
        /// read lock must not call this: AcquireWriterLock would wait on that thread's own reader
        /// lock forever.
        /// </summary>
        public bool BeginWrite()
        {
            FReaderWriterLock.AcquireWriterLock(-1);
            var Result = FReaderWriterLock.IsWriterLockHeld;
            return Result;
        }
        /// <summary>
        /// Must be called by the thread that took the writer lock, once per BeginWrite.
        /// </summary>
        public void EndWrite()
        {
            FReaderWriterLock.ReleaseWriterLock();
        }
        [Browsable(false)]
        public int RevisionLevel
        {
            get
            {
                var Result = GetRevisionLevel();
                return Result;
            }
        }
        /// <summary>
        /// As in the exception classes, these forward this or the class reference Self to
        /// TObjectHelper.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }
        [return : TAliasType(typeof(TClass))]
        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }
        [TMethod(0x00000004)]
        public static string ClassName(TMultiReadExclusiveWriteSynchronizerClassRef Self)
        {
            return TObjectHelper.ClassName(Self);
        }
        [TMethod(0x00000004)]
        public static bool ClassNameIs(TMultiReadExclusiveWriteSynchronizerClassRef Self, [In]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        [TMethod(0x00000004)]
        [return : TAliasType(typeof(TClass))]
        public static TClass ClassParent(TMultiReadExclusiveWriteSynchronizerClassRef Self)
        {
            return TObjectHelper.ClassParent(Self);
        }
        [TMethod(0x00000004)]
        public static Type ClassInfo(TMultiReadExclusiveWriteSynchronizerClassRef Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }
        [TMethod(0x00000004)]
        public static bool InheritsFrom(TMultiReadExclusiveWriteSynchronizerClassRef Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        [TMethod(0x00000004)]
        public static MemberInfo MethodAddress(TMultiReadExclusiveWriteSynchronizerClassRef Self, [In]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        [TMethod(0x00000004)]
        public static string MethodName(TMultiReadExclusiveWriteSynchronizerClassRef Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }
        public object FieldAddress([In]string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }
        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
        /// <summary>
        /// Runs the SysUtils unit's class constructor before the synchronizer is first used.
        /// </summary>
        static TMultiReadExclusiveWriteSynchronizer()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.SysUtils).TypeHandle);
        }
    }

    /// <summary>
    /// Base of EExternalException, with the same constructors, class reference and forwarding
    /// members as EAbort.
    /// </summary>
    [TUnitName("Borland.Vcl.SysUtils")]
    public class EExternal : Exception
    {
        [CLSCompliant(false)]
        [ComVisible(false)]
        public new class EExternalClassRef : TClass
        {
            public new virtual object CreateInstance()
            {
                var Result = new EExternal();
                return Result;
            }
            public new virtual object CreateInstance(string message)
            {
                var Result = new EExternal(message);
                return Result;
            }
            public new virtual object CreateInstance(string message, Exception innerException)
            {
                var Result = new EExternal(message, innerException);
                return Result;
            }
            public static EExternal.EExternalClassRef ClassInstance;
            public EExternalClassRef()
            {
                FInstanceTypeHandle = typeof(global::Borland.Vcl.EExternal).TypeHandle;
            }
            static EExternalClassRef()
            {
                ClassInstance = new EExternalClassRef();
                RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.EExternal).TypeHandle);
            }
        }
        [TMethod(0x00000004)]
        public static new Exception CreateFmt(EExternalClassRef Self, [In]string Msg, [In]params object[] Args)
        {
            return ExceptionHelper.CreateFmt(Self, Msg, Args);
        }
        [TMethod(0x00000004)]
        public static new Exception CreateHelp(EExternalClassRef Self, [In]string Msg, int AHelpContext)
        {
            return ExceptionHelper.CreateHelp(Self, Msg, AHelpContext);
        }
        [TMethod(0x00000004)]
        public static new Exception CreateFmtHelp(EExternalClassRef Self, [In]string Msg, [In]object[] Args, int AHelpContext)
        {
            return ExceptionHelper.CreateFmtHelp(Self, Msg, Args, AHelpContext);
        }
        public new void Free()
        {
            TObjectHelper.Free(this);
        }
        [return : TAliasType(typeof(TClass))]
        public new TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }
        [TMethod(0x00000004)]
        public static new string ClassName(EExternalClassRef Self)
        {
            return TObjectHelper.ClassName(Self);
        }
        [TMethod(0x00000004)]
        public static new bool ClassNameIs(EExternalClassRef Self, [In]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }
        [TMethod(0x00000004)]
        [return : TAliasType(typeof(TClass))]
        public static new TClass ClassParent(EExternalClassRef Self)
        {
            return TObjectHelper.ClassParent(Self);
        }
        [TMethod(0x00000004)]
        public static new Type ClassInfo(EExternalClassRef Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }
        [TMethod(0x00000004)]
        public static new bool InheritsFrom(EExternalClassRef Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }
        [TMethod(0x00000004)]
        public static new MemberInfo MethodAddress(EExternalClassRef Self, [In]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }
        [TMethod(0x00000004)]
        public static new string MethodName(EExternalClassRef Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }
        public new object FieldAddress([In]string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }
        public new void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
        static EExternal()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.SysUtils).TypeHandle);
        }
        public EExternal() : base()
        {
        }
        public EExternal(string message) : base(message)
        {
        }
        public EExternal(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Derives from EExternal, so handlers for EExternal or Exception catch it too. It has no
    /// factory or helper methods of its own. EExternal's static ones accept its class reference,
    /// since that reference derives from EExternalClassRef.
    /// </summary>
    [TUnitName("Borland.Vcl.SysUtils")]
    public class EExternalException : EExternal
    {
        /// <summary>
        /// Derived from EExternalClassRef, so it can be passed wherever EExternal's reference is
        /// expected.
        /// </summary>
        [ComVisible(false)]
        [CLSCompliant(false)]
        public new class EExternalExceptionClassRef : EExternalClassRef
        {
            public new virtual object CreateInstance()
            {
                var Result = new EExternalException();
                return Result;
            }
            public new virtual object CreateInstance(string message)
            {
                var Result = new EExternalException(message);
                return Result;
            }
            public new virtual object CreateInstance(string message, Exception innerException)
            {
                var Result = new EExternalException(message, innerException);
                return Result;
            }
            /// <summary>
            /// EExternalExceptionClassRef.ClassInstance resolves to the inherited static field
            /// holding EExternal's reference, so this class's own shared instance lives here.
            /// </summary>
            public static EExternalException.EExternalExceptionClassRef ClassInstance2;
            /// <summary>
            /// The base constructor runs first and sets FInstanceTypeHandle to EExternal's type;
            /// this constructor then overwrites it with EExternalException's. Reading EExternal's
            /// ClassInstance runs that class's static constructor if needed, so FClassParent gets
            /// the shared EExternal reference.
            /// </summary>
            public EExternalExceptionClassRef()
            {
                FInstanceTypeHandle = typeof(global::Borland.Vcl.EExternalException).TypeHandle;
                FClassParent = EExternal.EExternalClassRef.ClassInstance;
            }
            static EExternalExceptionClassRef()
            {
                ClassInstance2 = new EExternalExceptionClassRef();
                RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.EExternalException).TypeHandle);
            }
        }
        /// <summary>
        /// Runs the SysUtils unit's class constructor before EExternalException is first used.
        /// </summary>
        static EExternalException()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.SysUtils).TypeHandle);
        }
        public EExternalException() : base()
        {
        }
        public EExternalException(string message) : base(message)
        {
        }
        public EExternalException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
