/// <summary>
/// A corner point; its selectable sits at offset 0, so a node* may be cast straight to selectable*.
/// </summary>
unsafe struct node {
	public selectable sel;
	public float x;
	public float y;

	public float getX() {
		return x;
	}

	public float getY() {
		return y;
	}
}
