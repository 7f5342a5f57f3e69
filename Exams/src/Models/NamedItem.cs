/*
 * Simple identifiable item; the parameterless and name-only constructors leave Uid null, and the
 * parameterless one also leaves Name null.
 */
namespace Exams.Models;

class NamedItem(string uid, string name): IIdentifiable
{
    public NamedItem() : this(null) { }
    public NamedItem( string name):this(null, name) { }


    public string Uid { get; set; } = uid;
    public string GroupName { get; set; }
    public string Name { get; set; } = name;
}
