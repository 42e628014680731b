/*
 * Runs the main window: the constructor lays out the properties panel, a toolbar and the dialogs,
 * and each menu handler acts on the active document, reached by casting ActiveMdiChild to guiDoc.
 * When no document is active, or the active child is another kind of window, most handlers do
 * nothing. Every file name passed to native code is first copied into an ANSI native string, and
 * that string is freed once the call returns. The compiled field is how Compile hands its track to
 * Launch, and start runs the outside programs that the application settings name.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

partial class caldaroGui {
	string compiled; // the last compiled track, which Launch hands to the game

	/// <summary>
	/// Windows Forms needs a single-threaded apartment for its common dialogs and for the clipboard
	/// that the Edit menu uses.
	/// </summary>
	[STAThread]
	static void Main() {
		Application.Run(new caldaroGui());
	}

	public caldaroGui() {
		Text = "caldaroGui";
		IsMdiContainer = true;
		Size = new Size(1024, 768);
		Menu = makeMainMenu();
		properties = new propPanel();
		properties.Dock = DockStyle.Fill;
		toolbox = new Panel();
		toolbox.Dock = DockStyle.Right;
		toolbox.Width = 230;
		toolbox.Controls.Add(properties);
		statusbar = new StatusBar();
		// No art ships, so each button shows its tool's name and runs its Tools menu item.
		toolbar = new ToolBar();
		toolbar.TextAlign = ToolBarTextAlign.Right;
		string[] names = { "Select", "Make Room", "Move Selection" };
		EventHandler[] tools = { click_menuToolsSelect, click_menuToolsMakeRoom, click_menuToolsMoveSelection };
		for (int i = 0; i < 3; i++) {
			ToolBarButton b = new ToolBarButton(names[i]);
			// Each button's Tag holds a menu handler, so the one ButtonClick handler below can run
			// whichever handler the clicked button carries; names and tools must stay in the same
			// order, with at least as many entries as the loop count of 3.
			b.Tag = tools[i];
			toolbar.Buttons.Add(b);
		}
		toolbar.ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e) {
			((EventHandler)e.Button.Tag)(sender, e);
		};
		Controls.AddRange(new Control[] { toolbox, toolbar, statusbar });
		ofd = new OpenFileDialog();
		sfd = new SaveFileDialog();
		// Compiling gets a SaveFileDialog of its own, so its track filter and file name stay apart
		// from those of the map dialogs.
		cfd = new SaveFileDialog();
		ofd.Filter = sfd.Filter = "Maps (*.map)|*.map|All files (*.*)|*.*";
		cfd.Filter = "Compiled tracks (*.trk)|*.trk|All files (*.*)|*.*";
	}

	/* Menu: File */
	private unsafe void click_menuFileOpen(object sender, EventArgs e) {
		if (ofd.ShowDialog() != DialogResult.OK) return;
		// readmap takes an ANSI native string, and it is freed right after the call whether the
		// read succeeded or not.
		IntPtr name = Marshal.StringToHGlobalAnsi(ofd.FileName);
		m = manager.create();
		string error = m->readmap((sbyte*)name);
		Marshal.FreeHGlobal(name);
		// When the file is refused, no document is made, so the window is left as it was.
		if (error != null) {
			MessageBox.Show("Cannot open " + ofd.FileName + ":\n" + error, Text);
			return;
		}
		guiDoc d = makeNewDoc();
		d.setManager(m);
		d.setFile(ofd.FileName);
	}

	private void click_menuFileSave(object sender, EventArgs e) {
		guiDoc d = ActiveMdiChild as guiDoc;
		if (d != null) saveDoc(d);
	}

	/* writes the active document to the file chosen in the save dialog, which becomes its file */
	private void saveFile() {
		guiDoc d = ActiveMdiChild as guiDoc;
		if (d == null) return;
		d.setFile(sfd.FileName);
		saveDoc(d);
	}

	/* gives a document that has no file one, asked for as Save As does; false when cancelled */
	private bool askFile(guiDoc d) {
		// The dialog is shown only when the document has no file yet; cancelling it leaves file
		// null, so the method returns false.
		if (d.file == null && sfd.ShowDialog() == DialogResult.OK) d.setFile(sfd.FileName);
		return d.file != null;
	}

	private unsafe bool saveDoc(guiDoc d) {
		if (!askFile(d)) return false;
		IntPtr name = Marshal.StringToHGlobalAnsi(d.file);
		d.save((sbyte*)name);
		Marshal.FreeHGlobal(name);
		return true;
	}

	/* asks for each modified document whether to save it; false when the user cancels */
	private bool askToSave() {
		// MdiChildren also holds the console windows, which the as-cast turns into null and the
		// loop skips.
		foreach (Form f in MdiChildren) {
			guiDoc d = f as guiDoc;
			if (d == null || !d.isModified()) continue;
			DialogResult r = MessageBox.Show("Save changes to " + d.Text + "?", Text, MessageBoxButtons.YesNoCancel);
			// Answering No moves on to the next document, while Cancel, or Yes followed by a
			// cancelled save dialog, stops the loop so no later document is asked.
			if (r == DialogResult.Cancel || (r == DialogResult.Yes && !saveDoc(d))) return false;
		}
		return true;
	}

	private void click_menuFileLaunchHoverRace(object sender, EventArgs e) {
		// If nothing has been compiled yet, compiled is null and start passes an empty argument.
		start("game", compiled);
	}

	/* starts the program that a setting names */
	private void start(string program, string argument) {
		// The argument is wrapped in quotes so a path containing spaces reaches the program as one
		// argument.
		ProcessStartInfo p = new ProcessStartInfo(ConfigurationManager.AppSettings[program], argument == null ? "" : "\"" + argument + "\"");
		// Without the shell, the setting must name a program file that can be started directly.
		p.UseShellExecute = false;
		Process.Start(p);
	}

	/* Menu: Compile */
	private unsafe void click_menuCompileCompile(object sender, EventArgs e) {
		guiDoc d = ActiveMdiChild as guiDoc;
		// The map file is settled first, possibly through the save dialog, and the track name is
		// asked for second; cancelling either step compiles nothing and leaves compiled unchanged.
		if (d == null || !askFile(d) || cfd.ShowDialog() != DialogResult.OK) return;
		IntPtr name = Marshal.StringToHGlobalAnsi(d.file), track = Marshal.StringToHGlobalAnsi(cfd.FileName);
		d.compile((sbyte*)name, (sbyte*)track);
		Marshal.FreeHGlobal(name);
		Marshal.FreeHGlobal(track);
		compiled = cfd.FileName;
	}

	/* Menu: Edit */
	private void click_menuEditUndo(object sender, EventArgs e) {
		(ActiveMdiChild as guiDoc)?.undoEdit();
	}

	private void click_menuEditRedo(object sender, EventArgs e) {
		(ActiveMdiChild as guiDoc)?.redoEdit();
	}

	private void click_menuEditCopy(object sender, EventArgs e) {
		string text = (ActiveMdiChild as guiDoc)?.copy();
		// Clipboard.SetText throws on null or empty text, so an empty copy leaves the clipboard as
		// it was.
		if (!string.IsNullOrEmpty(text)) Clipboard.SetText(text);
	}

	private void click_menuEditCut(object sender, EventArgs e) {
		// The copy comes before the cut so that the clipboard receives the objects before they are
		// removed.
		click_menuEditCopy(sender, e);
		(ActiveMdiChild as guiDoc)?.cut();
	}

	private void click_menuEditPaste(object sender, EventArgs e) {
		guiDoc d = ActiveMdiChild as guiDoc;
		// With no document, or no text on the clipboard, error stays null and nothing is shown.
		string error = d == null || !Clipboard.ContainsText() ? null : d.paste(Clipboard.GetText());
		if (error != null) MessageBox.Show("Cannot paste: " + error, Text);
	}

	private void click_menuEditSelectAll(object sender, EventArgs e) {
		(ActiveMdiChild as guiDoc)?.selectAll();
	}

	/* Menu: View */
	private void click_menuViewZoom(object sender, EventArgs e) {
		// Show opens the prompter without blocking, and its result arrives later through
		// handlePrompterResults; setting Owner keeps it above the main window.
		prompter p = new prompter("Zoom (percent):", handlePrompterResults);
		p.Text = "Zoom";
		p.Owner = this;
		p.Show();
	}

	private void click_menuViewColors(object sender, EventArgs e) {
		ColorDialog c = new ColorDialog();
		if (c.ShowDialog() != DialogResult.OK) return;
		// The colour is static, so it applies to every document, and refreshing each child makes
		// them repaint with it.
		guiDoc.background = c.Color;
		foreach (Form f in MdiChildren)
			f.Refresh();
	}

	/* Menu: Tools: the chosen image's path goes into the panel's background field as if typed */
	private void click_menuToolsSetBackground(object sender, EventArgs e) {
		OpenFileDialog o = new OpenFileDialog();
		o.Filter = "Images (*.bmp;*.png;*.jpg;*.gif)|*.bmp;*.png;*.jpg;*.gif|All files (*.*)|*.*";
		// Control 28 is the field that UpdateProperties fills with the map's level. Because &&
		// stops early, the dialog opens only when a document is active.
		if (ActiveMdiChild is guiDoc && o.ShowDialog() == DialogResult.OK) properties.Controls[28].Text = o.FileName;
	}

	/* Menu: Help */
	private void click_menuHelpIndex(object sender, EventArgs e) {
		MessageBox.Show(
			"Tools, with the mouse:\n" +
			"Select: click an object to select it, or empty space to clear the selection.\n" +
			"Node Editor: drag a corner point.\n" +
			"Move Selection: drag to move the selected objects.\n" +
			"Make Room, Make Feature: each click adds a corner; choose the tool again to start another.\n" +
			"Place Element: click to place an element.\n" +
			"Place Initial Position: each click places the next start position, 1 to 10.\n\n" +
			"Console commands, one a line:\n" +
			"level TEXT\ntext TEXT\nroom x1 y1 x2 y2 ...\nfeature x1 y1 x2 y2 ...\n" +
			"element type x y z angle\nstart n x y z angle", "Help");
	}

	/* the program's name is the one that this menu item names */
	private void click_menuHelpAbout(object sender, EventArgs e) {
		// For example, the text "&About X..." becomes "About X", which is the box title, and the
		// name shown inside is "X".
		string item = ((MenuItem)sender).Text.Replace("&", "").TrimEnd('.');
		MessageBox.Show(item.Substring("About ".Length) + "\nVersion " + Application.ProductVersion, item);
	}

	private void click_menuHelpHoverrace(object sender, EventArgs e) {
		start("browser", ConfigurationManager.AppSettings["gameSite"]);
	}

	private void click_menuHelpWebsite(object sender, EventArgs e) {
		start("browser", ConfigurationManager.AppSettings["website"]);
	}

	private void click_menuHelpReportBug(object sender, EventArgs e) {
		start("browser", ConfigurationManager.AppSettings["reportBug"]);
	}
}
