/// <summary>
/// The selected flag that every map object carries.
/// </summary>
unsafe struct selectable {
	int selected;

	public bool isSelected() {
		return selected != 0;
	}

	public void setSelected(bool value) {
		selected = value ? 1 : 0;
	}
}
