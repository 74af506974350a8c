// Stand-in for the J# class library (vjslib), which Mono does not have: only the java.io and
// java.util.zip members the code calls, handing the work on to System.IO and System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;

namespace java.io
{
    public class FileOutputStream
    {
        internal Stream m_objStream;

        public FileOutputStream(string name) { m_objStream = new FileStream(name, FileMode.Create); }

        public void close() { m_objStream.Dispose(); }
    }

    public class FileInputStream
    {
        private Stream m_objStream;

        public FileInputStream(string name) { m_objStream = File.OpenRead(name); }

        /// <summary>Reads into the buffer; -1 at the end of the file.</summary>
        public int read(sbyte[] b)
        {
            int len = m_objStream.Read((byte[])(Array)b, 0, b.Length);
            return len == 0 ? -1 : len;
        }

        public void close() { m_objStream.Dispose(); }
    }
}

namespace java.util.zip
{
    public class ZipEntry
    {
        internal string m_strName;

        public ZipEntry(string name) { m_strName = name; }
    }

    public class ZipOutputStream
    {
        private ZipArchive m_objArchive;
        private Stream m_objEntry;
        private CompressionLevel m_level = CompressionLevel.Optimal;

        public ZipOutputStream(java.io.FileOutputStream output) { m_objArchive = new ZipArchive(output.m_objStream, ZipArchiveMode.Create); }

        public void setLevel(int level) { m_level = level == 0 ? CompressionLevel.NoCompression : CompressionLevel.Optimal; }

        /// <summary>Closes the entry being written, if any, and starts the next one.</summary>
        public void putNextEntry(ZipEntry entry)
        {
            closeEntry();
            m_objEntry = m_objArchive.CreateEntry(entry.m_strName, m_level).Open();
        }

        public void write(sbyte[] b, int off, int len) { m_objEntry.Write((byte[])(Array)b, off, len); }

        public void closeEntry()
        {
            if (m_objEntry != null)
                m_objEntry.Dispose();
            m_objEntry = null;
        }

        /// <summary>Writes the zip directory and closes the file.</summary>
        public void close()
        {
            closeEntry();
            m_objArchive.Dispose();
        }
    }
}
