/*
 * Works the properties panel by control index: picking a start position from the name list,
 * editing its x value and the map text, and making sure an edit goes to the document the panel is
 * set to.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class panelTests {
	[Fact]
	public unsafe void pickedStartPositionIsShownAndEditedThroughThePanel() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		Panel p = (Panel)ui.field(w, "properties");
		((ComboBox)p.Controls[2]).SelectedItem = "Start 3";
		Assert.Equal("Start 3", ((ListBox)p.Controls[31]).Items[0]);
		Assert.Equal("Start", p.Controls[3].Text);
		// Control 21 is the x field, and "Start 3" is indicator 2.
		p.Controls[21].Text = "40";
		Assert.Equal(40f, d.getManager()->getEMPIndicator(2)->getXPos());
		Assert.True(d.isModified());
		// Text that is not a number leaves the value at 40.
		p.Controls[21].Text = "abc";
		Assert.Equal(40f, d.getManager()->getEMPIndicator(2)->getXPos());
		p.Controls[30].Text = "a fast one";
		Assert.Equal("a fast one", d.getManager()->getText());
		w.Close();
	}

	[Fact]
	public unsafe void changeForAnotherDocumentLeavesThisOneUnchanged() {
		caldaroGui w = ui.open();
		guiDoc first = ui.newDoc(w);
		ui.type(w, "room 0 0 1 1");
		guiDoc second = ui.newDoc(w);
		Panel p = (Panel)ui.field(w, "properties");
		first.Activate();
		Assert.Contains("Room 1", ((ComboBox)p.Controls[2]).Items.Cast<string>());
		((propPanel)p).setCurrentActiveGuiDoc(second.id);
		p.Controls[28].Text = "sky.png";
		Assert.Equal("", first.getManager()->getLevel());
		Assert.Equal("sky.png", second.getManager()->getLevel());
		w.Close();
	}
}
