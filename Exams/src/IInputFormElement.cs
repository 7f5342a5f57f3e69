using Exams.Views;
using System;

namespace Exams
{
    /// <summary>
    /// Represents an element of the input form of the application
    /// </summary>
    public interface IInputFormElement
    {
        /// <summary>
        /// Gets the value of this form when it is called
        /// </summary>
        /// <returns></returns>
        object GetValue();

        /// <summary>
        /// Check if the value the form currently contains is valid
        /// </summary>
        /// <returns></returns>
        bool IsValidValue();

        /// <summary>
        /// Clears the contained value in this input item
        /// </summary>
        void ClearValue();

        /// <summary>
        /// Gets the input form item associated with this element
        /// </summary>
        InputFormItem Item { get; }

        /// <summary>
        /// Requests focus for this input item
        /// </summary>
        void RequestFocus();

        /// <summary>
        /// Notifies this input element that its value has been modified
        /// by the user
        /// </summary>
        event Action<IInputFormElement> ValueChanged;
    }
}
