/*
 * A window with a read-only output pane above a one-line input box. Pressing Enter raises
 * commanded, which formEvent passes on to a native console's handleCommand. The input line is
 * cleared as soon as the handlers return, so a handler must read it with getInput while the event
 * runs. print appends text to the output pane without adding a line break.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

class consoleForm : Form {
	public delegate void commandedHandler();
	public event commandedHandler commanded;

	/// <summary>
	/// Output above, one input line below; Enter raises commanded, then empties the line.
	/// </summary>
	public unsafe consoleForm() {
		@out = new TextBox();
		@out.Multiline = true;
		@out.ReadOnly = true;
		@out.ScrollBars = ScrollBars.Vertical;
		@out.Dock = DockStyle.Fill;
		@in = new TextBox();
		@in.Dock = DockStyle.Bottom;
		@in.KeyDown += delegate(object sender, KeyEventArgs e) {
			if (e.KeyCode != Keys.Enter) return;
			// Keeps the Enter keystroke from being passed on to the text box.
			e.SuppressKeyPress = true;
			commanded?.Invoke();
			@in.Clear();
		};
		Controls.Add(@out);
		Controls.Add(@in);
		input = (std.nativeString*)Marshal.AllocHGlobal(sizeof(std.nativeString));
		*input = default(std.nativeString);
		ClientSize = new Size(400, 160);
	}
	public unsafe void setUpEvents(console* reciever) {
		fe = new formEvent(reciever, this);
	}
	TextBox @out;
	TextBox @in;

	unsafe std.nativeString* input;
	formEvent fe;

	public unsafe void setTitle(sbyte* title) {
		Text = new string(title);
	}

	public unsafe void print(std.nativeString* g) {
		@out.AppendText(new string(g->c_str()));
	}

	/// <summary>
	/// Refills the one unmanaged buffer allocated in the constructor, so each call overwrites the
	/// string returned by the previous call.
	/// </summary>
	public unsafe std.nativeString* getInput() {
		input->clear(); // empty input string var
		for (int i = 0; i < @in.Text.Length; i++)
			input->push_back((sbyte)@in.Text[i]);
		return input;
	}
}
