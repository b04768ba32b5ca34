/*
 * Keeps a list of items in a temporary file on disk instead of in memory. Add moves to the end of
 * the file and writes the item's binary form, and enumeration rewinds the file and rebuilds items
 * one by one until the end of the stream. Random access, search, removal and insertion throw
 * NotSupportedException. Dispose closes and deletes the file, and the finalizer calls it when that
 * has not happened yet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FOMS_commons.Interfaces;
using dotNetX;

namespace FOMS_commons
{
    public class FileStreamList<T> : IList<T>, IDisposable
         where T : IBinaryStored
    {
        bool disposed = false;
        FileStream stream = null;
        /// <summary>
        /// The file does not record how many items it holds, so this counter is the only record; it
        /// is reset by Clear.
        /// </summary>
        int count = 0;


        public FileStreamList(string name)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            // The GUID in "N" format gives 32 hex digits without dashes, so two lists with the
            // same name still get separate files in the base directory.
            string fileName = Path.Combine(path, Guid.NewGuid().ToString("N") + "." + name + ".tmp");
            stream = new FileStream(fileName, FileMode.Create);
            ApplicationTracer.Log(typeof(FileStreamList<T>), "FileStreamList", Path.GetFileName(stream.Name), 10);
        }
        ~FileStreamList()
        {
            ApplicationTracer.Log(typeof(FileStreamList<T>), "~FileStreamList", Path.GetFileName(stream?.Name), 10);

            // Skips cleanup when Dispose already ran or the constructor failed before the stream
            // was assigned.
            if (disposed || stream == null)
                return;
            Dispose();
        }
        public void Dispose()
        {
            ApplicationTracer.Log(typeof(FileStreamList<T>), "Dispose", Path.GetFileName(stream.Name), 10);

            if (disposed)
                return;

            string name = stream.Name;
            stream.Close();
            File.Delete(name);
            disposed = true;
        }

        public T this[int index]
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int Count => count;

        public bool IsReadOnly { get { throw new NotSupportedException(); } }

        public void Clear()
        {
            // Truncating to zero drops every stored item, so the next Add writes from offset 0.
            stream.SetLength(0);
            count = 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public int IndexOf(T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public bool Contains(T item)
        {
            throw new NotSupportedException();
        }

        public void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
                Add(item);
        }

        public void Add(T item)
        {
            // Enumeration moves the shared position, so Add seeks to the end first to avoid
            // overwriting stored items.
            if (stream.Position != stream.Length)
                stream.Position = stream.Length;
            // The writer is left undisposed, because disposing it would close the shared stream as
            // well.
            BinaryWriter writer = new BinaryWriter(stream);
            item.WriteBinary(writer);
            count++;
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<T> GetEnumerator()
        {
            stream.Position = 0;

            BinaryReader reader = new BinaryReader(stream);
            // The loop stops cleanly only if ReadBinary consumes exactly the bytes that
            // WriteBinary wrote for each item.
            while (stream.Position < stream.Length)
            {
                // This needs a public parameterless constructor on T, which the type constraint
                // does not require; without one the call throws at runtime.
                T item = (T)Activator.CreateInstance(typeof(T));
                item.ReadBinary(reader);
                yield return item;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new NotSupportedException();
        }
    }
}
