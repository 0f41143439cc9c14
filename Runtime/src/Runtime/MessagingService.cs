/*
 * Shows message boxes with one shared caption and an icon for each kind. It returns the pressed
 * button so callers can act on it.
 */
using System.Windows;

namespace Rennorel
{
    public static class MessagingService
    {
        const string Caption = "Rennorel SketchIt";

        public static MessageBoxResult ShowInfoMessage(string message, MessageBoxButton buttons = MessageBoxButton.OK)
        {
            return MessageBox.Show(message, Caption, buttons, MessageBoxImage.Information);
        }

        /// <summary>
        /// Defaults to Yes/No buttons, while the info and error boxes default to OK.
        /// </summary>
        public static MessageBoxResult ShowQuestionMessage(string message, MessageBoxButton buttons = MessageBoxButton.YesNo)
        {
            return MessageBox.Show(message, Caption, buttons, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowErrorMessage(string message, MessageBoxButton buttons = MessageBoxButton.OK)
        {
            return MessageBox.Show(message, Caption, buttons, MessageBoxImage.Error);
        }
    }
}
