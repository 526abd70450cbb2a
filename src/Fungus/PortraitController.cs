using UnityEngine;
using UnityEngine.UI;


namespace Fungus
{
    /// <summary>
    /// Display settings for a character portrait.
    /// </summary>
    public enum DisplayType
    {
        /// <summary>
        /// None is the zero value, the default of an unassigned field such as
        /// PortraitState.display.
        /// </summary>
        None,
        Show,
        Hide,
        Replace,
        MoveToFront
    }

    /// <summary>
    /// Offset positions for a character portrait.
    /// </summary>
    public enum PositionOffset
    {
        /// <summary>
        /// None is the zero value, so an unset offset means None.
        /// </summary>
        None,
        OffsetLeft,
        OffsetRight
    }

    /// <summary>
    /// Display settings for the portrait stage.
    /// </summary>
    public enum StageDisplayType
    {
        /// <summary>
        /// None is the zero value and the default for an unset stage setting.
        /// </summary>
        None,
        Show,
        Hide,
        Swap,
        MoveToFront,
        UndimAllPortraits,
        DimNonSpeakingPortraits
    }

    /// <summary>
    /// Facing directions for displayed character. Character sprite needs to be set up to face right.
    /// </summary>
    public enum FacingDirection
    {
        /// <summary>
        /// None is the zero value and so the default facing.
        /// </summary>
        None,
        Left,
        Right
    }

    /// <summary>
    /// Cached state of a character portrait
    /// </summary>
    public struct PortraitState
    {
        /// <summary>
        /// Portrait is currently on stage?
        /// </summary>
        public bool onScreen;

        /// <summary>
        /// Portrait is dimmed (inactive speaking character)
        /// </summary>
        public bool dimmed;

        /// <summary>
        /// Display setting for portrait
        /// </summary>
        public DisplayType display;

        /// <summary>
        /// The sprite image for the character
        /// </summary>
        public Sprite portrait;

        /// <summary>
        /// The position on stage for the character
        /// </summary>
        public RectTransform position;

        /// <summary>
        /// Which direction the character is facing (left or right)
        /// </summary>
        public FacingDirection facing;

        /// <summary>
        /// The actual visible image view for the character
        /// </summary>
        public Image portraitImage;
    }
}
