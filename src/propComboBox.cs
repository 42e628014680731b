/*
 * Combo box that reports each selection change as its text plus the property code given at
 * construction; its own empty handler keeps the event non-null when it is raised.
 */
using System.Windows.Forms;

class propComboBox : ComboBox {
	public delegate void selectedValueChangedHandler(string text, int propComboBoxId);
	public event selectedValueChangedHandler selectedValueChanged;
	int id;

	public propComboBox(int id) {
		this.selectedValueChanged = null;
		this.selectedValueChanged += this.onSelectedValueChanged;
		this.id = id;
	}

	public void onSelectedValueChanged(string text, int propComboBoxId) {
		
	}

	protected override void OnSelectedIndexChanged(System.EventArgs e) {
		base.OnSelectedIndexChanged(e);
		selectedValueChanged(Text, id);
	}

}
