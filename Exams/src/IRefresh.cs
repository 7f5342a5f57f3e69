using System;

namespace Exams
{
    /// <summary>
    /// Represents an object that can be refreshed
    /// </summary>
    public interface IRefresh
    {
        /// <summary>
        /// Refreshes this object
        /// </summary>
        void Refresh();

        /// <summary>
        /// Refreshes the given items inside the object
        /// </summary>
        /// <param name="items"></param>
        void Refresh(params Object[] items);
    }
}
