/// <summary>
/// An element or a start position: its element type at offset 0, its selectable at offset 4, then
/// its place and angle.
/// </summary>
unsafe struct point {
	public int type;
	public selectable sel;
	public float x;
	public float y;
	public float z;
	public float angle;

	public float getXPos() {
		return x;
	}

	public float getYPos() {
		return y;
	}

	public int getType() {
		return type;
	}
}
