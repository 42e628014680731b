/*
 * Checks zoom from the third menu: two zoom-ins make the horizontal zoom four times the start and
 * a zoom-out halves it; the prompt sets a percentage, where 200 doubles the zoom of 100, empty
 * text changes nothing, and its fourth control hides the dialog.
 */
using System.Windows.Forms;
using Xunit;

public class viewTests {
	static float zoom(guiDoc d) {
		return (float)ui.field(d, "curXZoom");
	}

	[Fact]
	public void zoomInEnlargesAndZoomOutShrinks() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		float first = zoom(d);
		ui.click(w, 2, 0);
		ui.click(w, 2, 0);
		Assert.Equal(4 * first, zoom(d));
		ui.click(w, 2, 1);
		Assert.Equal(2 * first, zoom(d));
		w.Close();
	}

	static void prompt(caldaroGui w, string text) {
		ui.click(w, 2, 2);
		// The prompt is taken as the window's first owned form, and OK must close it.
		prompter p = (prompter)w.OwnedForms[0];
		p.Controls[1].Text = text;
		p.ok.PerformClick();
		Assert.Empty(w.OwnedForms);
	}

	[Fact]
	public void zoomPromptSetsAPercentageAndEmptyTextChangesNothing() {
		caldaroGui w = ui.open();
		guiDoc d = ui.newDoc(w);
		prompt(w, "100");
		float hundred = zoom(d);
		prompt(w, "200");
		Assert.Equal(2 * hundred, zoom(d));
		prompt(w, "");
		Assert.Equal(2 * hundred, zoom(d));
		ui.click(w, 2, 2);
		Form cancelled = w.OwnedForms[0];
		((Button)cancelled.Controls[3]).PerformClick();
		Assert.False(cancelled.Visible);
		w.Close();
	}
}
