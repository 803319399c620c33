// Stand-in for Silverlight's Key and KeyEventArgs: Enter, which the project names, a key that is
// not Enter, and the key a key event carries.
namespace System.Windows.Input
{
    public enum Key
    {
        Enter,
        Escape
    }

    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
    }
}
