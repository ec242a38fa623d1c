using System;
using System.Runtime.InteropServices;
using System.Threading;
using Allabex.Core.Testing.Data.UI.Tools;

namespace Allabex.DWH2.Testing.WinViews
{
    /// <summary>
    /// Drives the system file-open dialog found by its window title. The constructor waits up to
    /// about 20 s for the dialog to come on screen.
    /// </summary>
    public class ImportObjectsViewTest
    {
        #region Поля и константы
        /// <summary>
        /// Окно файлового диалога
        /// </summary>
        private readonly int _systemWindowHandle;

        #endregion Поля и константы

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ImportObjectsViewTest()
        {
           
            try
            {
                // There are up to 100 lookups, 200 ms apart. If none succeeds the handle stays 0
                // and Opened is false; no exception is thrown.
                for (int iteration = 100; iteration > 0; iteration--)
                {
                    // The match is on the exact window title only, so any other top-level window
                    // with that title is found as well.
                    _systemWindowHandle = Win32Utils.FindWindow(null, "Открыть");
                    if (_systemWindowHandle != 0)
                        break;
                    Thread.Sleep(200);
                }
            }
            catch (Exception e)
            {
                // This wraps only exceptions thrown by FindWindow. A dialog that is simply missing
                // does not get here.
                throw new Exception("Не найдена форма " +
                    "\"" + typeof (Allabex.DWH2.WinViews.UI.ImportObjectsView).Name + "\"", e);
            }
        }

        /// <summary>
        /// Проверка, что форма открыта.
        /// </summary>
        public bool Opened
        {
            get
            {
                return (_systemWindowHandle != 0);
            }
        }

        /// <summary>
        /// Путь импорта с учетом сопоставлений
        /// </summary>
        public string ImportPath
        {
            set
            {
                var windowInformations = Win32Utils.GetControls(new IntPtr(_systemWindowHandle));
                foreach (var info in windowInformations)
                {
                    // Only the first Edit control gets the path. The setter does nothing if the
                    // dialog has no Edit.
                    if (info.Type == "Edit")
                    {
                        // Handles are carried as decimal strings and parsed back into Int32
                        // values.
                        Win32Utils.SetWindowText(new IntPtr(Int32.Parse(info.Handle)), value);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Закрыть выбор файла нажатием "Ок".
        /// </summary>
        public void OkClick()
        {
            // Получаем информации по всем контролам системного диалога
            var windowInformations = Win32Utils.GetControls(new IntPtr(_systemWindowHandle));

            // Находим контрол, содержащий кнопку "Ок"
            foreach (var info in windowInformations)
            {
                // The button is matched by its caption including the accelerator ampersand, so
                // only that exact caption is clicked.
                if (info.Text == "&Открыть" && info.Type== "Button" )
                {
                    // и жмакаем на него
                    Win32Utils.SendMessage(new HandleRef(null, new IntPtr(Int32.Parse(info.Handle))),
                                        (uint)WinApiMessages.WM_LBUTTONDOWN, 0, 0);
                    // The button-up message must follow the button-down message for the button to
                    // register a click.
                    Win32Utils.SendMessage(new HandleRef(null, new IntPtr(Int32.Parse(info.Handle))),
                                    (uint)WinApiMessages.WM_LBUTTONUP, 0, 0);
                    break;
                }
            }
        }


        /// <summary>
        /// Закрыть.
        /// </summary>
        public void Close()
        {
            // WM_CLOSE dismisses the dialog as if it were cancelled. With a handle of 0 the
            // message has no target window.
            Win32Utils.SendMessage(new HandleRef(null, new IntPtr(_systemWindowHandle)), (uint)WinApiMessages.WM_CLOSE, 0, 0);
        }
    }
}
