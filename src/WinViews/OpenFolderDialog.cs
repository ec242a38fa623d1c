/*
 * Drives a standard folder browse dialog through Win32 calls rather than WinForms objects. The
 * constructor waits for a window with the dialog caption and keeps its handle and its tree view's
 * handle. SelectNode walks that tree view by a backslash-separated path, reading node text through
 * TVM_GETITEMW, while OkClick and Close send messages to the dialog window. Handles are kept as
 * int and turned back into IntPtr for each call.
 */
#region

using System;
using System.Runtime.InteropServices;
using System.Threading;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Native.Specific.Windows;
using Allabex.Core.Native.Specific.Windows.API;
using Allabex.Core.Testing.Data.UI.Tools;

#endregion

namespace Allabex.DWH2.Testing.WinViews
{
    internal class OpenFolderDialog
    {
        #region Поля

        /// <summary>
        /// Both handles stay 0 when not found. Opened reports only whether the window handle is
        /// non-zero.
        /// </summary>
        private readonly int _systemWindowHandle;
        private readonly int _systemTreeViewHandle;

        #endregion

        #region Конструкторы

        public OpenFolderDialog()
        {
            try
            {
                // The do-while tries FindWindow at most 1000 times, with i going from 1000 down to
                // 1. It sleeps 200 ms after each miss, so the wait ends after about 200 seconds.
                var i = 1000;
                do
                {
                    _systemWindowHandle = Win32Utils.FindWindow(null, "Обзор папок");
                    if (_systemWindowHandle != 0)
                        break;
                    Thread.Sleep(200);
                } while (--i > 0);

                // The first child control of class SysTreeView32 gives the tree view handle,
                // parsed from its string form.
                foreach (var info in Win32Utils.GetControls((IntPtr) _systemWindowHandle))
                    if (info.Type == "SysTreeView32")
                    {
                        _systemTreeViewHandle = int.Parse(info.Handle);
                        break;
                    }
            }
            catch (Exception ex)
            {
                // Any failure in the search, including a handle string that does not parse, is
                // rethrown with this message and the original as the inner exception.
                throw new Exception("Не найдена форма!", ex);
            }
        }

        #endregion

        #region Свойства

        public bool Opened
        {
            get
            {
                return _systemWindowHandle != 0;
            }
        }

        #endregion

        [DllImport("kernel32.dll", EntryPoint = "LocalAlloc")]
        public static extern IntPtr LocalAlloc(uint flags, uint cb);

        [DllImport("kernel32.dll", EntryPoint = "LocalFree")]
        public static extern IntPtr LocalFree(IntPtr p);

        [DllImport("user32", EntryPoint = "SendMessageW")]
        public static extern int SendMessageTVI(IntPtr hWnd, int wMsg, int wParam, ref TVITEM tvi);

        public void SelectNode(string fullPath)
        {
            // Example: "A\B" gives ["A", "B"] and goes to Select. A path with no backslash has one
            // item, and only the root node is selected, whatever its text.
            var items = fullPath.Split(new[] {"\\"}, StringSplitOptions.None);
            if (items.Length > 1)
            {
                var result = false;
                while (!result)
                {
                    // Select runs on the main thread through Send, and each try is followed by a
                    // 500 ms sleep. The loop repeats until Select returns true.
                    MainThreadSynchronizationContext.Send(delegate
                    {
                        result = Select((IntPtr) _systemTreeViewHandle, items);
                    }, null);
                    Thread.Sleep(500);
                }
            }
            else
            {
                var hFirstNode = Win32.SendMessage(new HandleRef(null, (IntPtr) _systemTreeViewHandle),
                    Convert.ToUInt32(TV_MESSAGE.TVM_GETNEXTITEM), (int)TVGN.TVGN_ROOT, 0);
                Win32.SendMessage(new HandleRef(null, (IntPtr) _systemTreeViewHandle),
                    Convert.ToUInt32(TV_MESSAGE.TVM_SELECTITEM), (int)TVGN.TVGN_CARET, (int)hFirstNode);
            }
        }

