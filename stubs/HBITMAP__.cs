// Stand-in for the Windows bitmap-handle type, so the main window's bitmap fields compile.
// Nothing loads native bitmaps here: the toolbar buttons show their tool's name instead.
struct HBITMAP__ {
	int unused;
}
