using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Fungus
{
    /// <summary>
    /// Input listener interface for dialog input events.
    /// </summary>
    public interface IDialogInputListener
    {
        /// <summary>
        /// Called when the input panel requests to advance execution to the next line of dialog.
        /// </summary>
        void OnNextLineEvent();
    }
}
