/*
 * Keeps an int value, 1 at start, matched to a text box and plus/minus buttons. Every change must
 * pass the range rule, and ValueChanged is raised only when the number actually changes.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Rennorel.Runtime.Controls
{
    /// <summary>
    /// Whole-number up/down box; typed text outside the range is not taken.
    /// </summary>
    public class SpinControl : UserControl
    {
        SpinControlRangeValidationRule range = new SpinControlRangeValidationRule() { From = 1, To = 100 };
        TextBox text = new TextBox() { Width = 36, Text = "1" };
        int value = 1;

        public event EventHandler ValueChanged;

        public SpinControl()
        {
            Button up = new Button() { Content = "+", Width = 18 };
            Button down = new Button() { Content = "-", Width = 18 };
            up.Click += (s, e) => Value = value + 1;
            down.Click += (s, e) => Value = value - 1;
            text.TextChanged += (s, e) =>
            {
                // If the rule rejects the typed text, Value stays as it was, and the box keeps the
                // text.
                if (range.Validate(text.Text, CultureInfo.CurrentCulture).IsValid) Value = int.Parse(text.Text);
            };
            StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };
            panel.Children.Add(text);
            panel.Children.Add(up);
            panel.Children.Add(down);
            Content = panel;
        }

        public int Value
        {
            get { return value; }
            set
            {
                // Numbers that are rejected or unchanged stop here. This also ends the loop in
                // which writing text.Text below fires TextChanged, which sets the same value
                // again.
                if (!range.Validate(value.ToString(), CultureInfo.InvariantCulture).IsValid || value == this.value) return;
                this.value = value;
                text.Text = value.ToString();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}
