// Stand-in for XLabs.Forms (not served by any registry): its CheckBox and its EventArgs<T>.
using System;
using Xamarin.Forms;

namespace XLabs
{
    public class EventArgs<T> : EventArgs
    {
        public T Value { get; }

        public EventArgs(T value)
        {
            Value = value;
        }
    }
}

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// A check box with its text; changing Checked raises CheckedChanged.
    /// </summary>
    public class CheckBox : View
    {
        public event EventHandler<EventArgs<bool>> CheckedChanged;

        public string DefaultText { get; set; }

        bool isChecked;
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    CheckedChanged?.Invoke(this, new EventArgs<bool>(value));
                }
            }
        }
    }
}
