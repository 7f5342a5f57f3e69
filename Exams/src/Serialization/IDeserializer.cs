namespace Exams.Serialization
{
    /// <summary>
    /// Represents the interface of deserializers
    /// </summary>
    internal interface IDeserializer
    {
        /// <summary>
        /// Gets the value indicating whether the deserializer has been completed or not
        /// </summary>
        bool IsCompleted { get; }

        /// <summary>
        /// Gets the value indicating whether the target can handle the deserialized entity
        /// or not
        /// </summary>
        bool IsReadableVersion { get; }
    }
}
