/*
 * Base for services bound to one document: it keeps the document id and offers a Commit hook that
 * does nothing unless overridden.
 */
namespace Exams.Services
{
    class DocumentServiceBase
    {
        public DocumentServiceBase(string documentId)
        {
            DocumentId = documentId;
        }

        string DocumentId { get; }

        internal virtual void Commit()
        {
            
        }
    }
}
