/*
 * Pairs a name with a value; Map builds such pairs from an alternating argument list.
 */
using System;
using System.Collections.Generic;

namespace Exams {
    public class ObjectEncapsulator {
        public ObjectEncapsulator(string name, object value) {
            Value = value;
            Name = name;
        }

        public string Name { get; }
        public object Value { get; }

        /// <summary>
        /// Arguments are read as value then name: Map(5, "x", true, "y") gives (x, 5) and (y,
        /// true). A name that isn't a string becomes null, and an odd count throws
        /// ArgumentException.
        /// </summary>
        public static List<ObjectEncapsulator> Map(params object[] arguments) {
            if(arguments.Length % 2 == 0) {
                int count = arguments.Length / 2;
                List<ObjectEncapsulator> list = new List<ObjectEncapsulator>();
                for (int i = 0; i < count; i++) {
                    list.Add(new ObjectEncapsulator(arguments[(i * 2) + 1] as string, arguments[i * 2]));
                }
                return list;
            } else {
                throw new ArgumentException("Number of arguments must be even");
            }
        }

        /// <summary>
        /// KEY holds the text "Name", the name of the Name property.
        /// </summary>
        public const string KEY = nameof(Name);
    }
}
