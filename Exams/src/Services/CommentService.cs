/*
 * Stores comments in the document keyed by owner Uid, with a list for each owner. Adding and
 * deleting comments raise CommentModified. Reads return either one owner's stored list or a flat
 * copy of all of them.
 */
using Exams.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exams.Services
{
    class CommentService : DocumentServiceBase
    {
        #region Constructors

        internal CommentService(Document document) : base(document.Id)
        {
            Document = document;
        }

        #endregion Constructors

        #region Public EventHandler

        /// <summary>
        /// Listeners receive the owner, the comment and whether it was added or removed; the owner
        /// is null on removal.
        /// </summary>
        public event Action<IIdentifiable, Comment, CommentModificationAction> CommentModified;

        #endregion Public EventHandler

        #region Internal Methods

        /// <summary>
        /// The first comment for an owner creates its list and later ones append, so the same
        /// comment object can be added twice.
        /// </summary>
        internal void AddComment(IIdentifiable owner, Comment comment)
        {
            if (Document.Comments.ContainsKey(owner.Uid))
            {
                Document.Comments[owner.Uid].Add(comment);
            }
            else
            {
                Document.Comments.Add(owner.Uid, new List<Comment>() { comment });
            }
            RaiseCommentEvent(owner, comment, CommentModificationAction.Add);
        }

        internal void RaiseCommentEvent(IIdentifiable item, Comment comment, CommentModificationAction action)
        {
            CommentModified?.Invoke(item, comment, action);
        }

        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// The comment is removed from every owner's list, including repeated copies; emptied lists
        /// stay in the dictionary, and the Remove event fires even when the comment was not found.
        /// </summary>
        public void DeleteComment(Comment comment)
        {
            foreach (var c in Document.Comments)
            {
                if (c.Value.Contains(comment))
                {
                    c.Value.RemoveAll(x => x == comment);
                }
            }
            RaiseCommentEvent(null, comment, CommentModificationAction.Remove);
        }

        internal bool HasComment(IIdentifiable item)
        {
            if (item == null || string.IsNullOrEmpty(item.Uid))
                return false;
            // An owner whose list has been emptied by deletions counts as having no comment.
            return Document.Comments.ContainsKey(item.Uid) && Document.Comments[item.Uid].Any();
        }

        internal IEnumerable<Comment> GetComments(IIdentifiable item)
        {
            // Returns null rather than an empty sequence for a null item, a null Uid or an unknown
            // owner; the list returned is the stored one, so changing it changes the document.
            if (item == null || item.Uid == null) return null;
            if (!Document.Comments.ContainsKey(item.Uid))
            {
                return null;
            }
            return Document.Comments[item.Uid];
        }

        /// <summary>
        /// Flattens every owner's list into a new list.
        /// </summary>
        public IEnumerable<Comment> GetComments()
        {
            List<Comment> result = new List<Comment>();
            foreach (var d in Document.Comments)
            {
                result.AddRange(d.Value);
            }
            return result;
        }

        #endregion Public Methods

        #region Internal Properties

        internal Document Document { get; }

        #endregion Internal Properties

        /// <summary>
        /// Counts owner keys, so it stays true after every comment has been deleted while the
        /// emptied lists remain.
        /// </summary>
        internal bool Any()
        {
            return Document.Comments.Any();
        }
    }
}
