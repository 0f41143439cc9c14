/*
 * Holds the designer's routed commands as static instances with their keyboard gestures, and
 * reuses WPF's application commands for copy, cut, paste and select all. Each property returns the
 * same instance every time, which lets a CommandBinding or InputBinding elsewhere match the
 * command that a menu or key raised. The gestures are attached when each command is created, so a
 * window that binds the command gets the shortcut without declaring it again.
 */
using System.Windows.Input;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands
{
    public static class UICommands
    {
        /// <summary>
        /// In each RoutedUICommand the first string is the text shown on menus and the second is
        /// the command's name; typeof(UICommands) is recorded as the owner type.
        /// </summary>
        private static RoutedUICommand deleteItem = new RoutedUICommand("Delete", "DeleteItem", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Delete) }));
        /// <summary>
        /// Alt+V, so it does not clash with Ctrl+V, which the Paste property maps to
        /// ApplicationCommands.Paste.
        /// </summary>
        private static RoutedUICommand pasteOnCursor = new RoutedUICommand("Paste Here", "PasteHere", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.V, ModifierKeys.Alt) }));
        /// <summary>
        /// The four ordering commands share two keys: Ctrl+Shift selects the forward pair and Ctrl
        /// alone the backward pair, with Oem6 for the full move and Oem4 for the single step. Oem6
        /// and Oem4 depend on the keyboard layout; on a US layout they are the ] and [ keys.
        /// </summary>
        private static RoutedUICommand bringToFront = new RoutedUICommand("Bring To Front", "BringToFront", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Oem6, ModifierKeys.Control | ModifierKeys.Shift) }));
        private static RoutedUICommand bringForward = new RoutedUICommand("Bring Forward", "BringForward", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Oem4, ModifierKeys.Control | ModifierKeys.Shift) }));
        private static RoutedUICommand sendToBack = new RoutedUICommand("Send To Back", "SendToBack", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Oem6, ModifierKeys.Control) }));
        private static RoutedUICommand sendBackward = new RoutedUICommand("Send Backward", "SendBackward", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Oem4, ModifierKeys.Control) }));
 
        /// <summary>
        /// Item alignment uses Ctrl+Shift with L, R and C, while text alignment further down uses
        /// Ctrl alone with L, E and R, so the two sets differ mainly by Shift.
        /// </summary>
        private static RoutedUICommand alignLeft = new RoutedUICommand("Align Left", "AlignLeft", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.L, ModifierKeys.Control | ModifierKeys.Shift) }));
        private static RoutedUICommand alignRight = new RoutedUICommand("Align Right", "AlignRight", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.R, ModifierKeys.Control | ModifierKeys.Shift) }));
        private static RoutedUICommand alignCenter = new RoutedUICommand("Align Center", "AlignCenter", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.C, ModifierKeys.Control | ModifierKeys.Shift) }));
        
        /// <summary>
        /// Vertical alignment follows the same Ctrl+Shift pattern with T, M and B; Ctrl+Shift+B
        /// aligns bottom, while Ctrl+B toggles bold.
        /// </summary>
        private static RoutedUICommand alignTop = new RoutedUICommand("Align Top", "AlignTop", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.T, ModifierKeys.Control | ModifierKeys.Shift) }));
        private static RoutedUICommand alignMiddle = new RoutedUICommand("Align Middle", "AlignMiddle", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.M, ModifierKeys.Control | ModifierKeys.Shift) }));
        private static RoutedUICommand alignBottom = new RoutedUICommand("Align Bottom", "AlignBottom", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.B, ModifierKeys.Control | ModifierKeys.Shift) }));

        /// <summary>
        /// Bound to the Tab key alone, with no modifier.
        /// </summary>
        private static RoutedUICommand toggleQuickPanel = new RoutedUICommand("Toggle Quick Panel", "ToggleQuickPanel", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Tab) }));
        
        private static RoutedUICommand toggleBold = new RoutedUICommand("Toggle Bold", "ToggleBold", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.B, ModifierKeys.Control) }));
        private static RoutedUICommand toggleItalic = new RoutedUICommand("Toggle Italic", "ToggleItalic", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.I, ModifierKeys.Control) }));
        private static RoutedUICommand toggleUnderline = new RoutedUICommand("Toggle Underline", "ToggleUnderline", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.U, ModifierKeys.Control) }));

        /// <summary>
        /// Lock and Unlock share K and differ only by Shift; ToggleItemLock has no gesture, so only
        /// a menu entry or binding that names it can raise it.
        /// </summary>
        private static RoutedUICommand lockItem = new RoutedUICommand("Lock", "Lock", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.K, ModifierKeys.Control) }));
        private static RoutedUICommand unlockItem = new RoutedUICommand("Unlock", "Unlock", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.K, ModifierKeys.Control | ModifierKeys.Shift) }));
        private static RoutedUICommand toggleItemLock = new RoutedUICommand("Toggle Item Lock", "ToggleItemLock", typeof(UICommands));

        /// <summary>
        /// The three font commands have no gesture and are raised only from code, menus or bindings
        /// that reference them.
        /// </summary>
        private static RoutedUICommand setItemFontColor = new RoutedUICommand("Set Item Font Color", "SetItemFontColor", typeof(UICommands));
        private static RoutedUICommand setItemFontSize = new RoutedUICommand("Set Item Font Size", "SetItemFontSize", typeof(UICommands));
        private static RoutedUICommand setItemFontFamily = new RoutedUICommand("Set Item Font Family", "SetItemFontFamily", typeof(UICommands));

        /// <summary>
        /// Neither rename command has a gesture.
        /// </summary>
        private static RoutedUICommand renameTab = new RoutedUICommand("Rename Tab", "RenameTab", typeof(UICommands));
        private static RoutedUICommand renameLBItem = new RoutedUICommand("Rename Item", "RenameLBItem", typeof(UICommands));

        /// <summary>
        /// Ctrl+G groups and Ctrl+Shift+G ungroups, the same Shift pairing as Lock and Unlock.
        /// </summary>
        private static RoutedUICommand groupItems = new RoutedUICommand("Group Items", "GroupItems", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.G, ModifierKeys.Control) }));
        private static RoutedUICommand ungroupItems = new RoutedUICommand("Ungroup Items", "UngroupItems", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.G, ModifierKeys.Control | ModifierKeys.Shift) }));

        /// <summary>
        /// Ctrl+R aligns text right and Ctrl+Shift+R aligns the item right; a KeyGesture matches
        /// only when the modifiers are exactly equal, so one gesture never fires the other.
        /// </summary>
        private static RoutedUICommand alignTextLeft = new RoutedUICommand("Align Text Left", "AlignTextLeft", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.L, ModifierKeys.Control) }));
        private static RoutedUICommand alignTextCenter = new RoutedUICommand("Align Text Center", "AlignTextCenter", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.E, ModifierKeys.Control) }));
        private static RoutedUICommand alignTextRight = new RoutedUICommand("Align Text Right", "AlignTextRight", typeof(UICommands), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.R, ModifierKeys.Control) }));

        /// <summary>
        /// InsertVariable has no gesture.
        /// </summary>
        private static RoutedUICommand insertVariable = new RoutedUICommand("Insert Variable", "InsertVariable", typeof(UICommands));

        #region Public properties
        
        /// <summary>
        /// The fields are private and set only by their initializers, so every read returns the
        /// instance created when the class was first used.
        /// </summary>
        public static RoutedUICommand DeleteItem
        {
            get
            {
                return deleteItem;
            }
        }

        /// <summary>
        /// Copy, Cut, Paste and Select All are WPF's application commands, with their usual
        /// Ctrl+C, Ctrl+X, Ctrl+V and Ctrl+A gestures.
        /// </summary>
        public static RoutedUICommand Copy
        {
            get
            {
                return ApplicationCommands.Copy;
            }
        }

        public static RoutedUICommand Cut
        {
            get
            {
                return ApplicationCommands.Cut;
            }
        }

        /// <summary>
        /// Ctrl+V here is WPF's own Paste; PasteHere is the separate Alt+V command.
        /// </summary>
        public static RoutedUICommand Paste
        {
            get
            {
                return ApplicationCommands.Paste;
            }
        }

        public static RoutedUICommand SelectAll
        {
            get
            {
                return ApplicationCommands.SelectAll;
            }
        }

        /// <summary>
        /// Backed by the pasteOnCursor field; its command name "PasteHere" matches this property
        /// rather than the field.
        /// </summary>
        public static RoutedUICommand PasteHere
        {
            get
            {
                return pasteOnCursor;
            }
        }
        
        /// <summary>
        /// A routed command carries no behaviour itself; what each ordering command does to an
        /// item's stacking is decided by the handlers bound to it.
        /// </summary>
        public static RoutedUICommand BringToFront
        {
            get
            {
                return bringToFront;
            }
        }

        public static RoutedUICommand BringForward
        {
            get
            {
                return bringForward;
            }
        }

        public static RoutedUICommand SendToBack
        {
            get
            {
                return sendToBack;
            }
        }

        public static RoutedUICommand SendBackward
        {
            get
            {
                return sendBackward;
            }
        }

        /// <summary>
        /// Horizontal item alignment; the field comments above describe the Shift-based gestures.
        /// </summary>
        public static RoutedUICommand AlignLeft
        {
            get
            {
                return alignLeft;
            }
        }

        public static RoutedUICommand AlignRight
        {
            get
            {
                return alignRight;
            }
        }

        public static RoutedUICommand AlignCenter
        {
            get
            {
                return alignCenter;
            }
        }

        public static RoutedUICommand AlignTop
        {
            get
            {
                return alignTop;
            }
        }

        public static RoutedUICommand AlignMiddle
        {
            get
            {
                return alignMiddle;
            }
        }

        public static RoutedUICommand AlignBottom
        {
            get
            {
                return alignBottom;
            }
        }

        /// <summary>
        /// Returns the Tab-bound command, the only gesture here that has no modifier.
        /// </summary>
        public static RoutedUICommand ToggleQuickPanel
        {
            get
            {
                return toggleQuickPanel;
            }
        }

        /// <summary>
        /// Ctrl+B, which differs from AlignBottom only by the missing Shift.
        /// </summary>
        public static RoutedUICommand ToggleBold
        {
            get
            {
                return toggleBold;
            }
        }

        public static RoutedUICommand ToggleItalic
        {
            get
            {
                return toggleItalic;
            }
        }

        public static RoutedUICommand ToggleUnderline
        {
            get
            {
                return toggleUnderline;
            }
        }

        /// <summary>
        /// Backed by the lockItem field; the command name is just "Lock", and the name for Unlock
        /// is "Unlock".
        /// </summary>
        public static RoutedUICommand Lock
        {
            get
            {
                return lockItem;
            }
        }

        public static RoutedUICommand Unlock
        {
            get
            {
                return unlockItem;
            }
        }

        /// <summary>
        /// The gestureless toggle, a separate instance from the Lock and Unlock commands, so
        /// bindings for those do not handle it.
        /// </summary>
        public static RoutedUICommand ToggleItemLock
        {
            get
            {
                return toggleItemLock;
            }
        }

        /// <summary>
        /// The three font commands are exposed the same way and, having no gestures, rely entirely
        /// on callers that name them.
        /// </summary>
        public static RoutedUICommand SetItemFontColor
        {
            get
            {
                return setItemFontColor;
            }
        }


        public static RoutedUICommand SetItemFontSize
        {
            get
            {
                return setItemFontSize;
            }
        }

        public static RoutedUICommand SetItemFontFamily
        {
            get
            {
                return setItemFontFamily;
            }
        }

        public static RoutedUICommand RenameTab
        {
            get
            {
                return renameTab;
            }
        }

        /// <summary>
        /// The property name matches the command name "RenameLBItem", while the menu text reads
        /// "Rename Item".
        /// </summary>
        public static RoutedUICommand RenameLBItem
        {
            get
            {
                return renameLBItem;
            }
        }

        /// <summary>
        /// Group and Ungroup share G and differ only by Shift.
        /// </summary>
        public static RoutedUICommand GroupItems
        {
            get
            {
                return groupItems;
            }
        }

        public static RoutedUICommand UngroupItems
        {
            get
            {
                return ungroupItems;
            }
        }

        #region SketchTextBlockItemContextMenu
        /// <summary>
        /// Text alignment sits in its own region, separate from item alignment; each command is
        /// Ctrl plus one letter.
        /// </summary>
        public static RoutedUICommand AlignTextLeft
        {
            get
            {
                return alignTextLeft;
            }
        }

        public static RoutedUICommand AlignTextCenter
        {
            get
            {
                return alignTextCenter;
            }
        }

        public static RoutedUICommand AlignTextRight
        {
            get
            {
                return alignTextRight;
            }
        }
        #endregion
        #region SketchTextBlockItemDesigner
        /// <summary>
        /// The last command, InsertVariable, sits in its own region and has no gesture.
        /// </summary>
        public static RoutedUICommand InsertVariable
        {
            get
            {
                return insertVariable;
            }
        }
        #endregion

        #endregion
    }
}
