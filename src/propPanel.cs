/*
 * Lays out a scrollable column of labelled property fields, each tagged with a property code. A
 * user's edit in any of them becomes one somethingShouldChange event carrying a pointer to the new
 * value, the code and the active document's id. A receiver such as guiDoc's
 * OnSomethingShouldChange compares that id with its own. setChangingPropertiesValues mutes the
 * panel while code fills the fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

partial class propPanel : Panel {

	public unsafe delegate void somethingShouldChangeHandler(void* valueToChange, int objectToChange, int guiDocId);
	public event somethingShouldChangeHandler somethingShouldChange;

	Label lproperties;

	Label lselected;
	propComboBox selected;

	Label objectType;

	Label lwallTexture;
	Label lceilTexture;
	Label lfloorTexture;
	propComboBox wallTexture;
	propComboBox ceilTexture;
	propComboBox floorTexture;

	propTextBox ceiling;
	propTextBox floor;
	Label lceiling;
	Label lfloor;
	
	Label positioning;
	Label lxpos;
	Label lypos;
	Label lzpos;
	Label langle;
	Label lparent;
	Label lelementType;

	propTextBox xpos;
	propTextBox ypos;
	propTextBox zpos;
	propTextBox angle;
	propTextBox parent;
	propComboBox elementType;

	Label lbackground;
	propTextBox background;
	Label ldescription;
	propTextBox description;
	
	Label lobjectsSelected;
	propListBox objectsSelected;

	int currentActiveGuiDoc;

	bool changingPropertiesValues;

	public void setCurrentActiveGuiDoc(int curActive) {
		this.currentActiveGuiDoc = curActive;
	}

	public void setChangingPropertiesValues(bool cpv) {
		this.changingPropertiesValues = cpv;
	}

	void addPropTextBoxTextValueChanged(propTextBox ptb) {
		ptb.textValueChanged += this.somethingHappened;
	}

	void removePropTextBoxTextValueChanged(propTextBox ptb) {
		ptb.textValueChanged -= this.somethingHappened;
	}

	void addPropComboBoxSelectedValueChanged(propComboBox pcb) {
		pcb.selectedValueChanged += this.somethingHappened;
	}

	void removePropComboBoxSelectedValueChanged(propComboBox pcb) {
		pcb.selectedValueChanged -= this.somethingHappened;
	}

	int row = 4; // the top of the next row while the constructor lays the panel out

	/// <summary>
	/// Places a caption at the left. A caption on its own row is full width and moves row down; any
	/// other caption shares its row with the field placed next.
	/// </summary>
	Label label(string caption, bool ownRow) {
		Label l = new Label();
		l.Text = caption;
		l.SetBounds(4, row, ownRow ? 200 : 88, 20);
		if (ownRow) row += 24;
		return l;
	}

	/// <summary>
	/// Puts a control in the right column of the current row and starts the next row.
	/// </summary>
	T field<T>(T c) where T : Control {
		c.SetBounds(94, row, 110, 20);
		row += 24;
		return c;
	}

	/// <summary>
	/// A label and a field a row; objectsSelected is added 32nd, so it is Controls[31].
	/// </summary>
	public propPanel() {
		lproperties = label("Properties", true);
		lselected = label("Selected", false);
		// Each field is built with the property code it reports, which the receiver switches on.
		selected = field(new propComboBox((int)Codenames.itemsSelected));
		objectType = label("", true);
		lwallTexture = label("Wall texture", false);
		wallTexture = field(new propComboBox((int)Codenames.wallTex));
		lceilTexture = label("Ceiling texture", false);
		ceilTexture = field(new propComboBox((int)Codenames.ceilTex));
		lfloorTexture = label("Floor texture", false);
		floorTexture = field(new propComboBox((int)Codenames.floorTex));
		lceiling = label("Ceiling", false);
		ceiling = field(new propTextBox((int)Codenames.ceiling));
		lfloor = label("Floor", false);
		floor = field(new propTextBox((int)Codenames.floor));
		positioning = label("Positioning", true);
		lxpos = label("X", false);
		xpos = field(new propTextBox((int)Codenames.xpos));
		lypos = label("Y", false);
		ypos = field(new propTextBox((int)Codenames.ypos));
		lzpos = label("Z", false);
		zpos = field(new propTextBox((int)Codenames.zpos));
		langle = label("Angle", false);
		angle = field(new propTextBox((int)Codenames.angle));
		lparent = label("Parent", false);
		parent = field(new propTextBox((int)Codenames.parent));
		lelementType = label("Element type", false);
		elementType = field(new propComboBox((int)Codenames.elementType));
		lbackground = label("Background", false);
		// The Background field reports the level code and the Description field the text code;
		// both are sent as strings.
		background = field(new propTextBox((int)Codenames.level));
		ldescription = label("Description", false);
		description = field(new propTextBox((int)Codenames.text));
		lobjectsSelected = label("Objects selected", true);
		objectsSelected = new propListBox();
		objectsSelected.SetBounds(4, row, 200, 120);
		// DropDownList limits both boxes to their list items, so a user's element type choice
		// always names a passedElementTypeIds member that Enum.Parse can read.
		selected.DropDownStyle = elementType.DropDownStyle = ComboBoxStyle.DropDownList;
		elementType.Items.AddRange(Enum.GetNames(typeof(passedElementTypeIds)));
		Controls.AddRange(new Control[] { lproperties, lselected, selected, objectType, lwallTexture, lceilTexture,
			lfloorTexture, wallTexture, ceilTexture, floorTexture, ceiling, floor, lceiling, lfloor, positioning,
			lxpos, lypos, lzpos, langle, lparent, lelementType, xpos, ypos, zpos, angle, parent, elementType,
			lbackground, background, ldescription, description, objectsSelected, lobjectsSelected });
		// Wires every property text box and combo box, but not the list box, to somethingHappened.
		foreach (Control c in Controls) {
			if (c is propTextBox) addPropTextBoxTextValueChanged((propTextBox)c);
			else if (c is propComboBox) addPropComboBoxSelectedValueChanged((propComboBox)c);
		}
		AutoScroll = true;
	}

	/// <summary>
	/// Passes a user's edit on to the active document: a native string for the picker, background
	/// and description, else a float (text that is no number is ignored).
	/// </summary>
	unsafe void somethingHappened(string text, int id) {
		// Muted while code fills in values, so those changes are not echoed back as edits.
		if (changingPropertiesValues) return;
		Codenames code = (Codenames)id;
		if (code == Codenames.itemsSelected || code == Codenames.level || code == Codenames.text) {
			// The native string lives on this stack frame and its buffer is freed right after the
			// event, so a handler must copy what it needs before returning.
			std.nativeString s = default(std.nativeString);
			// Each char is narrowed to a signed byte, keeping only its low 8 bits.
			foreach (char c in text)
				s.push_back((sbyte)c);
			somethingShouldChange?.Invoke(&s, id, currentActiveGuiDoc);
			Marshal.FreeHGlobal((IntPtr)s.c_str());
			return;
		}
		float f;
		// An element type is sent as its enum value in a float, so a member worth 3 is sent as 3f.
		// Other text that does not parse as a float, such as an empty box, raises nothing.
		if (code == Codenames.elementType) f = (int)Enum.Parse(typeof(passedElementTypeIds), text);
		else if (!float.TryParse(text, out f)) return;
		// &f points at a local that is valid only during the call.
		somethingShouldChange?.Invoke(&f, id, currentActiveGuiDoc);
	}
}
