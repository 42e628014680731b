using Xunit;

public class buildTests {
	[Fact]
	public unsafe void fileNewOpensADocumentWithTheTenStartPositions() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		Assert.NotNull(d);
		Assert.Equal(0, d.getManager()->getNumRooms() + d.getManager()->getNumSurfaces() + d.getManager()->getNumElements());
		Assert.Equal(0f, d.getManager()->getEMPIndicator(9)->getXPos());
		w.Close();
	}
}
