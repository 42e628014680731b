using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as a user would: the main window, its menus, dialogs, mouse and keys.
/// </summary>
static class ui {
	public static caldaroGui open() {
		caldaroGui w = new caldaroGui();
		w.Show();
		Application.DoEvents();
		return w;
	}

	public static void click(caldaroGui w, int menu, int item) {
		w.Menu.MenuItems[menu].MenuItems[item].PerformClick();
		Application.DoEvents();
	}

	public static guiDoc newDoc(caldaroGui w) {
		click(w, 0, 0);
		return (guiDoc)w.ActiveMdiChild;
	}

	/// <summary>
	/// Answers the next modal dialogs, one answer each, as they open.
	/// </summary>
	public static void answer(params Action<Form>[] answers) {
		int next = 0;
		Timer t = new Timer();
		t.Interval = 200;
		t.Tick += delegate {
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
			if (dialog == null) return;
			if (++next == answers.Length) t.Stop();
			answers[next - 1](dialog);
		};
		t.Start();
	}

	/// <summary>
	/// Types the name into a file dialog and confirms it.
	/// </summary>
	public static Action<Form> file(string name) {
		return dialog => {
			all(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = name;
			all(dialog).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
		};
	}

	static IEnumerable<Control> all(Control c) {
		return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
	}

	public static object field(object o, string name) {
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	public static void call(object o, string method, params object[] args) {
		o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		Application.DoEvents();
	}

	/// <summary>
	/// Types a line into the document's console and presses Enter.
	/// </summary>
	public static TextBox type(caldaroGui w, string line) {
		consoleForm c = w.MdiChildren.OfType<consoleForm>().Last();
		TextBox input = (TextBox)field(c, "in");
		input.Text = line;
		call(input, "OnKeyDown", new KeyEventArgs(Keys.Enter));
		return (TextBox)field(c, "out");
	}

	public static void mouse(guiDoc d, string what, int x, int y) {
		call(d, what, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
	}

	public static unsafe string map(guiDoc d) {
		return d.getManager()->mapText(false);
	}
}
