using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// One a document: owns the document's map and its console window, which it holds through a
/// GCHandle.
/// </summary>
unsafe struct console {
	manager* m;
	IntPtr form;
	std.nativeString output;

	/// <summary>
	/// Shows the console window beside doc, in the same main window and titled for it; each command
	/// reaches this console first, then commanded.
	/// </summary>
	public static console* create(Form doc, consoleForm.commandedHandler commanded) {
		console* c = (console*)Marshal.AllocHGlobal(sizeof(console));
		*c = default(console);
		c->m = manager.create();
		consoleForm f = new consoleForm();
		c->form = GCHandle.ToIntPtr(GCHandle.Alloc(f));
		f.MdiParent = doc.MdiParent;
		EventHandler retitle = delegate {
			IntPtr title = Marshal.StringToHGlobalAnsi("Console: " + doc.Text);
			f.setTitle((sbyte*)title);
			Marshal.FreeHGlobal(title);
		};
		retitle(null, null);
		doc.TextChanged += retitle;
		doc.FormClosed += delegate { f.Close(); };
		f.setUpEvents(c);
		f.commanded += commanded;
		f.Show();
		return c;
	}

	public manager* getManager() {
		return m;
	}

	public void setManager(manager* value) {
		m = value;
	}

	/// <summary>
	/// Runs the typed line on the map and prints it, with the reason when it is refused.
	/// </summary>
	public void handleCommand() {
		consoleForm f = (consoleForm)GCHandle.FromIntPtr(form).Target;
		string line = new string(f.getInput()->c_str());
		string error = m->command(line);
		output.clear();
		foreach (char c in "> " + line + "\r\n" + (error == null ? "" : "refused: " + error + "\r\n"))
			output.push_back((sbyte)c);
		fixed (std.nativeString* o = &output)
			f.print(o);
	}
}
