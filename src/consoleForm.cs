using System.Windows.Forms;

class consoleForm : Form {
	public delegate void __Delegate_commanded();
	public event __Delegate_commanded commanded;
	/// <summary>
	/// The formEvent is kept in a field so its subscription stays tied to this form's lifetime.
	/// </summary>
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
	/// Reuses one native buffer, so each call overwrites what the previous call returned.
	/// </summary>
	public unsafe std.nativeString* getInput() {
		input->clear(); // empty input string var
		for (int i = 0; i < @in.Text.Length; i++)
			input->push_back((sbyte)@in.Text[i]);
		return input;
	}
}
