using System.Windows.Forms;

partial class propPanel : Panel {

	public unsafe delegate void __Delegate_somethingShouldChange(void* valueToChange, int objectToChange, int guiDocId);
	public event __Delegate_somethingShouldChange somethingShouldChange;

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

	/// <summary>
	/// Id sent with changes, so only the matching guiDoc acts on them.
	/// </summary>
	int currentActiveGuiDoc;

	/// <summary>
	/// Set while the panel fills its fields from code, so the change events this raises can be told
	/// apart from user edits.
	/// </summary>
	bool changingPropertiesValues;

	public void setCurrentActiveGuiDoc(int curActive) {
		this.currentActiveGuiDoc = curActive;
	}

	public void setChangingPropertiesValues(bool cpv) {
		this.changingPropertiesValues = cpv;
	}

	/// <summary>
	/// The add and remove helpers must be called in pairs, or one edit raises somethingHappened
	/// more than once.
	/// </summary>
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
}
