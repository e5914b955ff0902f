// Stands in for the java.io members the SDK (021/022) calls: File, byte streams over System.IO, PrintStream.
using System;
using System.Runtime.Serialization;

namespace java.io
{
    /// <summary>IKVM's ghost type for java.io.Serializable; classes implement Serializable.__Interface.</summary>
    public struct Serializable
    {
        public interface __Interface { }
    }

    public class File : java.lang.Object
    {
        internal readonly string Path;
        public File(string path) { Path = path; }
        public bool exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public bool isFile() => System.IO.File.Exists(Path);
        /// <summary>
        /// A directory gives false here, unlike Java, where a readable directory gives true.
        /// </summary>
        public bool canRead() => isFile();
        /// <summary>
        /// A writable directory also gives false here, where Java gives true.
        /// </summary>
        public bool canWrite() => isFile() && !new System.IO.FileInfo(Path).IsReadOnly;
        public bool createNewFile()
        {
            if (exists()) return false;
            try { using (new System.IO.FileStream(Path, System.IO.FileMode.CreateNew)) { } return true; }
            catch (System.IO.IOException e) { throw new IOException(e.Message); }
        }
        public override string toString() => Path;
    }

    public abstract class InputStream : java.lang.Object, IDisposable
    {
        public abstract int read();
        public virtual int read(byte[] b) => read(b, 0, b.Length);
        public virtual int read(byte[] b, int off, int len)
        {
            int i = 0;
            for (; i < len; i++) { int c = read(); if (c < 0) break; b[off + i] = (byte)c; }
            return i == 0 && len > 0 ? -1 : i;
        }
        public virtual void close() { }
        public void Dispose() => close();
        /// <summary>This stream as a System.IO.Stream (for the BouncyCastle adapters).</summary>
        public virtual System.IO.Stream AsStream() => new JavaInputStreamAdapter(this);
    }

    internal sealed class JavaInputStreamAdapter : System.IO.Stream
    {
        readonly InputStream s;
        public JavaInputStreamAdapter(InputStream s) { this.s = s; }
        public override int Read(byte[] buffer, int offset, int count) { int n = s.read(buffer, offset, count); return n < 0 ? 0 : n; }
        public override bool CanRead => true; public override bool CanSeek => false; public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException(); public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long o, System.IO.SeekOrigin r) => throw new NotSupportedException();
        public override void SetLength(long v) => throw new NotSupportedException();
        public override void Write(byte[] b, int o, int c) => throw new NotSupportedException();
    }

    /// <summary>An InputStream over a System.IO.Stream.</summary>
    public class StreamInputStream : InputStream
    {
        protected System.IO.Stream stream;
        protected StreamInputStream(System.IO.Stream s) { stream = s; }
        public override int read() => stream.ReadByte();
        public override int read(byte[] b, int off, int len)
        {
            if (len == 0) return 0;
            int n = stream.Read(b, off, len);
            return n == 0 ? -1 : n;
        }
        public override void close() => stream.Dispose();
        public override System.IO.Stream AsStream() => stream;
    }

    public class FileInputStream : StreamInputStream
    {
        public FileInputStream(File f) : base(Open(f.Path)) { }
        public FileInputStream(string path) : base(Open(path)) { }
        static System.IO.Stream Open(string p)
        {
            try { return new System.IO.FileStream(p, System.IO.FileMode.Open, System.IO.FileAccess.Read); }
            catch (System.IO.IOException e) { throw new FileNotFoundException(p + " (" + e.Message + ")"); }
            catch (UnauthorizedAccessException e) { throw new FileNotFoundException(p + " (" + e.Message + ")"); }
        }
    }

    public class ByteArrayInputStream : StreamInputStream
    {
        public ByteArrayInputStream(byte[] b) : base(new System.IO.MemoryStream(b, false)) { }
    }

    /// <summary>
    /// Nothing is buffered: each call goes straight to the wrapped stream, so that stream is never
    /// read ahead of the caller as java.io.BufferedInputStream does.
    /// </summary>
    public class BufferedInputStream : InputStream
    {
        readonly InputStream inner;
        public BufferedInputStream(InputStream inner) { this.inner = inner; }
        public override int read() => inner.read();
        public override int read(byte[] b, int off, int len) => inner.read(b, off, len);
        public override void close() => inner.close();
        public override System.IO.Stream AsStream() => inner.AsStream();
    }

    public abstract class OutputStream : java.lang.Object, IDisposable
    {
        public abstract void write(int b);
        public virtual void write(byte[] b) => write(b, 0, b.Length);
        public virtual void write(byte[] b, int off, int len) { for (int i = 0; i < len; i++) write(b[off + i]); }
        public virtual void flush() { }
        public virtual void close() { }
        public void Dispose() => close();
    }

    public class FileOutputStream : OutputStream
    {
        readonly System.IO.FileStream fs;
        public FileOutputStream(File f) : this(f.Path, false) { }
        public FileOutputStream(string path, bool append)
        {
            try { fs = new System.IO.FileStream(path, append ? System.IO.FileMode.Append : System.IO.FileMode.Create, System.IO.FileAccess.Write); }
            catch (System.IO.IOException e) { throw new FileNotFoundException(path + " (" + e.Message + ")"); }
            catch (UnauthorizedAccessException e) { throw new FileNotFoundException(path + " (" + e.Message + ")"); }
        }
        public override void write(int b) => fs.WriteByte((byte)b);
        public override void write(byte[] b, int off, int len) => fs.Write(b, off, len);
        public override void flush() => fs.Flush();
        public override void close() => fs.Dispose();
    }

    public class BufferedOutputStream : OutputStream
    {
        readonly OutputStream inner;
        public BufferedOutputStream(OutputStream inner) { this.inner = inner; }
        public override void write(int b) => inner.write(b);
        public override void write(byte[] b, int off, int len) => inner.write(b, off, len);
        public override void flush() => inner.flush();
        public override void close() { inner.flush(); inner.close(); }
    }

    public class ByteArrayOutputStream : OutputStream
    {
        readonly System.IO.MemoryStream ms = new System.IO.MemoryStream();
        public override void write(int b) => ms.WriteByte((byte)b);
        public override void write(byte[] b, int off, int len) => ms.Write(b, off, len);
        public byte[] toByteArray() => ms.ToArray();
        public int size() => (int)ms.Length;
    }

    public class PrintStream : java.lang.Object
    {
        readonly System.IO.TextWriter w;
        public PrintStream(System.IO.TextWriter w) { this.w = w; }
        public void println(string s) => w.WriteLine(s ?? "null");
    }

    [Serializable] public class IOException : java.lang.Exception
    {
        public IOException(string m) : base(m) { }
        public IOException(string m, System.Exception c) : base(m, c) { }
        protected IOException(SerializationInfo i, StreamingContext c) : base(i, c) { }
    }
    [Serializable] public class FileNotFoundException : IOException { public FileNotFoundException(string m) : base(m) { } }
}
