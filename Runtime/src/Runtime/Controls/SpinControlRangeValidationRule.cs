/*
 * Checks that the text in a spin control is an integer between From and To, with both ends
 * included.
 */
using System.Windows.Controls;
using System.Globalization;

namespace Rennorel.Runtime.Controls
{
    public class SpinControlRangeValidationRule : ValidationRule
    {
        private int _min;
        private int _max;

        public int From
        {
            get { return _min; }
            set { _min = value; }
        }

        public int To
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Only a string value that parses as an int can pass. Any other value type, or text that
        /// does not parse, fails with the same message. With From 1 and To 10, "10" passes, while
        /// "11" and "abc" both fail.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int userNumber;
            if (value is string)
                if (int.TryParse((string)value, out userNumber))
                    if (userNumber >= From && userNumber <= To)
                        return new ValidationResult(true, null);

            return new ValidationResult(false,
              "Out of range");
        }
    }
}
