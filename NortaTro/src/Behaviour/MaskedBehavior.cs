/*
 * Attached to an Entry, keeps its text within a mask: the Mask setter records every non-'X'
 * character as a fixed literal by position, and each text change trims overflow and inserts
 * missing literals.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace NortaTro.Behaviour
{
    public class MaskedBehavior : Behavior<Entry>
    {
        IDictionary<int, char> _positions;
        string _mask = "";

        public string Mask
        {
            get { return _mask; }
            set { _mask = value; SetPositions(); }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// Mask "XXX-XXXX" yields {3: '-'}; a null or empty mask clears the table, which turns
        /// masking off.
        /// </summary>
        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }

            var pos = new Dictionary<int, char>();
            for (int i = 0; i < Mask.Length; i++)
            {
                if (Mask[i] != 'X')
                {
                    pos.Add(i, Mask[i]);
                }
            }
            _positions = pos;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            var text = entry.Text;

            if (string.IsNullOrWhiteSpace(text) || _positions == null)
                return;

            // Drops the last character and returns; the assignment raises TextChanged again, which
            // reruns the checks on the shorter text.
            if (text.Length > _mask.Length)
            {
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            // Typing "1234" with mask "XXX-XXXX" finds '4' at index 3 and turns the text into
            // "123-4".
            foreach (var pos in _positions)
            {
                if (text.Length >= pos.Key + 1)
                {
                    var expected = pos.Value.ToString();
                    if (text.Substring(pos.Key, 1) != expected)
                    {
                        text = text.Insert(pos.Key, expected);
                    }
                }
            }

            // Assigning only when the text differs avoids an extra TextChanged pass.
            if (entry.Text != text)
                entry.Text = text;
        }
    }
}
