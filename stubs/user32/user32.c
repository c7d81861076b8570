/*
 * Stand-in for the Windows user32.dll, which does not exist under Mono. DP12_PC.exe.config maps
 * user32.dll to this library. It holds only the calls the program makes, and no window system
 * stands behind it: FindWindow finds no window, PostMessage and ReleaseDC do nothing, and
 * GetWindowDC gives no device context, so ComboBoxM leaves its painting to Windows Forms.
 */
#include <stddef.h>

void *FindWindow(void *hwnd, const void *title) { return NULL; }
int PostMessage(void *hWnd, int msg, void *wParam, void *lParam) { return 0; }
void *GetWindowDC(void *hWnd) { return NULL; }
int ReleaseDC(void *hWnd, void *hDC) { return 0; }
