using System.Collections.Generic;

namespace Exams
{
    /// <summary>
    /// Represents the different kinds of nodes supported by the XML configuration system
    /// of the akpplication
    /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// Represents a text node name
        /// </summary>
        Text = 1,

        /// <summary>
        /// Represents a node List that can be used to hold a set of predifiend comments,
        /// phrases or sentences.
        /// </summary>
        List = 2,

        /// <summary>
        /// Represents a node that will be processed as a normal node in the definition file
        /// </summary>
        Normal = 3,

        /// <summary>
        /// Represents a node Properties that can be used to track the properties of node processed
        /// and written in other parts of the application
        /// </summary>
        Properties = 4,

        /// <summary>
        /// Represents a node Properties that can be used to hold large custom messages mapped as
        /// property keys that can be used when interpreting node
        /// </summary>
        StringDictionary = 5,

        /// <summary>
        /// Represents a name that should be recognized as a reference to a custom separate file
        /// containing sub-category configurations instead of being a simple text container
        /// </summary>
        Reference = 6
    }
}
