/*
 * Reads and writes zipped packages through System.IO.Packaging, opening them directly on the file
 * or stream in read mode. In write mode parts go to a temporary file, and Save flushes and closes
 * the package and then copies that file over Location and deletes it, so nothing reaches Location
 * until Save runs. Parts are stored with maximum compression, as xml through Add or as jpg images through
 * AddFile. Exists checks for a part without reading it, and Fetch returns a part's stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Packaging;

namespace Exams.Packaging
{
    /// <summary>
    /// Wrapper for the <see cref="System.IO.Packaging.Package"/> class
    /// </summary>
    public class Zip : IDisposable
    {
        /// <summary>
        /// Create a new <see cref="Zip"/> object that represents a zipped package on the file system.
        /// </summary>
        /// <param name="location">The file to open. This can be an existing file or a new file.</param>
        public Zip(string location, bool read = false)
        {
            // Read mode opens the file itself; write mode leaves location untouched until Save.
            if (read)
            {
                Package = Package.Open(location);
            }
            else
            {
                temp_name = Path.GetTempFileName();
                Location = location;
                // we use the temporary file; its content is copied to the location once the package is saved.
                Package = Package.Open(temp_name, FileMode.Create);
            }
        }

        public Zip(System.IO.FileStream stream, bool read = false)
        {
            // Write mode keeps the stream's file name as Location and builds the package in a
            // temporary file, so nothing is written through the given stream.
            if (read)
            {
                Package = Package.Open(stream);
            }
            else
            {
                temp_name = Path.GetTempFileName();
                Location = stream.Name;
                Package = Package.Open(temp_name, FileMode.Create);
            }
        }

        private Zip(Stream stream)
        {
            Package = Package.Open(stream, FileMode.Create, FileAccess.Write);
        }

        Zip()
        {

        }
        
        Package Package { set; get; }

        //temporary file name that will be used later on to build a copy of the zip file.
        string temp_name;

        internal static Zip Open(string location)
        {
            return new Zip(location, true);
        }

        internal static Zip Open(FileStream stream, bool read = false)
        {
            return new Zip(stream, read);
        }

        internal static Zip Open(Stream stream)
        {
            // No temporary file or Location is set: the package lives entirely in the caller's
            // stream.
            return new Zip()
            {
                Package = Package.Open(stream, FileMode.Create),
            };
        }

        internal static Zip Read(Stream stream)
        {
            // Opens the stream read-only as an existing package.
            return new Zip()
            {
                Package = Package.Open(stream, FileMode.Open, FileAccess.Read)
            };
        }

        /// <summary>
        /// The location of the package.
        /// </summary>
        public string Location { get ; }

        public const string XML_CONTENT_TYPE = "application/xml";

        /// <summary>
        /// return true if the necessary part is found within the document.
        /// this method does not extract the data so it is quick.
        /// </summary>
        public bool Exists (string path)
        {
            // Part URIs start with a slash, so "data.xml" is checked as "/data.xml".
            path = !path.StartsWith("/") ? "/" + path : path;
            return Package.PartExists(new Uri(path, UriKind.Relative));
        }

        private void _pushXml (string path, byte[] buf)
        {
            _push(path, XML_CONTENT_TYPE, buf);
        }

        private void _push (string path, string contentType, byte[] buf)
        {
            // CreatePartUri turns the relative path into a part URI with a leading slash; creating
            // a part whose URI already exists in the package throws.
            var uri = PackUriHelper.CreatePartUri(new Uri(path, UriKind.Relative));
            var part = Package.CreatePart(uri, contentType, CompressionOption.Maximum);
            part.GetStream().Write(buf, 0 ,buf.Length);
        }

        /// <summary>
        /// Appends the content of the specified stream as an xml part of the package.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="stream"></param>
        public void Add (string path, MemoryStream stream)
        {
            _pushXml(path, stream.ToArray());
        }

        void Add (string path, Stream stream)
        {
            using (var current = new MemoryStream())
            {
                // Rewinds the source before copying, so the stream must be seekable and is read
                // from its start whatever its position.
                stream.Position = 0;
                stream.CopyTo(current);
                Add(path, current);
            }
        }


        /// <summary>
        /// Immediately writes the package to disk and closes the corresponding package file.
        /// </summary>
        public void Save ()
        {
            // Store the package properties in the package. 
            Package.Flush();
            // Closing writes the package into the temporary file, which must happen before that
            // file is copied.
            Package.Close();

            // from now on the stream is contained inside the package
            // it's time to save in the actual file
            FileStream file = null;
            if (File.Exists(Location))
            {
                file = new FileStream(Location, FileMode.Open, FileAccess.ReadWrite);
                // An existing target is truncated first so a shorter new package leaves none of
                // the old file's trailing bytes.
                file.SetLength(0);
            }
            else
            {
                file = new FileStream(Location, FileMode.Create, FileAccess.ReadWrite);
            }
            var tmp_file = new FileStream(temp_name, FileMode.Open, FileAccess.Read);
            tmp_file.CopyTo(file);
            tmp_file.Close();
            File.Delete(temp_name);
            file.Flush();
            file.Close();
        }
        
        /// <summary>
        /// Flushes the current information.
        /// </summary>
        public void Flush()
        {
            Package.Flush();
        }

        /// <summary>
        /// Fetch the requested path in the document.
        /// </summary>
        /// <param name="path">The path of the stream.</param>
        /// <returns>The stream matching the required information.</returns>
        public Stream Fetch (string path)
        {
            // Unlike Exists, the path is used as given, so it must already start with "/".
            var uri = new Uri(path, UriKind.Relative);
            return Package.GetPart(uri).GetStream();
        }

        public void Dispose()
        {
            Package.Close();
        }

        internal void AddFile(string path, byte[] buf)
        {
            // Parts are tagged with the "Image/jpg" content type.
            _push(path, "Image/jpg", buf);
        }

        internal void AddFile(string path, Stream stream)
        {
            // Only a MemoryStream is stored; any other stream is ignored.
            var m = stream as MemoryStream;
            if (m != null)
                _push(path, "Image/jpg", m.ToArray());
        }
    }
}
