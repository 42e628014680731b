/*
 * Checks the mouse tools on a document: building a room from clicks, selecting it, dragging it,
 * clearing the selection, and placing start positions one after another.
 */
using Xunit;

public class toolTests {
	// The map point under a pixel, as the document draws it now, and back.
	static float mapX(guiDoc d, int x) {
		// The helpers read the document's private view fields by reflection. mapX repeats
		// guiDoc.mapX, and pixel is its inverse: with cur 0, offset 0 and zoom 1, the value 50
		// gives pixel 150, and mapX(150) gives 50 again. The int cast makes the round trip only
		// approximate.
		return (x - (int)ui.field(d, "curX") - 100) / (float)ui.field(d, "curXZoom") + (int)ui.field(d, "xOffset");
	}

	static int pixel(guiDoc d, float v, string axis) {
		return (int)ui.field(d, "cur" + axis) + 100 + (int)((v - (int)ui.field(d, axis.ToLower() + "Offset")) * (float)ui.field(d, "cur" + axis + "Zoom"));
	}

	[Fact]
	public unsafe void makeRoomSelectAndMoveSelection() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		d.setTool(Tool.MAKEROOM);
		// The first click makes a new room and selects it, so the next two clicks add corners to
		// that same room.
		int[] xs = { 300, 400, 400 }, ys = { 300, 300, 400 };
		float[] expected = new float[3];
		for (int i = 0; i < 3; i++) {
			expected[i] = mapX(d, xs[i]);
			ui.mouse(d, "OnMouseDown", xs[i], ys[i]);
		}
		manager* m = d.getManager();
		Assert.Equal(1, m->getNumRooms());
		Assert.Equal(3, m->getRoom(0)->getCount());
		for (int i = 0; i < 3; i++)
			Assert.Equal(expected[i], m->getRoom(0)->getNode(i)->getX());
		d.setTool(Tool.SELECT);
		float left = m->getRoom(0)->getNode(0)->getX();
		float cx = 0, cy = 0; // the centroid, inside the triangle
		for (int i = 0; i < 3; i++) {
			cx += m->getRoom(0)->getNode(i)->getX() / 3;
			cy += m->getRoom(0)->getNode(i)->getY() / 3;
		}
		ui.mouse(d, "OnMouseDown", pixel(d, cx, "X"), pixel(d, cy, "Y"));
		Assert.True(m->getRoom(0)->sel.isSelected());
		d.setTool(Tool.MOVESELECTION);
		ui.click(w, 1, 7); // Edit > Select All: choosing a tool dropped the selection
		float zoom = (float)ui.field(d, "curXZoom");
		// The drag covers 10 pixels in x, so moveSelected shifts the room by 10 / zoom in map
		// units.
		ui.mouse(d, "OnMouseDown", 10, 10);
		ui.mouse(d, "OnMouseMove", 20, 10);
		ui.mouse(d, "OnMouseUp", 20, 10);
		// The comparison uses 3 decimal places because the shift is a float result.
		Assert.Equal(left + 10 / zoom, m->getRoom(0)->getNode(0)->getX(), 3);
		d.setTool(Tool.SELECT);
		// Nothing lies under this pixel, so selectOnly gets null and the selection is cleared.
		ui.mouse(d, "OnMouseDown", 2, 2);
		Assert.False(m->getRoom(0)->sel.isSelected());
		w.Close();
	}

	[Fact]
	public unsafe void placeInitialPositionMovesTheNextStart() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		d.setTool(Tool.PLACEINITPOS);
		float x = mapX(d, 200);
		ui.mouse(d, "OnMouseDown", 200, 200);
		// Each click moves the next start position, so start 0 and start 1 move while start 2
		// stays at 0.
		ui.mouse(d, "OnMouseDown", 250, 200);
		Assert.Equal(x, d.getManager()->getEMPIndicator(0)->getXPos());
		Assert.NotEqual(0f, d.getManager()->getEMPIndicator(1)->getXPos());
		Assert.Equal(0f, d.getManager()->getEMPIndicator(2)->getXPos());
		w.Close();
	}
}
