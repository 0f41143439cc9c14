/*
 * Collects console lines in an observable list that a view can bind to, and raises OpenRequest
 * after each line is added while IsShown is false. The object and int overloads turn their value
 * into text and then go through the string overload.
 */
using System.Collections.ObjectModel;

namespace Rennorel
{
    public static class DevConsole
    {
        public delegate void OpenRequestHandler();
        public static event OpenRequestHandler OpenRequest;
        static void OnOpenRequest() { if (OpenRequest != null) OpenRequest(); }

        static ObservableCollection<string> writes = new ObservableCollection<string>();
        public static ObservableCollection<string> Writes { get { return writes; } }

        static bool isShown = false;
        public static bool IsShown { get { return isShown; } set { isShown = value; } }

        public static void WriteLine(object line)
        {
            // A null value is written as the text "null", because calling ToString on it would
            // throw.
            if (line == null) WriteLine("null");
            else
            WriteLine(line.ToString());
        }
        public static void WriteLine(int line)
        {
            WriteLine(line.ToString());
        }
        public static void WriteLine(string line)
        {
            Writes.Add(line);
            // The request is raised on every write while the console is not shown, so a handler is
            // expected to set IsShown to true to stop further requests.
            if (!IsShown) OnOpenRequest();
        }
    }
}
