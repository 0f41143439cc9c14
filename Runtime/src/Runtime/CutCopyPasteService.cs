namespace Rennorel.Runtime
{
    public static class CutCopyPasteService
    {
        /// <summary>
        /// A snippet of code to be executed that will determine whether to copy or not.
        ///  - The code to execute would usually involve checking if some text is selected within text field.
        /// </summary>
        public delegate bool CanExecuteDelegate();

        /// <summary>
        /// The piece of code that will determine whether to copy or not.
        /// </summary>
        private static CanExecuteDelegate canExecuteHandler;

        /// <summary>
        /// One handler is shared process-wide, so each assignment replaces the previous handler
        /// instead of adding to it.
        /// </summary>
        public static CanExecuteDelegate CanExecuteHandler
        {
            get { return canExecuteHandler; }
            set { canExecuteHandler = value; }
        }

        /// <summary>
        /// Returns the result of executing the CanExecuteHandler delegate.
        /// </summary>
        public static bool CanExecuteCopy
        {
            get
            {
                // CanExecuteHandler must be assigned before this is read, because invoking a null
                // delegate throws NullReferenceException.
                return canExecuteHandler();
            }
        }
    }
}
