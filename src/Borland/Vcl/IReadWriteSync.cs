namespace Borland.Vcl
{
    /// <summary>
    /// Read/write lock: BeginRead and EndRead bracket shared read access, BeginWrite and EndWrite
    /// exclusive write access.
    /// </summary>
    public interface IReadWriteSync
    {
        void BeginRead();
        void EndRead();
        bool BeginWrite();
        void EndWrite();
    }
}
