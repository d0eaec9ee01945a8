/* Stand-in for Windows' user32, which this machine lacks: only keybd_event, the one member
 * that KB calls. It synthesizes the key press, or with KEYEVENTF_KEYUP the release, on the
 * X display that DISPLAY names, through XTest. Built into libuser32.so by src/WjDataGrid.csproj. */
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <X11/extensions/XTest.h>

#define KEYEVENTF_KEYUP 2

static Display *display;

/* Virtual-key code to X keysym; NoSymbol for a code with no mapping. */
static KeySym vk_to_keysym(unsigned char vk)
{
	if (vk >= 0x30 && vk <= 0x39) return XK_0 + (vk - 0x30);   /* digits */
	if (vk >= 0x41 && vk <= 0x5A) return XK_a + (vk - 0x41);   /* letters */
	if (vk >= 0x70 && vk <= 0x87) return XK_F1 + (vk - 0x70);  /* F1-F24 */
	if (vk >= 0x25 && vk <= 0x28) return XK_Left + (vk - 0x25); /* Left, Up, Right, Down */
	switch (vk) {
	case 0x09: return XK_Tab;
	case 0x0D: return XK_Return;
	case 0x10: return XK_Shift_L;
	case 0x11: return XK_Control_L;
	case 0x12: return XK_Alt_L;
	case 0x1B: return XK_Escape;
	case 0x2C: return XK_Print;
	case 0x2E: return XK_Delete;
	}
	return NoSymbol;
}

void keybd_event(unsigned char bVk, unsigned char bScan, int dwFlags, int dwExtraInfo)
{
	KeySym keysym = vk_to_keysym(bVk);
	KeyCode keycode;

	if (display == NULL && (display = XOpenDisplay(NULL)) == NULL)
		return;
	if (keysym == NoSymbol || (keycode = XKeysymToKeycode(display, keysym)) == 0)
		return;
	XTestFakeKeyEvent(display, keycode, (dwFlags & KEYEVENTF_KEYUP) ? False : True, CurrentTime);
	XFlush(display);
}