        private static string GetTvNodeText(IntPtr tvHandle, IntPtr nodeHandle)
        {
            // The buffer holds MAX_PATH UTF-16 characters. It is freed after the text has been
            // copied into a managed string.
            const int MAX_PATH = 260;
            var tv = new TVITEM();
            //выделяем память
            // cchTextMax counts characters, and each UTF-16 character takes 2 bytes.
            var memPtr = LocalAlloc(0x40, (uint) MAX_PATH * 2);
            tv.mask = (uint) TV_ITEM_MASK.TVIF_TEXT;
            tv.hItem = nodeHandle; //определенный элемент
            tv.cchTextMax = MAX_PATH;
            tv.pszText = memPtr;
            SendMessageTVI(tvHandle, (int) TV_MESSAGE.TVM_GETITEMW, 0, ref tv);

            var nodeText = Marshal.PtrToStringUni(tv.pszText);
            LocalFree(memPtr);
            return nodeText;
        }

        private bool Select(IntPtr hWndParent, string[] items)
        {
            const int TVE_EXPAND = 2;
            // The walk starts at the root node, and i is the index of the path segment being
            // matched. Each visited node is selected and expanded before its text is compared.
            var hFirstNode = Win32.SendMessage(new HandleRef(null, hWndParent), Convert.ToUInt32(TV_MESSAGE.TVM_GETNEXTITEM),
                (int)TVGN.TVGN_ROOT, 0);
            var i = 0;
            while (hFirstNode != IntPtr.Zero)
            {
                if (hFirstNode != IntPtr.Zero)
                {
                    Win32.SendMessage(new HandleRef(null, hWndParent), Convert.ToUInt32(TV_MESSAGE.TVM_SELECTITEM),
                        (int)TVGN.TVGN_CHILD, (int)hFirstNode);
                    Win32.SendMessage(new HandleRef(null, hWndParent), Convert.ToUInt32(TV_MESSAGE.TVM_EXPAND),
                        TVE_EXPAND, (int)hFirstNode);

                    // Trace for ["A", "B"]: the root "A" matches, so the walk moves to its first
                    // child and i becomes 1. A child "X" does not match, so the next sibling is
                    // taken. "B" matches the last segment, gets the caret selection, and the loop
                    // ends with true.
                    if (GetTvNodeText(hWndParent, hFirstNode) == items[i])
                        if (i == items.Length - 1)
                        {
                            Win32.SendMessage(new HandleRef(null, hWndParent), Convert.ToUInt32(TV_MESSAGE.TVM_SELECTITEM),
                                (int) TVGN.TVGN_CARET, (int) hFirstNode);
                            break;
                        }
                        else
                        {
                            hFirstNode = Win32.SendMessage(new HandleRef(null, hWndParent), Convert.ToUInt32(TV_MESSAGE.TVM_GETNEXTITEM),
                                (int)TVGN.TVGN_CHILD, (int)hFirstNode);
                            // A matched segment before the last that has no child gives false, and
                            // SelectNode then tries again.
                            if (hFirstNode != IntPtr.Zero)
                                i++;
                            else if (i < items.Length)
                                return false;
                        }
                    else
                        hFirstNode = Win32.SendMessage(new HandleRef(null, hWndParent), Convert.ToUInt32(TV_MESSAGE.TVM_GETNEXTITEM),
                            (int)TVGN.TVGN_NEXT, (int)hFirstNode);
                }
            }
            return true;
        }

        public void OkClick()
        {
            const int WM_LBUTTONDOWN = 0x0201;
            const int WM_LBUTTONUP = 0x0202;
            foreach (
                var info in Win32Utils.GetControls((IntPtr) _systemWindowHandle))
                if (info.Text == "ОК" && info.Type == "Button")
                {
                    Win32Utils.SendMessage(new HandleRef(null, new IntPtr(int.Parse(info.Handle))), WM_LBUTTONDOWN, 0, 0);
                    Win32Utils.SendMessage(new HandleRef(null, new IntPtr(int.Parse(info.Handle))), WM_LBUTTONUP, 0, 0);
                    break;
                }
        }

        public void Close()
        {
            const int WM_CLOSE = 0x0010;
            Win32Utils.SendMessage(new HandleRef(null, new IntPtr(_systemWindowHandle)), WM_CLOSE, 0, 0);
        }
    }
}
