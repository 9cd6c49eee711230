// Stand-in for the engine's UI: UnityEngine.UI.InputField, a text box.
using System;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps the typed text, cut to characterLimit and to the characters its content type allows,
    /// and shows it in textComponent (as '*' for a password). Setting text runs onValueChanged
    /// when it changes; DeactivateInputField ends the edit and runs onEndEdit.
    /// </summary>
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string mText = string.Empty;

        private int mCharacterLimit;

        private ContentType mContentType = ContentType.Standard;

        private Text mTextComponent;

        private SubmitEvent mOnEndEdit = new SubmitEvent();

        private OnChangeEvent mOnValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit
        {
            get { return mOnEndEdit; }
            set { mOnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return mOnValueChanged; }
            set { mOnValueChanged = value; }
        }

        /// <summary>Most characters the text may hold; 0 for no limit.</summary>
        public int characterLimit
        {
            get { return mCharacterLimit; }
            set { mCharacterLimit = Math.Max(0, value); }
        }

        public ContentType contentType
        {
            get { return mContentType; }
            set
            {
                mContentType = value;
                UpdateLabel();
            }
        }

        /// <summary>The Text that shows what was typed.</summary>
        public Text textComponent
        {
            get { return mTextComponent; }
            set
            {
                mTextComponent = value;
                UpdateLabel();
            }
        }

        public string text
        {
            get { return mText; }
            set
            {
                string next = Validate((value ?? string.Empty).Replace("\0", string.Empty));
                if (next == mText)
                {
                    return;
                }
                mText = next;
                UpdateLabel();
                mOnValueChanged.Invoke(mText);
            }
        }

        /// <summary>Ends the edit: onEndEdit runs with the text.</summary>
        public void DeactivateInputField()
        {
            // Runs onEndEdit every time in this stub, unlike Unity, which returns without a
            // callback when the field is not being edited.
            mOnEndEdit.Invoke(mText);
        }

        private string Validate(string input)
        {
            StringBuilder kept = new StringBuilder();
            foreach (char c in input)
            {
                if (mCharacterLimit > 0 && kept.Length >= mCharacterLimit)
                {
                    break;
                }
                if (Allows(kept, c))
                {
                    kept.Append(c);
                }
            }
            return kept.ToString();
        }

        private bool Allows(StringBuilder kept, char c)
        {
            switch (mContentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.Pin:
                    return char.IsDigit(c) || (c == '-' && kept.Length == 0 && mContentType == ContentType.IntegerNumber);
                case ContentType.DecimalNumber:
                    return char.IsDigit(c) || (c == '-' && kept.Length == 0) || (c == '.' && kept.ToString().IndexOf('.') < 0);
                case ContentType.Alphanumeric:
                    return char.IsLetterOrDigit(c) && c < 0x80;
                // Name and EmailAddress keep every character in this stub, unlike Unity, which
                // capitalizes names and limits email addresses to a fixed set of characters.
                default:
                    return true;
            }
        }

        private void UpdateLabel()
        {
            if (mTextComponent == null)
            {
                return;
            }
            bool hidden = mContentType == ContentType.Password || mContentType == ContentType.Pin;
            mTextComponent.text = hidden ? new string('*', mText.Length) : mText;
        }
    }
}
