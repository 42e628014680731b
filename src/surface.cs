using System;
using System.Runtime.InteropServices;

/// <summary>
/// A room or a feature: its corner count at offset 0, its selectable at offset 4, then its corners,
/// each in native memory of its own so a node* stays valid while corners are added.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
unsafe struct surface {
	int count;
	public selectable sel;
	node** nodes;

	public int getCount() {
		return count;
	}

	public node* getNode(int i) {
		return nodes[i];
	}

	public void addNode(float x, float y) {
		node* n = (node*)Marshal.AllocHGlobal(sizeof(node));
		*n = default(node);
		n->x = x;
		n->y = y;
		int bytes = (count + 1) * sizeof(node*);
		nodes = (node**)(nodes == null ? Marshal.AllocHGlobal(bytes) : Marshal.ReAllocHGlobal((IntPtr)nodes, (IntPtr)bytes));
		nodes[count++] = n;
	}
}
