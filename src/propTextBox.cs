/*
 * Text box that reports every text change together with its property code; its own empty handler
 * keeps the event non-null when it is raised.
 */
using System.Windows.Forms;

class propTextBox : TextBox {
	public delegate void textValueChangedHandler(string text, int propTextBoxId);
	public event textValueChangedHandler textValueChanged;
	int id;

	public propTextBox(int id) {
		this.textValueChanged = null;
		this.textValueChanged += this.onTextValueChanged;
		this.id = id;
	}

	public void onTextValueChanged(string text, int propTextBoxId) {
		
	}

	protected override void OnTextChanged(System.EventArgs e) {
		base.OnTextChanged(e);
		textValueChanged(Text, id);
	}

}
