// Stand-in for Silverlight's MessageBox, Visibility and MessageBoxButton: a message box prints its
// caption and text to standard output.
using System;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public enum MessageBoxButton
    {
        OK
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.WriteLine(messageBoxText);
        }

        public static void Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine(caption);
            Console.WriteLine(messageBoxText);
        }
    }
}
