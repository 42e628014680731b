using System.Windows.Forms;

class prompter : Form {
	public Button ok;

	int numPrompts;

	int id;

	/// <summary>
	/// A label, the text box (Controls[1]), OK and Cancel; OK sets the result to INPUTOK, then runs
	/// done.
	/// </summary>
	public prompter(string question, System.EventHandler done) {
		Label l = new Label();
		l.Text = question;
		l.SetBounds(8, 8, 200, 20);
		TextBox t = new TextBox();
		t.SetBounds(8, 30, 200, 20);
		ok = new Button();
		ok.Text = "OK";
		ok.SetBounds(8, 58, 95, 24);
		Button cancel = new Button();
		cancel.Text = "Cancel";
		cancel.SetBounds(113, 58, 95, 24);
		ok.Click += delegate { id = Prompt.INPUTOK; };
		ok.Click += done;
		cancel.Click += die;
		Controls.AddRange(new Control[] { l, t, ok, cancel });
		AcceptButton = ok;
		CancelButton = cancel;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		ClientSize = new System.Drawing.Size(216, 90);
	}

	/// <summary>
	/// Closes the prompter, which also disposes it.
	/// </summary>
	public void die(object sender, System.EventArgs e) {
		this.Close();
	}

	public int getId() {
		return id;
	}
}
