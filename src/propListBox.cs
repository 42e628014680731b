/*
 * A ListBox subclass with nothing added.
 */
using System.Windows.Forms;

class propListBox : ListBox {
	public propListBox() {
	}
}
