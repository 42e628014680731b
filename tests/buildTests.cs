/*
 * Drives the manager directly: it checks that a new document holds only its start positions, that
 * a written and reread map gives the same text, and that refused commands leave the map text
 * unchanged.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

public class buildTests {
	[Fact]
	public unsafe void fileNewOpensADocumentWithTheTenStartPositionsOnly() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		manager* m = d.getManager();
		Assert.Equal(0, m->getNumRooms() + m->getNumSurfaces() + m->getNumElements());
		Assert.Equal(0f, m->getEMPIndicator(9)->getXPos());
		w.Close();
	}

	[Fact]
	public unsafe void mapWrittenAndReadBackIsTheSame() {
		manager* m = manager.create();
		Assert.Null(m->run("level sky 2.png\ntext a fast one\nroom 0 0 10 0 10 10\nfeature 1 1 2 1.5\nelement 0 5 -5 1 90\nstart 3 1.25 2 0 45"));
		// The map is written to a fresh temporary file and then read into a second manager.
		IntPtr name = Marshal.StringToHGlobalAnsi(Path.GetTempFileName());
		m->writemap((sbyte*)name);
		manager* read = manager.create();
		Assert.Null(read->readmap((sbyte*)name));
		Assert.Equal(m->mapText(false), read->mapText(false));
		Assert.Equal("sky 2.png", read->getLevel());
		Assert.Equal(1.5f, read->getSurface(0)->getNode(1)->getY());
		Assert.Equal(-5f, read->getElement(0)->getYPos());
		// The line "start 3" lands in indicator 2, so start numbers count from 1.
		Assert.Equal(1.25f, read->getEMPIndicator(2)->getXPos());
	}

	[Fact]
	public unsafe void refusedLinesChangeNothing() {
		manager* m = manager.create();
		string before = m->mapText(false);
		Assert.NotNull(m->command("room 1"));
		Assert.NotNull(m->command("bogus"));
		Assert.NotNull(m->command("element 0 1 2 3"));
		// There are ten start positions, held at indexes 0 to 9, so start number 11 is refused.
		Assert.NotNull(m->command("start 11 0 0 0 0"));
		Assert.Equal(before, m->mapText(false));
	}
}
