/*
 * Saves and reopens a map through the queued dialog answers, compiles a map and reads the counts
 * in the track, and checks that a file containing a refused line opens no document.
 */
using System.IO;
using System.Linq;
using Xunit;

public class fileTests {
	static string temp(string extension) {
		// A random name keeps each test's files apart from one another.
		return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
	}

	[Fact]
	public void savedAndOpenedMapIsTheSameAndSavingClearsModified() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		ui.type(w, "room 0 0 10 0 10 10");
		Assert.True(d.isModified());
		string name = temp(".map");
		// The queued name answers the save dialog, because the new document has no file yet.
		ui.answer(ui.file(name));
		ui.click(w, 0, 3);
		Assert.False(d.isModified());
		ui.answer(ui.file(name));
		// Opening makes a new document instead of reusing d, which is why opened is checked to be
		// a different object.
		ui.click(w, 0, 1);
		guiDoc opened = (guiDoc)w.ActiveMdiChild;
		Assert.NotSame(d, opened);
		Assert.Equal(Path.GetFileName(name), opened.Text);
		Assert.Equal(ui.map(d), ui.map(opened));
		w.Close();
	}

	[Fact]
	public void compileAsksForTheMapFileThenWritesCountsThatMatch() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		ui.type(w, "room 0 0 10 0 10 10");
		ui.type(w, "element 0 5 5 0 0");
		string name = temp(".map"), track = temp(".trk");
		// The answers come in the order Compile asks for them: first the map file, then the track.
		ui.answer(ui.file(name), ui.file(track));
		ui.click(w, 3, 0);
		Assert.Equal(name, d.file);
		using (BinaryReader r = new BinaryReader(File.OpenRead(track))) {
			r.ReadString();
			r.ReadString();
			Assert.Equal(1, r.ReadInt32()); // rooms
			Assert.Equal(3, r.ReadInt32()); // its corners
			// The skip is 6 * 4 = 24 bytes, which come before the feature count.
			r.BaseStream.Seek(6 * 4, SeekOrigin.Current);
			Assert.Equal(0, r.ReadInt32()); // features
			Assert.Equal(1, r.ReadInt32()); // elements
		}
		w.Close();
	}

	[Fact]
	public void fileWithARefusedLineDoesNotOpen() {
		caldaroGui w = ui.open();
		string name = temp(".map");
		// The second line is refused, so the whole file fails to open.
		File.WriteAllText(name, "room 0 0 1 1\nroom 1\n");
		bool told = false;
		// The second answer handles the error box: it records that the box appeared and closes it.
		ui.answer(ui.file(name), box => { told = true; box.Close(); });
		ui.click(w, 0, 1);
		Assert.True(told);
		Assert.Empty(w.MdiChildren);
		w.Close();
	}
}
