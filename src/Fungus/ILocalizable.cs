using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// The Get and Set methods work on the same default-language text, and GetStringId identifies
    /// the object.
    /// </summary>
    public interface ILocalizable
    {
        /// <summary>
        /// Get the default language text.
        /// </summary>
        string GetStandardText();

        /// <summary>
        /// Set the default language text.
        /// </summary>
        void SetStandardText(string standardText);

        /// <summary>
        /// Gets the description i.e. a format used for writing.
        /// </summary>
        string GetDescription();

        /// <summary>
        /// Gets an identifier for the object.
        /// </summary>
        string GetStringId();
    }
}
