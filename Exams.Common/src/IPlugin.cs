/*
 * Defines a contract of read-only text properties that identify and describe a plugin.
 */
namespace Exams
{
	public interface IPlugin
	{
		string Name { get; }
		string Id { get; }
		string Class { get; }
		string Description { get; }
		string Author { get; }
		string Version { get; }
	}
}
