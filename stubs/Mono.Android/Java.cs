// Stand-in for the Java.Lang and Java.IO members of Mono.Android that the Droid code calls: the Java object base,
// a file descriptor and the file streams, over this machine's files.
using System;
using System.IO;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.IO
{
    /// <summary>An open file.</summary>
    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(FileStream stream)
        {
            Stream = stream;
        }

        internal FileStream Stream { get; }

        internal void Close() => Stream.Dispose();
    }

    public class FileInputStream : Java.Lang.Object
    {
        readonly FileStream stream;

        public FileInputStream(string name)
        {
            try
            {
                stream = new FileStream(name, FileMode.Open, FileAccess.Read);
            }
            catch (IOException ex)
            {
                throw new FileNotFoundException(name + ": " + ex.Message, name, ex);
            }
        }

        /// <summary>The bytes that can still be read.</summary>
        public int Available() => (int)Math.Min(int.MaxValue, stream.Length - stream.Position);

        /// <summary>Reads up to count bytes; -1 at the end of the file.</summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            var read = stream.Read(buffer, offset, count);
            return read == 0 && count > 0 ? -1 : read;
        }

        protected override void Dispose(bool disposing)
        {
            stream.Dispose();
        }
    }

    public class FileOutputStream : Java.Lang.Object
    {
        readonly FileDescriptor descriptor;

        public FileOutputStream(FileDescriptor fdObj)
        {
            descriptor = fdObj;
        }

        public void Write(byte[] buffer, int offset, int count) => descriptor.Stream.Write(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            descriptor.Stream.Flush();
        }
    }
}
