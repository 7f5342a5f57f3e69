/*
 * Handler type shared by the Modified events and the collection-change events.
 */
namespace Exams.Data
{
    public delegate void ModificationEventHandler(object sender, ModificationEventArgs e);
}
