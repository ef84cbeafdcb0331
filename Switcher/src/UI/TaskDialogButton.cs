/*
 * Holds the ID and label of one custom or radio button, which TaskDialog turns into a native
 * button with an unmanaged text copy each time it shows.
 */
namespace Switcher.UI
{
    /// <summary>
    /// As a struct it is copied on read, so a list entry changes only by assigning a whole new
    /// value.
    /// </summary>
    public struct TaskDialogButton
    {
        #region Constructors
        public TaskDialogButton(int id, string text)
        {
            _id = id;
            _text = text;
        }
        #endregion

        #region Properties

        /// <summary>
        /// ID of the custom button
        /// </summary>
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Text of a custom button
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        #endregion

        #region Fields

        private int _id;
        private string _text;

        #endregion


    }
}
