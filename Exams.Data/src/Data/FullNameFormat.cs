/*
 * Chooses the word order of Person.GetFullName; LastFirst is simply LastNameFirstName.
 */
namespace Exams.Data
{
    public enum FullNameFormat
    {
        LastNameFirstName,
        FirstNameLastName,
        LastFirst = LastNameFirstName
    }
}
