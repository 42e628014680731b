/*
 * Types into a document's console and checks that an accepted line changes the map and is echoed,
 * while a refused line shows its reason and leaves the map as before.
 */
using System.Linq;
using Xunit;

public class consoleTests {
	[Fact]
	public unsafe void typedLineChangesTheMapAndARefusedOneSaysWhy() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		Assert.Equal("Console: Untitled 1", w.MdiChildren.OfType<consoleForm>().Single().Text);
		var output = ui.type(w, "room 0 0 100 0 100 100");
		Assert.Equal(1, d.getManager()->getNumRooms());
		Assert.Equal(100f, d.getManager()->getRoom(0)->getNode(2)->getY());
		Assert.Contains("room 0 0 100 0 100 100", output.Text);
		string before = ui.map(d);
		// The value 'zz' is not a number, so the whole line is refused.
		ui.type(w, "room 0 zz");
		Assert.Contains("'zz' is not a number", output.Text);
		Assert.Equal(before, ui.map(d));
		w.Close();
	}
}
