/*
 * A comment attached to any `IIdentifiable` owner through the owner's `Uid` and group name. The
 * short constructor makes a new comment now, authored by one offline author shared by all such
 * comments and built from the current user name. The long constructor takes every field as given.
 * A new comment has no `Uid` until `SetId` runs.
 */
using Exams.Data;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Exams
{
    public class Comment : IIdentifiable
    {
        public Comment(string text, IIdentifiable owner)
        {
            Text = text;
            OwnerId = owner.Uid;
            TargetGroupName = owner.GroupName;
            Time = DateTime.Now;
            Type = CommentType.Comment;
            _setAuthor();
            Author = _thisAuthor;
        }

        public Comment(string id, string text, string ownerId, string groupName, string repliesTo, DateTime time, Author author, CommentType type)
        {
            Uid = id;
            Text = text;
            OwnerId = ownerId;
            TargetGroupName = groupName;
            RepliesTo = repliesTo;
            Time = time;
            Author = author;
            Type = type;
        }

        public string Text { get; }
        public string TargetGroupName { get; }
        public bool IsReply { get; set; }
        public CommentType Type { get; }
        public string OwnerId { get; }
        public DateTime Time { get; }
        public Author Author { get; }
        public bool IsMine => false;
        public string RepliesTo { get; set; }

        private static Author _thisAuthor;
        /// <summary>
        /// Shuffles the 62 letters and digits by random Guid keys and takes the first `length`, so
        /// no character repeats within an id and no more than 62 are taken. The default gives "c"
        /// plus 10 characters.
        /// </summary>
        private static string GetId(string prefix, int length = 10)
        {
            var sb = new StringBuilder();
            Enumerable.Range(65, 26).Select(e => ((char)e).ToString())
                .Concat(Enumerable.Range(97, 26).Select(x => ((char)x).ToString()))
                .Concat(Enumerable.Range(0, 10).Select(x => x.ToString()))
                .OrderBy(x => Guid.NewGuid())
                .Take(length)
                .ToList()
                .ForEach(x => sb.Append(x));

            return prefix + sb.ToString();
        }

        /// <summary>
        /// Keeps an id that is already set; only a null `Uid` gets a new one.
        /// </summary>
        public void SetId()
        {
            if (Uid == null)
            {
                Uid = GetId("c");
            }
        }
        
        /// <summary>
        /// Builds the shared author once; every later comment from the short constructor gets the
        /// same `Author` instance.
        /// </summary>
        private static void _setAuthor()
        {
            if (_thisAuthor != null)
            {
                return;
            }
            _thisAuthor = new Author("", "Offline", "----", Environment.UserName, string.Empty);
        }

        public const string GROUP_NAME = "Comment";
        public string Uid { get; private set; }
        public string GroupName => GROUP_NAME;
        public string Name { get; set; }
    }
}
