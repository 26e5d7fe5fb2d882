/*
 * Keeps a TextBox holding text that parses as a double. PreviewKeyDown filters keys before they
 * reach the box. TextChanged then checks the resulting text and rolls back to the last accepted
 * text when a change adds characters that make it unparsable. lastText is the shared state between
 * the two handlers. It is seeded on attach and refreshed after every change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;


namespace Common.Behaviors
{
    public class TxtValueBahavior : Behavior<TextBox>
    {
        private string lastText;

        protected override void OnAttached()
        {
            base.OnAttached();
            // This seeds the rollback target, so the first bad edit returns to the box's initial
            // text.
            lastText = this.AssociatedObject.Text;
            this.AssociatedObject.TextChanged += new TextChangedEventHandler(AssociatedObject_TextChanged);
            this.AssociatedObject.PreviewKeyDown += new KeyEventHandler(AssociatedObject_KeyDown);
            this.AssociatedObject.KeyUp += new KeyEventHandler(AssociatedObject_KeyUp);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.TextChanged -= new TextChangedEventHandler(AssociatedObject_TextChanged);
            this.AssociatedObject.PreviewKeyDown -= new KeyEventHandler(AssociatedObject_KeyDown);
            this.AssociatedObject.KeyUp -= new KeyEventHandler(AssociatedObject_KeyUp);
        }

        void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
        {

        }

        void AssociatedObject_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txtBox = sender as TextBox;

            TextChange[] t = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(t, 0);

            // Only the first change in the batch is examined; its offset is where the caret is put
            // back after a rollback.
            int offSet = t[0].Offset;
            if (t[0].AddedLength > 0)
            {
                double num = 0;
                if (!Double.TryParse(txtBox.Text, out num))
                {
                    // For example, with "12" and an "a" typed at offset 2, "12a" fails to parse,
                    // so the text returns to "12" and the caret goes to 2. Assigning Text raises
                    // TextChanged again from inside this handler.
                    txtBox.Text = lastText ?? txtBox.Text.Remove(offSet, t[0].AddedLength);
                    txtBox.Select(offSet, 0);
                }
            }
            // Clearing the box, or deleting down to nothing, leaves "0" rather than an empty
            // string.
            if (string.IsNullOrEmpty(txtBox.Text))
            {
                txtBox.Text = "0";
            }
            lastText = txtBox.Text;
        }

        void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
        {
            // Space is always swallowed. Keys not listed below, including letters, are left
            // unhandled here, and TextChanged catches them if they break parsing.
            if(e.Key == Key.Space)
            {
                e.Handled = true;
                return;
            }
            TextBox txtNumber = sender as TextBox;

            // Keypad digits always pass; the keypad decimal is blocked once the text already holds
            // a ".".
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal)
            {
                if (txtNumber.Text.Contains(".") && e.Key == Key.Decimal)
                {
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
                return;
            }

            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || e.Key == Key.OemPeriod)
            {
                // Top-row digits and period are passed on only when the modifiers are anything
                // other than Shift alone. This keeps symbols such as "!" or ">" from being
                // accepted here.
                if (e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
                {
                    if (txtNumber.Text.Contains(".") && e.Key == Key.OemPeriod)
                    {
                        e.Handled = true;
                        return;
                    }
                    e.Handled = false;
                }
            }
        }
    }
}
