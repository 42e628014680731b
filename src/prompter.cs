using System.Windows.Forms;

class prompter : Form {
	public Button ok;

	int numPrompts;

	int id;

	/// <summary>
	/// Disposes with disposing false after suppressing finalization, so it runs only once.
	/// </summary>
	public void die(object sender, System.EventArgs e) {
		System.GC.SuppressFinalize(this);
		this.Dispose(false);
	}

	public int getId() {
		return id;
	}
}
