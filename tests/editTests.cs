/*
 * Drives the Edit menu through its item indexes: cutting in one document and pasting into another,
 * undo and redo of a typed room, and Select All.
 */
using Xunit;

public class editTests {
	[Fact]
	public unsafe void roomCutInOneDocumentIsPastedIntoAnother() {
		caldaroGui w = ui.open();
		guiDoc first = ui.newDoc(w);
		ui.type(w, "room 0 0 10 0 10 10");
		ui.click(w, 1, 7); // Select All
		ui.click(w, 1, 3); // Cut
		Assert.Equal(0, first.getManager()->getNumRooms());
		guiDoc second = ui.newDoc(w);
		ui.click(w, 1, 5); // Paste
		Assert.Equal(1, second.getManager()->getNumRooms());
		Assert.Equal(10f, second.getManager()->getRoom(0)->getNode(2)->getY());
		w.Close();
	}

	[Fact]
	public unsafe void undoRemovesTheRoomAndRedoBringsItBack() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		// With the undo stack empty, undoEdit returns at once, so this click must not fail.
		ui.click(w, 1, 0); // nothing to undo
		ui.type(w, "room 0 0 10 0 10 10");
		ui.click(w, 1, 0);
		Assert.Equal(0, d.getManager()->getNumRooms());
		ui.click(w, 1, 1);
		Assert.Equal(1, d.getManager()->getNumRooms());
		w.Close();
	}

	[Fact]
	public unsafe void selectAllSelectsEveryObject() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		ui.type(w, "feature 0 0 10 0 10 10");
		ui.type(w, "element 0 1 1 0 0");
		ui.click(w, 1, 7);
		manager* m = d.getManager();
		// Select All also selects the start positions, as indicator 9 shows.
		Assert.True(m->getSurface(0)->sel.isSelected() && m->getElement(0)->sel.isSelected() && m->getEMPIndicator(9)->sel.isSelected());
		// The count is 12: one feature, one element and ten start positions, all listed in control
		// 31.
		Assert.Equal(12, ((System.Windows.Forms.ListBox)((System.Windows.Forms.Panel)ui.field(w, "properties")).Controls[31]).Items.Count);
		w.Close();
	}
}
