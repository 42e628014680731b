using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

partial class guiDoc {
	/// <summary>
	/// The map file, null until the document is saved or opened.
	/// </summary>
	public string file;

	/// <summary>
	/// The colour behind every document's drawing.
	/// </summary>
	public static Color background = Color.White;

	Stack<string> undo = new Stack<string>();
	Stack<string> redo = new Stack<string>();
	string last; // the map text after the last edit

	bool dragging;
	int mouseX;
	int mouseY;
	int nextStart; // the start position that Place Initial Position moves next

	public unsafe guiDoc(caldaroGui parent, propPanel p, int id) {
		this.id = id;
		this.p = p;
		MdiParent = parent;
		Text = "Untitled " + id;
		Size = new Size(640, 480);
		v = new VScrollBar();
		v.Dock = DockStyle.Right;
		v.ValueChanged += VScrollClickGo;
		h = new HScrollBar();
		h.Dock = DockStyle.Bottom;
		h.ValueChanged += HScrollClickGo;
		Controls.Add(v);
		Controls.Add(h);
		sv = (selectableVector*)Marshal.AllocHGlobal(sizeof(selectableVector));
		*sv = default(selectableVector);
		cbl = (comboBoxList*)Marshal.AllocHGlobal(sizeof(comboBoxList));
		*cbl = default(comboBoxList);
		cs = console.create(this, changed);
		curXZoom = curYZoom = curZoom = 1;
		p.somethingShouldChange += OnSomethingShouldChange;
		setManager(cs->getManager());
	}

	public void setFile(string name) {
		file = name;
		Text = Path.GetFileName(name);
	}

	/// <summary>
	/// Counts a change of the map as an edit: the document is modified and keeps the map from
	/// before it for Undo.
	/// </summary>
	unsafe void edited() {
		string now = getManager()->mapText(false);
		if (now == last) return;
		undo.Push(last);
		redo.Clear();
		last = now;
		modified = true;
	}

	/// <summary>
	/// After a change from the mouse, the console or the Edit menu.
	/// </summary>
	void changed() {
		edited();
		RefreshObjectSelector();
		RefreshObjectsSelected();
		drawBitmap();
	}

	unsafe void restore(string map) {
		sv->deselect();
		manager* m = manager.create();
		m->run(map);
		cs->setManager(m);
		last = map;
		modified = true;
		changed();
	}

	public void undoEdit() {
		if (undo.Count == 0) return;
		redo.Push(last);
		restore(undo.Pop());
	}

	public void redoEdit() {
		if (redo.Count == 0) return;
		undo.Push(last);
		restore(redo.Pop());
	}

	public unsafe string copy() {
		return getManager()->mapText(true);
	}

	public unsafe void cut() {
		getManager()->removeSelected();
		sv->deselect();
		changed();
	}

	/// <summary>
	/// Runs the text on the map as the console does; it is tried on a scratch map first, so refused
	/// text changes nothing. Gives why it was refused, else null.
	/// </summary>
	public unsafe string paste(string text) {
		string error = manager.create()->run(text);
		if (error != null) return error;
		getManager()->run(text);
		changed();
		return null;
	}

	public unsafe void selectAll() {
		deselectAll();
		for (int i = 0; i < cbl->objects.getSize(); i++) {
			cbl->objects.at(i)->setSelected(true);
			sv->addObject(cbl->objects.at(i));
		}
		RefreshObjectsSelected();
		drawBitmap();
	}

	unsafe void selectOnly(selectable* s) {
		deselectAll();
		if (s == null) return;
		s->setSelected(true);
		sv->addObject(s);
	}

	unsafe void RefreshObjectSelector() {
		manager* m = getManager();
		ComboBox names = p.Controls[2] as ComboBox;
		changingPropertiesValues = true;
		p.setChangingPropertiesValues(true);
		cbl->clear();
		names.Items.Clear();
		void add(selectable* s, string name) {
			cbl->addObject(s, name);
			names.Items.Add(name);
		}
		for (uint i = 0; i < m->getNumRooms(); i++)
			add(&m->getRoom(i)->sel, "Room " + (i + 1));
		for (uint i = 0; i < m->getNumSurfaces(); i++)
			add(&m->getSurface(i)->sel, "Feature " + (i + 1));
		for (uint i = 0; i < m->getNumElements(); i++)
			add(&m->getElement(i)->sel, "Element " + (i + 1));
		for (int i = 0; i < 10; i++)
			add(&m->getEMPIndicator(i)->sel, "Start " + (i + 1));
		p.setChangingPropertiesValues(false);
		changingPropertiesValues = false;
	}

	/// <summary>
	/// The primary selected object when it is an element or a start position, else null.
	/// </summary>
	unsafe point* selectedPoint() {
		string name = new string(cbl->at(sv->at(0)));
		return name.StartsWith("Element ") || name.StartsWith("Start ") ? (point*)((byte*)sv->at(0) - 4) : null;
	}

	unsafe void UpdateProperties() {
		string name = new string(cbl->at(sv->at(0)));
		point* pt = selectedPoint();
		changingPropertiesValues = true;
		p.setChangingPropertiesValues(true);
		p.Controls[3].Text = name.Split(' ')[0];
		ComboBox names = p.Controls[2] as ComboBox, type = p.Controls[26] as ComboBox;
		names.SelectedIndex = names.Items.IndexOf(name);
		p.Controls[21].Text = pt == null ? "" : pt->x.ToString();
		p.Controls[22].Text = pt == null ? "" : pt->y.ToString();
		p.Controls[23].Text = pt == null ? "" : pt->z.ToString();
		p.Controls[24].Text = pt == null ? "" : pt->angle.ToString();
		type.SelectedIndex = pt == null ? -1 : type.Items.IndexOf(((passedElementTypeIds)pt->type).ToString());
		p.Controls[28].Text = getManager()->getLevel();
		p.Controls[30].Text = getManager()->getText();
		p.setChangingPropertiesValues(false);
		changingPropertiesValues = false;
	}

