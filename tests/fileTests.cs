using System.IO;
using Xunit;

public class fileTests {
	[Fact]
	public void savedAndOpenedMapIsTheSame() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		string name = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".map");
		unsafe { d.getManager()->command("room 0 0 10 0 10 10"); }
		ui.clickWithFile(w, 0, 3, name);
		Assert.Equal(name, d.file);
		ui.clickWithFile(w, 0, 1, name);
		guiDoc opened = (guiDoc)w.ActiveMdiChild;
		Assert.NotSame(d, opened);
		Assert.Equal(ui.map(d), ui.map(opened));
		w.Close();
	}
}
