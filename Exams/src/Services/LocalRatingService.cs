/*
 * Document-bound front end to the shared default RatingService, which holds grade-mention
 * templates from both the device and the document. The constructor loads the document's mentions
 * into that service. Lookups, saving and default selection go straight to it, while Add and Delete
 * also raise Modified so listeners can follow template changes.
 */
using Exams.Data;
using Exams.Rating;
using System.Collections.Generic;
using System.Linq;

namespace Exams.Services
{
    class LocalRatingService : DocumentServiceBase, IPreferences
    {
        public string PreferenceId { get; } = "RatingService";

        public RatingService Service { get; }

        Document _doc;

        internal LocalRatingService(Document document) : base(document.Id)
        {
            Service = RatingService.Default;
            Service.LoadDocument(document.Mentions);
            _doc = document;
        }

        public string Get(double score, double ceiling)
        {
            // Delegates to the shared service to turn a score and its ceiling into a mention.
            return Service.Get(score, ceiling);
        }

        internal bool AnyForCeiling(double ceiling)
        {
            return GetDefaultTemplate(ceiling) != null;
        }

        /// <summary>
        /// return the only template for the given ceiling,
        /// otherwise the one marked as default for that ceiling, or null if none is
        /// </summary>
        internal RatingTemplate GetDefaultTemplate(double ceiling)
        {
            // Ceilings are compared with exact double equality. With one template for 20 it is
            // returned even if not marked default; with two, the one marked IsDefault wins, and
            // with none marked the result is null.
            var templates = GetAll().Where(x => x.Ceiling == ceiling).ToArray();
            if (templates.Length == 1) return templates[0];
            return templates.FirstOrDefault(x => x.IsDefault);
        }

        public IEnumerable<RatingTemplate> GetAll()
        {
            return Service.GetAll();
        }

        public IEnumerable<RatingTemplate> GetAllFromDocument()
        {
            return Service.GetAll().Where(x => x.Source == RatingTemplateSource.Document);
        }

        public IEnumerable<RatingTemplate> GetAllFromDevice()
        {
            return Service.GetAll().Where(x => x.Source == RatingTemplateSource.Device);
        }

        public bool Delete(RatingTemplate template)
        {
            // Device templates are only removed from the service; document templates are also
            // removed from Document.Current's mentions. Modified fires and true is returned
            // whatever the source.
            if (template.Source == RatingTemplateSource.Device)
            {
                Service.Delete(template);
            }
            else if (template.Source == RatingTemplateSource.Document)
            {
                Service.Delete(template);
                Document.Current.Mentions.Remove(template);
            }
            Modified?.Invoke(MentionAction.Removed, template);
            return true;
        }

        public bool Any()
        {
            return GetAll().Any();
        }

        public void Save(RatingTemplate template)
        {
            // Save raises no Modified event, and neither does SetDefault.
            Service.Save(template);
        }

        internal bool Add(RatingTemplate template)
        {
            // The template goes to the shared service only, and Modified reports the addition.
            Service.Add(template);
            Modified?.Invoke(MentionAction.Added, template);
            return true;
        }

        internal void SetDefault(RatingTemplate template)
        {
            Service.SetDefault(template);
        }

        public void GetPreferences(IDictionary<string, object> h)
        {
            
        }

        internal event MentionsTemplateModificationHandler Modified;

        internal RatingTemplate Deserialize(string path)
        {
            return Service.Deserialize(path, false);
        }
    }
}
