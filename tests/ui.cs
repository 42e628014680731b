using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as a user would: the main window, its menus, and the file dialogs.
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
	/// Clicks a menu item that opens a file dialog, types the name into it and confirms.
	/// </summary>
	public static void clickWithFile(caldaroGui w, int menu, int item, string name) {
		Timer t = new Timer();
		t.Interval = 200;
		t.Tick += delegate {
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
			if (dialog == null) return;
			t.Stop();
			all(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = name;
			all(dialog).OfType<Button>().First(b => b.Text.Contains("Open") || b.Text.Contains("Save")).PerformClick();
		};
		t.Start();
		click(w, menu, item);
	}

	static System.Collections.Generic.IEnumerable<Control> all(Control c) {
		return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
	}

	public static object field(object o, string name) {
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	public static unsafe string map(guiDoc d) {
		return d.getManager()->mapText(false);
	}
}
