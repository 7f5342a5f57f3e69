// A stand-in for an outside student-card plug-in: the provider the program's StudentCardProviderReader
// creates with the running AppInfo and a null second argument; it offers one template and finds the
// students' photos where ConfigurePhotoPath says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Exams;
using Exams.StudentCard;

namespace StudentCardProvider
{
    public class SimpleStudentCardProvider : IStudentCardProviderV1
    {
        string _directory, _identifier, _extension;

        public SimpleStudentCardProvider(AppInfo info, object options)
        {
            Info = info;
            Templates = new IStudentCardTemplateV1[] { new SimpleStudentCardTemplate(this) };
        }

        public AppInfo Info { get; }

        public string Name => "Simple student cards";
        public string Id => "0C9E4D2A-7B18-4F6A-8E35-91B2C4D6A7E8";
        public string Class => "StudentCard";
        public string Description => "Credit-card sized photo ID cards, front and back, ten on an A4 page.";
        public string Author => "Exams stand-ins";
        public string Version => "1.0";
        public string ProviderVersion => Version;

        public IEnumerable<IStudentCardTemplateV1> Templates { get; }

        public DateTime LastModified => File.GetLastWriteTime(typeof(SimpleStudentCardProvider).Assembly.Location);

        public string Locale { get; set; } = "en-us";

        /// <summary>
        /// A student's photo is the file in directory named by the student's property called identifier
        /// (e.g. "Uid") followed by extension; with no extension, the first of .png, .jpg, .jpeg found.
        /// </summary>
        public void ConfigurePhotoPath(string directory, string identifier, string extension)
        {
            _directory = directory;
            _identifier = identifier;
            _extension = extension;
        }

        /// <summary>The student's photo file, or null when there is none.</summary>
        public string GetPhoto(Student student)
        {
            var name = _directory == null ? null : typeof(Student).GetProperty(_identifier ?? "Uid")?.GetValue(student) as string;
            if (name == null)
                return null;
            var extensions = _extension != null ? new[] { _extension } : new[] { ".png", ".jpg", ".jpeg" };
            return extensions.Select(x => Path.Combine(_directory, name + x)).FirstOrDefault(File.Exists);
        }

        public bool IsLocked { get; private set; }
        public void Lock() => IsLocked = true;
        /// <summary>A stand-in makes no key: every key is refused, so a locked provider stays locked.</summary>
        public bool Unlock(string key = null) => false;

        /// <summary>No settings: every key gives the type's default, or the default given.</summary>
        public T Get<T>(string key) where T : IConvertible => default;
        public T Get<T>(string key, string defaultValue) where T : IConvertible => (T)Convert.ChangeType(defaultValue, typeof(T));

        public object GetUserManual() => null;
        public object GetIcon() => null;

        /// <summary>Responses carry a file path (format 1) to a PDF.</summary>
        public int DocumentFormat => 1;
        public string ContentType => "application/pdf";
    }
}