	unsafe void changeNumericValue(int code, float value) {
		point* pt = selectedPoint();
		if (pt == null) return;
		switch ((Codenames)code) {
			case Codenames.xpos: pt->x = value; break;
			case Codenames.ypos: pt->y = value; break;
			case Codenames.zpos: pt->z = value; break;
			case Codenames.angle: pt->angle = value; break;
			case Codenames.elementType: pt->type = (int)value; break;
		}
	}

	// The map point under the mouse inverts the drawing code.
	float mapX(int x) {
		return (x - curX - 100) / curXZoom + xOffset;
	}

	float mapY(int y) {
		return (y - curY - 100) / curYZoom + yOffset;
	}

	bool near(float ax, float ay, float x, float y) {
		return Math.Abs(ax - x) <= 5 / curXZoom && Math.Abs(ay - y) <= 5 / curYZoom;
	}

	static unsafe bool inside(surface* s, float x, float y) {
		bool c = false;
		for (int i = 0, j = s->getCount() - 1; i < s->getCount(); j = i++) {
			node* a = s->getNode(i), b = s->getNode(j);
			if ((a->y > y) != (b->y > y) && x < (b->x - a->x) * (y - a->y) / (b->y - a->y) + a->x) c = !c;
		}
		return c;
	}

	/// <summary>
	/// The start position or element drawn topmost at the point, else the feature or room that holds it.
	/// </summary>
	unsafe selectable* objectAt(float x, float y) {
		manager* m = getManager();
		for (int i = 9; i >= 0; i--)
			if (near(m->getEMPIndicator(i)->x, m->getEMPIndicator(i)->y, x, y)) return &m->getEMPIndicator(i)->sel;
		for (uint i = (uint)m->getNumElements(); i-- > 0;)
			if (near(m->getElement(i)->x, m->getElement(i)->y, x, y)) return &m->getElement(i)->sel;
		for (int k = 1; k >= 0; k--)
			for (uint i = 0; i < m->getNumShapes(k); i++)
				if (inside(m->getShape(k, i), x, y)) return &m->getShape(k, i)->sel;
		return null;
	}

	unsafe node* nodeAt(float x, float y) {
		manager* m = getManager();
		for (int k = 0; k < 2; k++)
			for (uint i = 0; i < m->getNumShapes(k); i++)
				for (int j = 0; j < m->getShape(k, i)->getCount(); j++)
					if (near(m->getShape(k, i)->getNode(j)->x, m->getShape(k, i)->getNode(j)->y, x, y)) return m->getShape(k, i)->getNode(j);
		return null;
	}

	/// <summary>
	/// The panel shows the names and values of the document that becomes active.
	/// </summary>
	protected override void OnActivated(EventArgs e) {
		base.OnActivated(e);
		RefreshObjectSelector();
		RefreshObjectsSelected();
	}

	protected override unsafe void OnMouseDown(MouseEventArgs e) {
		base.OnMouseDown(e);
		manager* m = getManager();
		float x = mapX(e.X), y = mapY(e.Y);
		mouseX = e.X;
		mouseY = e.Y;
		dragging = tool == Tool.MOVESELECTION;
		if (tool == Tool.SELECT) selectOnly(objectAt(x, y));
		else if (tool == Tool.EDITNODE) {
			node* n = nodeAt(x, y);
			selectOnly((selectable*)n);
			dragging = n != null;
		} else if (tool == Tool.MAKEROOM || tool == Tool.MAKEFEATURE) {
			int k = tool == Tool.MAKEROOM ? 0 : 1, count = m->getNumShapes(k);
			surface* s = count == 0 ? null : m->getShape(k, (uint)count - 1);
			if (s == null || &s->sel != sv->at(0)) {
				s = m->addSurface(k == 0);
				selectOnly(&s->sel);
			}
			s->addNode(x, y);
		} else if (tool == Tool.PLACEELEMENT || tool == Tool.PLACEINITPOS) {
			point* pt = tool == Tool.PLACEELEMENT ? m->addElement(0) : m->getEMPIndicator(nextStart);
			if (tool == Tool.PLACEINITPOS) nextStart = (nextStart + 1) % 10;
			pt->x = x;
			pt->y = y;
			selectOnly(&pt->sel);
		}
		changed();
	}

	protected override unsafe void OnMouseMove(MouseEventArgs e) {
		base.OnMouseMove(e);
		if (!dragging) return;
		if (tool == Tool.EDITNODE) {
			node* n = (node*)sv->at(0);
			n->x = mapX(e.X);
			n->y = mapY(e.Y);
		} else getManager()->moveSelected((e.X - mouseX) / curXZoom, (e.Y - mouseY) / curYZoom);
		mouseX = e.X;
		mouseY = e.Y;
		drawBitmap();
	}

	protected override void OnMouseUp(MouseEventArgs e) {
		base.OnMouseUp(e);
		if (!dragging) return;
		dragging = false;
		changed();
	}
}
