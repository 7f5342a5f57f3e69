/*
 * Pairs a prefix with a URL and turns local names into prefixed ones. The == operator counts two
 * instances as equal when their prefixes match regardless of case, or when both are null.
 */
namespace Exams
{
    public class Namespace
    {
        public Namespace(string prefix, string url)
        {
            this.Prefix = prefix;
            this.Url = url;
        }
        public string Prefix { get; }
        public string Url { get; }
        public override bool Equals(object obj)
        {
            var ns = obj as Namespace;
            return ns != null && (ns == this || ns.Url == Url);
        }
        public override int GetHashCode()
        {
            // Equal namespaces may share only their prefix (in any case) or only their URL, so no
            // field can feed the hash: all namespaces share one.
            return 0;
        }

        public static string GetQualifiedName(string name, Namespace ns)
        {
            // A null namespace returns the name unchanged; otherwise prefix "x" and name "item"
            // give "x:item".
            return ns == null ? name : ns.Prefix + ':' + name;
        }

        public static bool operator ==(Namespace n1, Namespace n2)
        {
            if (ReferenceEquals(n1, n2))
                return true;
            if (n1 is null)
                return false;
            if (n2 is null)
                return false;
            return string.Compare(n1.Prefix, n2.Prefix, true) == 0;
        }

        public static bool operator !=(Namespace namespace1, Namespace namespace2)
        {
            return namespace1 == namespace2 ? false : true;
        }
    }
}
