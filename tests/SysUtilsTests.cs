/*
 * Tests the SysUtils exception classes and the read/write synchronizer as a caller sees them,
 * through their class references. The references are read once into static fields, so every
 * identity check compares against the same shared objects. Construction goes through the
 * references and the shared CreateFmt and CreateHelp constructors. Introspection goes through the
 * helpers that take a reference as Self. The lock tests detect blocking by timeout: a Wait that
 * returns false means the task is still stuck.
 */
namespace BancoDados.Tests
{
    using System;
    using System.Threading.Tasks;
    using Borland.Delphi;
    using Borland.Vcl;
    using Xunit;

    /// <summary>
    /// Jobs 5 to 7: the SysUtils classes as a caller uses them, through their class references.
    /// </summary>
    public class SysUtilsTests
    {
        private static readonly EAbort.EAbortClassRef AbortRef = EAbort.EAbortClassRef.ClassInstance;
        private static readonly EExternal.EExternalClassRef ExternalRef = EExternal.EExternalClassRef.ClassInstance;
        /// <summary>
        /// EExternalException's reference is read from ClassInstance2. ClassType returns the static
        /// field that the ClassRef declares of its own type, so the Same check on ClassType only
        /// holds if this is that field.
        /// </summary>
        private static readonly EExternalException.EExternalExceptionClassRef ExternalExceptionRef = EExternalException.EExternalExceptionClassRef.ClassInstance2;

        [Fact]
        public void ClassReferencesCreateExceptions()
        {
            var Inner = new Exception();
            var Abort = (EAbort)AbortRef.CreateInstance("parado", Inner);
            Assert.Equal("parado", Abort.Message);
            Assert.Same(Inner, Abort.InnerException);
            Assert.IsType<EExternal>(ExternalRef.CreateInstance());
            Assert.IsType<EExternalException>(ExternalExceptionRef.CreateInstance("fora"));

            // string.Format fills the placeholders in order, so 3 and 5 give "3 de 5".
            var Formatted = EAbort.CreateFmt(AbortRef, "{0} de {1}", 3, 5);
            Assert.IsType<EAbort>(Formatted);
            Assert.Equal("3 de 5", Formatted.Message);
            var Help = EExternalException.CreateHelp(ExternalExceptionRef, "ajuda", 42);
            Assert.IsType<EExternalException>(Help);
            Assert.Equal("ajuda", Help.Message);
            // The help context is kept in Exception.Data under ExceptionHelper.HelpContext as a
            // boxed int, so it is compared as 42, not as text.
            Assert.Equal(42, Help.Data[ExceptionHelper.HelpContext]);
            // CreateFmtHelp formats first and then attaches the context, so 7 yields "erro 7" with
            // context 9.
            var FormattedHelp = EExternal.CreateFmtHelp(ExternalRef, "erro {0}", new object[] { 7 }, 9);
            Assert.IsType<EExternal>(FormattedHelp);
            Assert.Equal("erro 7", FormattedHelp.Message);
            Assert.Equal(9, FormattedHelp.Data[ExceptionHelper.HelpContext]);
        }

        [Fact]
        public void ClassIntrospection()
        {
            var Instance = (EExternalException)ExternalExceptionRef.CreateInstance();
            Assert.Same(ExternalExceptionRef, Instance.ClassType());
            Assert.Equal("EExternalException", EExternalException.ClassName(ExternalExceptionRef));
            Assert.True(EExternalException.ClassNameIs(ExternalExceptionRef, "eexternalexception"));
            // EExternalException's parent link must be the very object held for EExternal, not
            // merely an equal one.
            Assert.Same(ExternalRef, EExternalException.ClassParent(ExternalExceptionRef));
            Assert.Equal(typeof(EExternalException), EExternalException.ClassInfo(ExternalExceptionRef));
            Assert.True(EExternalException.InheritsFrom(ExternalExceptionRef, ExternalRef));
            // The method lookup ignores case, so "classname" resolves to the method, and
            // MethodName returns its declared spelling "ClassName".
            var Method = EAbort.MethodAddress(AbortRef, "classname");
            Assert.Equal("ClassName", EAbort.MethodName(AbortRef, Method));
            var Sync = new TMultiReadExclusiveWriteSynchronizer();
            Assert.Same(TMultiReadExclusiveWriteSynchronizer.TMultiReadExclusiveWriteSynchronizerClassRef.ClassInstance, Sync.ClassType());
            // FieldAddress searches non-public instance fields too and returns the FieldInfo as an
            // object, hence the cast before reading Name.
            Assert.Equal("FReaderWriterLock", ((System.Reflection.FieldInfo)Sync.FieldAddress("FReaderWriterLock")).Name);
            object Message = "mensagem";
            // No class here handles messages, so Dispatch must leave the message unchanged.
            Instance.Dispatch(ref Message);
            Assert.Equal("mensagem", Message);
            Instance.Free();
        }

        [Fact]
        public void InheritanceFollowsOnlyTheParentLinks()
        {
            // InheritsFrom walks only the parent links, starting at Self. A class therefore
            // inherits from itself but not from its child, and EAbort's chain never reaches
            // EExternal.
            Assert.True(EExternal.InheritsFrom(ExternalRef, ExternalRef));
            Assert.False(EExternal.InheritsFrom(ExternalRef, ExternalExceptionRef));
            Assert.False(EAbort.InheritsFrom(AbortRef, ExternalRef));
            // EExternal has no parent link, so its chain ends at itself.
            Assert.Null(EExternal.ClassParent(ExternalRef));
            Assert.False(EAbort.ClassNameIs(AbortRef, "EExternal"));
        }

        [Fact]
        public void MissingNamesAreNotFound()
        {
            // A missing method or field gives null rather than an exception.
            Assert.Null(EAbort.MethodAddress(AbortRef, "NoSuchMethod"));
            Assert.Null(new TMultiReadExclusiveWriteSynchronizer().FieldAddress("NoSuchField"));
        }

        [Fact]
        public void ReadersShareAndEachWriteRaisesTheRevision()
        {
            var Sync = new TMultiReadExclusiveWriteSynchronizer();
            Sync.BeginRead();
            // A second reader on another thread must get in while the first still holds the lock.
            // The 5000 ms timeout turns a hang into a failed assertion.
            Assert.True(Task.Run(() => { Sync.BeginRead(); Sync.EndRead(); }).Wait(5000));
            Sync.EndRead();
            var Before = Sync.RevisionLevel;
            Assert.True(Sync.BeginWrite());
            Sync.EndWrite();
            // Only the increase of RevisionLevel is checked, not its exact value.
            Assert.True(Sync.RevisionLevel > Before);
        }

        [Fact]
        public void WriterWaitsWhileAReaderHoldsTheLock()
        {
            var Sync = new TMultiReadExclusiveWriteSynchronizer();
            Sync.BeginRead();
            var Writer = Task.Run(() => { Sync.BeginWrite(); Sync.EndWrite(); });
            // Within 300 ms the writer is still blocked behind the reader. Releasing the read lock
            // then lets it finish.
            Assert.False(Writer.Wait(300));
            Sync.EndRead();
            Assert.True(Writer.Wait(5000));
        }
    }
}
