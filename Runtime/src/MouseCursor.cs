/*
 * Forces an application-wide mouse cursor from construction until disposal, which then clears the
 * override.
 */
using System;
using System.Windows.Input;

namespace Rennorel
{
    public class MouseCursor : IDisposable
    {
        public MouseCursor(Cursor cursor)
        {
            Mouse.OverrideCursor = cursor;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
