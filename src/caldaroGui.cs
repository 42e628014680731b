/*
 * Builds the main window's menu bar and routes its commands to whichever document window is active
 * in this MDI form. Each handler casts ActiveMdiChild to guiDoc and does nothing when that gives
 * null, so commands only act on a document window. New documents get ids from a counter. On
 * activation, the active document's id goes to the properties panel so the panel follows the
 * focused window. A prompter's OK button sends a typed percentage to the active document's zoom,
 * and the prompter is closed either way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;

partial class caldaroGui : Form {
    private Panel toolbox;
    private propPanel properties;
    private StatusBar statusbar;
    private ToolBar toolbar;
    private OpenFileDialog ofd;
    private SaveFileDialog sfd;
    private SaveFileDialog cfd; // compile save file dialog
    private unsafe manager *m;
    /// <summary>
    /// Incremented before each use, so the first document gets id 1 and every later one a higher
    /// id; nothing in this code resets it or reuses an id.
    /// </summary>
    private int curIdHandout=0; // id handed out to each new document

    private unsafe HBITMAP__* bmpPointer, bmpHammer, bmpHand;


    /// <summary>
    /// Runs when the active MDI child changes. If no child is active, or the active one is not a
    /// guiDoc, the properties panel keeps pointing at the previously active document.
    /// </summary>
    protected override void OnMdiChildActivate(EventArgs e) {
        guiDoc docTmp = null;
        docTmp = ActiveMdiChild as guiDoc;
        if(docTmp!=null) properties.setCurrentActiveGuiDoc(docTmp.id);
    }

    /// <summary>
    /// Builds six top-level menus from MenuItem arrays. Each array's size must match the items
    /// filled in. Text after a tab is shown in the menu's shortcut column.
    /// </summary>
    private MainMenu makeMainMenu() 
    {
        MenuItem[] menuFile=null, menuEdit=null, menuView=null, menuCompile=null, menuTools=null, menuHelp=null;
        MainMenu mainMenu=null;

        mainMenu = new MainMenu();

        // make File menu
        menuFile=new MenuItem[8];
        menuFile[0] = new MenuItem("&New\tCtrl-N", new EventHandler(click_menuFileNew));
        menuFile[1] = new MenuItem("&Open\tCtrl-O", new EventHandler(click_menuFileOpen));
        menuFile[2] = new MenuItem("&Save\tCtrl-S", new EventHandler(click_menuFileSave));
        menuFile[3] = new MenuItem("&Save As...\tCtrl-A", new EventHandler(click_menuFileSaveAs));
        // A MenuItem whose text is a single dash is drawn as a separator line.
        menuFile[4] = new MenuItem("-");
        menuFile[5] = new MenuItem("Launch &HoverRace\tF6", new EventHandler(click_menuFileLaunchHoverRace));
        menuFile[6] = new MenuItem("-");
        menuFile[7] = new MenuItem("E&xit\tAlt-F4", new EventHandler(click_menuFileExit));
        mainMenu.MenuItems.Add("&File", menuFile);

        // make Edit menu
        menuEdit=new MenuItem[8];
        menuEdit[0] = new MenuItem("&Undo\tCtrl-Z", new EventHandler(click_menuEditUndo));
        menuEdit[1] = new MenuItem("&Redo\tCtrl-Y", new EventHandler(click_menuEditRedo));
        menuEdit[2] = new MenuItem("-");
        menuEdit[3] = new MenuItem("Cu&t\tCtrl-X", new EventHandler(click_menuEditCut));
        menuEdit[4] = new MenuItem("&Copy\tCtrl-C", new EventHandler(click_menuEditCopy));
        menuEdit[5] = new MenuItem("&Paste\tCtrl-V", new EventHandler(click_menuEditPaste));
        menuEdit[6] = new MenuItem("-");
        menuEdit[7] = new MenuItem("Select &All\tCtrl-A", new EventHandler(click_menuEditSelectAll));
        mainMenu.MenuItems.Add("&Edit", menuEdit);

        // make View menu
        menuView=new MenuItem[5];
        menuView[0] = new MenuItem("Zoom &In\t+", new EventHandler(click_menuViewZoomIn));
        menuView[1] = new MenuItem("Zoom &Out\t-", new EventHandler(click_menuViewZoomOut));
        menuView[2] = new MenuItem("Zoom...\tZ", new EventHandler(click_menuViewZoom));
        menuView[3] = new MenuItem("-");
        menuView[4] = new MenuItem("Color scheme...\t", new EventHandler(click_menuViewColors));
        mainMenu.MenuItems.Add("&View", menuView);

        // make compile menu
        menuCompile=new MenuItem[1];
        menuCompile[0] = new MenuItem("&Compile Track\tF7", new EventHandler(click_menuCompileCompile));
        mainMenu.MenuItems.Add("&Compile", menuCompile);

        // make Tools menu
        menuTools=new MenuItem[9];
        menuTools[0] = new MenuItem("&Select\tCtrl-1", new EventHandler(click_menuToolsSelect));
        menuTools[1] = new MenuItem("Node &Editor\tCtrl-2", new EventHandler(click_menuToolsEditNode));
        menuTools[2] = new MenuItem("&Move Selection\tCtrl-3", new EventHandler(click_menuToolsMoveSelection));
        menuTools[3] = new MenuItem("Make &Room\tCtrl-4", new EventHandler(click_menuToolsMakeRoom));
        menuTools[4] = new MenuItem("Make &Feature\tCtrl-5", new EventHandler(click_menuToolsMakeFeature));
        menuTools[5] = new MenuItem("Place &Element\tCtrl-6", new EventHandler(click_menuToolsPlaceElement));
        menuTools[6] = new MenuItem("Place &Initial Position\tCtrl-7", new EventHandler(click_menuToolsPlaceInitpos));
        menuTools[7] = new MenuItem("-");
        menuTools[8] = new MenuItem("Set &Background\tCtrl-B", new EventHandler(click_menuToolsSetBackground));
        mainMenu.MenuItems.Add("&Tools", menuTools);

        // make Help menu
        menuHelp=new MenuItem[7];
        menuHelp[0] = new MenuItem("&Index\tF1", new EventHandler(click_menuHelpIndex));
        menuHelp[1] = new MenuItem("-");
        menuHelp[2] = new MenuItem("&About HoverCAD Unlimited...", new EventHandler(click_menuHelpAbout));
        menuHelp[3] = new MenuItem("&HoverRace.com", new EventHandler(click_menuHelpHoverrace));
        menuHelp[4] = new MenuItem("HoverCAD Unlimited &Website", new EventHandler(click_menuHelpWebsite));
        menuHelp[5] = new MenuItem("-");
        menuHelp[6] = new MenuItem("Report a bug...", new EventHandler(click_menuHelpReportBug));
        mainMenu.MenuItems.Add("&Help", menuHelp);

        return mainMenu;
    }

    /// <summary>
    /// Gives the document the next id, the properties panel and this form. It shows the document at
    /// once and returns it.
    /// </summary>
    private guiDoc makeNewDoc() {
        guiDoc newGuiDoc=null;
        // Incrementing first means ids start at 1, not at the field's initial 0.
        curIdHandout++;
        newGuiDoc = new guiDoc(this, properties, curIdHandout);
        newGuiDoc.Show();
        return newGuiDoc;
    }

    /* Menu: File: New */
    private void click_menuFileNew(object sender, System.EventArgs e)
    {
        makeNewDoc();
    }
    private void click_menuFileSaveAs(object sender, EventArgs e) 
    {
        // The && short-circuits, so the save dialog only appears when a document window is active.
        // saveFile runs only when the user confirms with OK.
        if(ActiveMdiChild is guiDoc && sfd.ShowDialog()==DialogResult.OK) {
            saveFile();
        }
    }
    private void click_menuFileExit(object sender, System.EventArgs e) {
        // prompt to save the current level first
        if(!askToSave()) return;
        else Application.Exit();
    }

    /* Menu: View */
    private void click_menuViewZoomIn(object sender, System.EventArgs e) {
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        // Zoom in passes 0.5 and zoom out passes 2, reciprocal factors. How the factor maps to
        // scale is decided by guiDoc.zoom.
        if(d2d!=null) d2d.zoom(0.5f);
    }
    private void click_menuViewZoomOut(object sender, System.EventArgs e) {
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        if(d2d!=null) d2d.zoom(2f);
    }

    /* Menu: Tools */
    private void click_menuToolsSelect(object sender, System.EventArgs e) {
        // Each tool handler follows the same pattern: pick one Tool value for the active document,
        // or do nothing if no document window is active.
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        if(d2d!=null) d2d.setTool(Tool.SELECT);
    }
    private void click_menuToolsEditNode(object sender, System.EventArgs e) {
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        if(d2d!=null) d2d.setTool(Tool.EDITNODE);
    }
    private void click_menuToolsMoveSelection(object sender, System.EventArgs e) {
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        if(d2d!=null) d2d.setTool(Tool.MOVESELECTION);
    }
    private void click_menuToolsMakeRoom(object sender, System.EventArgs e) {
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        if(d2d!=null) d2d.setTool(Tool.MAKEROOM);
    }
    private void click_menuToolsMakeFeature(object sender, System.EventArgs e) {
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        if(d2d!=null) d2d.setTool(Tool.MAKEFEATURE);
    }
    private void click_menuToolsPlaceElement(object sender, System.EventArgs e) {
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        if(d2d!=null) d2d.setTool(Tool.PLACEELEMENT);
    }
    private void click_menuToolsPlaceInitpos(object sender, System.EventArgs e) {
        guiDoc d2d=null;
        d2d = ActiveMdiChild as guiDoc;
        if(d2d!=null) d2d.setTool(Tool.PLACEINITPOS);
    }

    // prompting

    /* this processes the results of a prompter */
    private void handlePrompterResults(object sender, EventArgs e) {
		prompter p=null;
        guiDoc d2d=null;
        TextBox tmp=null;
        Button btnTmp = null;
        
        // Expects sender to be a Button placed directly on a prompter, because the prompter is
        // reached through the button's Parent.
        btnTmp = sender as Button;
        p = btnTmp.Parent as prompter;

        // only valid input is applied, other results just close the prompter
		if(p.getId()==Prompt.INPUTOK) 
		{ 
			double percentage;

			// Assumes the prompter's second child control is its input text box, so the control
			// order inside the prompter must stay fixed.
			tmp = p.Controls[1] as TextBox;
			d2d=ActiveMdiChild as guiDoc;

			// Text that does not parse as a double is ignored with no message. For example, "150"
			// calls zoomPercentage(150), while "abc" changes nothing. Parsing uses the current
			// culture's number format.
			if(d2d!=null && double.TryParse(tmp.Text, out percentage))
				d2d.zoomPercentage( (float)percentage );
		} 

        // Runs for every result, including cancel and invalid input, so the prompter is always
        // closed after one button press.
        p.Dispose();
    }

}
