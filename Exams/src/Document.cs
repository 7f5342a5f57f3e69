/*
 * Holds one open exam document: its instance data and Math, notes, comments, rating templates,
 * custom properties and the services that act on them. Every constructor chains to the private
 * one, which creates the note, comment, rating and custom-property services, each bound to this
 * document. The other constructors then set the Id (a new GUID when built from an instance) and,
 * when an alternate culture is given, mark the document multilingual. OnLoad and Unload publish or
 * clear the current DocInfo, and Commit pushes the Mentions templates into the rating service
 * once.
 */
using Exams.Rating;
using Exams.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Controls;

namespace Exams {
    internal class Document {
        /// <summary>
        /// Keeps the caller's FileState in place of the default from the property initializer;
        /// IsMultilingual is true only when altCulture is not null.
        /// </summary>
        internal Document(string id, FileState fileState, CultureInfo altCulture = null) : this(fileState) {
            Id = id;
            AltCulture = altCulture;
            IsMultilingual = altCulture != null;
            if (IsMultilingual)
                AltLanguage = AltCulture.ToString();
            FileState = fileState;
        }

        internal Document(Data.InstanceBase instance) : this(new FileState()) {
            Instance = instance;
            Math = instance.Math;
            // Format "D" gives 32 hex digits in hyphenated groups of 8-4-4-4-12.
            Id = Guid.NewGuid().ToString("D");
        }

        internal Document(Data.InstanceBase instance, CultureInfo cultureInfo) : this(new FileState()) {
            Instance = instance;
            Math = instance.Math;
            Id = Guid.NewGuid().ToString("D");
            IsMultilingual = true;
            AltCulture = cultureInfo;
            AltLanguage = cultureInfo.ToString();
        }

        private Document(FileState filestate) {
            _checkActivation();
            Notes = new Dictionary<string, Data.Note>();
            CustomPropertiesService = new CustomPropertiesService(this);
            NoteService = new NoteService(this);
            CommentService = new CommentService(this);
            RatingService = new LocalRatingService(this);
        }

        public Data.InstanceBase Instance {
            get {
                return _instance; 
            }
            // Math is kept in step with the instance; assigning null throws because value.Math is
            // read.
            set {
                _instance = value;
                Math = value.Math;
            }
        }

        public bool IsMultilingual { get; private set; }
        public CommentService CommentService { get; private set; }

        public LocalRatingService RatingService { get; private set; }
        public NoteService NoteService { get; private set; }

        public readonly Dictionary<string,
            List<Comment>> Comments = new Dictionary<string, List<Comment>>();

        public List<RatingTemplate> Mentions { get; set; } = new List<RatingTemplate>();

        public Dictionary<string, Services.CustomPropertyCollection> CustomProperties { get; } = new Dictionary<string, Services.CustomPropertyCollection>();


        /// <summary>
        /// Runs once: after the first call the flag makes later calls return immediately, so
        /// templates added to Mentions afterwards never reach the rating service.
        /// </summary>
        internal void Commit() {
            if (_commited) {
                return;
            }
            foreach (var template in Mentions) {
                RatingService.Service.Add(template);
            }
            _commited = true;
        }

        public Dictionary<string, Data.Note> Notes { get; }

        internal static Document Current { get; set; }
        internal Data.Math Math { get; private set; }


        public string Id {
            get;
        }
        public string Language { get; set; }
        public string AltLanguage { get; set; }
        public CultureInfo AltCulture { get; }

        public CustomPropertiesService CustomPropertiesService { get; }

        internal FileState FileState { get; } = new FileState();

        internal void OnLoad() {
            DocInfo.SetCurrent(new DocInfo() {
                Id = Id,
                IsMultilingual = IsMultilingual
            });
        }

        internal void LoadServices() {
        }

        /// <summary>
        /// Replaces the stored service that matches the runtime type; a service of any other type,
        /// including CustomPropertiesService, is ignored.
        /// </summary>
        public void RegisterService(DocumentServiceBase service) {
            switch (service) {
                case NoteService ns:
                    NoteService = ns;
                    break;
                case LocalRatingService ls:
                    RatingService = ls;
                    break;
                case CommentService cs:
                    CommentService = cs;
                    break;
            }
        }

        /// <summary>
        /// Matches the exact requested type, so asking for a subclass or any other service throws
        /// InvalidOperationException.
        /// </summary>
        public T GetService<T>() where T : DocumentServiceBase {
            if (typeof(T) == typeof(NoteService))
                return NoteService as T;
            if (typeof(T) == typeof(CommentService))
                return CommentService as T;
            if (typeof(T) == typeof(LocalRatingService))
                return RatingService as T;
            if(typeof(T) == typeof(CustomPropertiesService)) {
                return CustomPropertiesService as T;
            }
            throw new InvalidOperationException($"Service <<{typeof(T)}>> is unknown");
        }

        internal void Unload() {
            DocInfo.SetCurrent(null);
        }



        private void _checkActivation() {
            string tkn = Process.GetCurrentProcess().SessionId.Inv() + Application.Running.Infos.SessionId;
        }

        private Data.InstanceBase _instance;

        private bool _commited;
        
    }
}
