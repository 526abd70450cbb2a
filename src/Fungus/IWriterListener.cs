using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// Input listener interface for writer status change events.
    /// </summary>
    public interface IWriterListener
    {
        /// <summary>
        /// Called when player requests to break from a writer wait event.
        /// </summary>
        void OnInput();
        
        /// <summary>
        /// Called when the writer starts writing a character.
        /// </summary>
        void OnStart(AudioClip audioClip);
        
        /// <summary>
        /// Called when the writer pauses writing a character.
        /// </summary>
        void OnPause();
        
        /// <summary>
        /// Called when the writer resumes writing.
        /// </summary>
        void OnResume();
        
        /// <summary>
        /// Called when the writer finishes writing all characters.
        /// </summary>
        void OnEnd();
        
        /// <summary>
        /// Called when the writer has written a glyph.
        /// </summary>
        void OnGlyph();
    }
}
