/*
 * Holds an author's ids and name and exposes them through `IIdentifiable`, with the fixed group
 * name "Author" and the full name as `Name`.
 */
using Exams.Data;

namespace Exams
{
    public sealed class Author : IIdentifiable
    {
        public Author(string id, string accountId, string deviceId, string firstName, string lastName)
        {
            Uid = id;
            AccountId = accountId;
            DeviceId = deviceId;
            FirstName = firstName;
            LastName = lastName;
        }

        public string DeviceId { get; set; }

        public string AccountId { get; set; }

        /// <summary>
        /// Joins with a space even when a part is empty, so first name "Ann" with an empty last
        /// name gives "Ann ".
        /// </summary>
        public string FullName => string.Join(" ", FirstName, LastName);

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public const string GROUP_NAME = "Author";
        public string Uid { get; private set; }
        public string GroupName => GROUP_NAME;

        public string Name => FullName;
    }
}
