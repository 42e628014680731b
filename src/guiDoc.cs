/*
 * Renders the native manager's map into an off-screen bitmap, scaled by the zoom and given a
 * 100-pixel margin, and paints it centered in the form, shifted by the scroll bars. The map's
 * surfaces, rooms, corner nodes, elements and EMP indicators all go into that bitmap. Changes of
 * map, tool, zoom or property rebuild the bitmap through drawBitmap. Scrolling only moves where
 * the bitmap is painted. Property-panel edits arrive through OnSomethingShouldChange, and the
 * panel's selection list is kept in step with sv.
 */
using System.Windows.Forms;
using System.Drawing;

partial class guiDoc : Form {
	public int id;
	/// <summary>
	/// While true, OnSomethingShouldChange ignores every property edit.
	/// </summary>
	bool changingPropertiesValues;
	VScrollBar v;
	HScrollBar h;
	Bitmap b;
	Graphics gb;
	propPanel p;

	/// <summary>
	/// Pixels per map unit on each axis; setZoom sets both to the same value.
	/// </summary>
	float curXZoom;
	float curYZoom;
	float curZoom;

	bool modified;
	int tool;

	/// <summary>
	/// Top-left of the bitmap in form coordinates; drawBitmap centers it and the scroll handlers
	/// shift it.
	/// </summary>
	int curX;
	int curY;

	/// <summary>
	/// Map coordinates of the map's low corner, truncated to int; they are subtracted from every
	/// point so that corner lands 100 pixels in from the bitmap's edges.
	/// </summary>
	int xOffset;
	int yOffset;

	/// <summary>
	/// Scroll bar values last applied to curX/curY, so each scroll event moves the image only by
	/// the change since then.
	/// </summary>
	int curVBarPos;
	int curHBarPos;

	/// <summary>
	/// Selected objects in selection order; with the MAKEROOM tool, the entry at index 0 is drawn
	/// as an open outline.
	/// </summary>
	unsafe selectableVector* sv;
	unsafe comboBoxList* cbl;
	unsafe console* cs;

	public unsafe manager* getManager() {
		return cs->getManager();
	}

	/// <summary>
	/// Installs a new map. It builds a bitmap at the current zoom and centers both scroll bars,
	/// then picks the zoom that fits the bitmap in the form and rebuilds at that zoom.
	/// </summary>
	public unsafe void setManager(manager* m) {
		cs->setManager(m);
		last = m->mapText(false);
		drawBitmap();
		// One scroll step per 5 bitmap pixels, matching the factor of 5 in the scroll handlers.
		v.Maximum = b.Height / 5;
		v.Value = v.Maximum / 2;
		h.Maximum = b.Width / 5;
		h.Value = h.Maximum / 2;
		curX = (int)((cs->getManager()->getHighX()) - (cs->getManager()->getLowX()));
		curY = (int)((cs->getManager()->getHighY()) - (cs->getManager()->getLowY()));
		// setZoom receives the smaller ratio of form size to bitmap size. An 800x600 form and a
		// 1000x500 bitmap give ratios of 0.8 and 1.2, so the zoom becomes 0.8.
		if ((float)Width / (float)b.Width < (float)Height / (float)b.Height)
			setZoom((float)Width / (float)b.Width);
		else
			setZoom((float)Height / (float)b.Height);
		RefreshObjectSelector();
	}

	/// <summary>
	/// Saves to savename before compiling into compilename, so compiling always writes the map file
	/// too.
	/// </summary>
	public unsafe void compile(sbyte* savename, sbyte* compilename) {
		save(savename);
		cs->getManager()->compile(compilename);
	}

	/// <summary>
	/// Writes the map, then resets the manager's modified state and this document's own flag.
	/// </summary>
	public unsafe void save(sbyte* name) {
		cs->getManager()->writemap(name);
		cs->getManager()->toggleModified();
		cs->getManager()->clearModified();
		modified = false;
	}

	public bool isModified() {
		return modified;
	}

	/// <summary>
	/// Switching tools empties the selection vector, then redraws and refreshes the panel's
	/// selection list.
	/// </summary>
	public unsafe void setTool(int value) {
		tool = value;
		sv->deselect();
		drawBitmap();
		RefreshObjectsSelected();
	}

	public void zoom(float multiplier) {
		// The current zoom is divided by the scale factor: multiplier 0.5 at zoom 2 sets zoom 4.
		setZoom(curXZoom / multiplier);
		this.Refresh();
	}

	public void zoomPercentage(float percentage) {
		setZoom(percentage / 100f);
		this.Refresh();
	}

	/// <summary>
	/// Draws the prebuilt bitmap at (curX, curY) over a cleared background; any exception while
	/// painting is swallowed, so a failed paint is silently skipped.
	/// </summary>
	void draw() {
		try {
			using (Graphics g = this.CreateGraphics()) {
				g.Clear(background);
				g.DrawImage(b, curX, curY);
			}
		}
		catch (System.Exception) {
		}
	}

	unsafe void drawBitmap() {
		// Map extent times zoom plus 200 pixels, giving a 100-pixel margin on each side; an extent
		// of 400 at zoom 2 gives 1000 pixels. The previous bitmap and its graphics are released.
		if (b != null) { gb.Dispose(); b.Dispose(); }
		b = 
			new Bitmap(
				(int)(System.Math.Abs((cs->getManager()->getHighX()) - (cs->getManager()->getLowX())) * curXZoom + 200f),
				(int)(System.Math.Abs((cs->getManager()->getHighY()) - (cs->getManager()->getLowY())) * curYZoom + 200f)
			);
		
		gb = Graphics.FromImage(b);
		
		// With these offsets a node at (lowX, lowY) maps to pixel (100, 100). With lowX -50 and
		// zoom 2, x 150 maps to (150 + 50) * 2 + 100 = 500.
		xOffset = (int)(cs->getManager()->getLowX());
		yOffset = (int)(cs->getManager()->getLowY());	

		// Centers the bitmap in the form; the result is negative when the bitmap is larger than
		// the form.
		curX = (Width - b.Width) / 2;
		curY = (Height - b.Height) / 2;	

		// Outlines are drawn first, then node dots, then element markers, so each later layer sits
		// on top.
		drawLines();
		drawNodes();
		drawElements();

		draw();
	}

	/// <summary>
	/// Surfaces are outlined in black and filled gray when selected; rooms are outlined in dark
	/// green and filled red when selected. The fill comes before the outline, so the edge stays
	/// visible.
	/// </summary>
	unsafe void drawLines() {
		int j, k, i, l, x1;
		PointF[] surfacePoints = null, roomPoints = null;

		for (j = 0; j < cs->getManager()->getNumSurfaces(); j++) {
			// A shape with one point or fewer is skipped; the later ones are still drawn.
			if (cs->getManager()->getSurface((uint)j)->getCount() <= 1) continue;
			surfacePoints = new PointF[cs->getManager()->getSurface((uint)j)->getCount()];
			for (i = 0; i < cs->getManager()->getSurface((uint)j)->getCount(); ++i) {
				l = (int)(((cs->getManager()->getSurface((uint)j)->getNode(i)->getX()) - xOffset) * curXZoom + 100f);
				k = (int)(((cs->getManager()->getSurface((uint)j)->getNode(i)->getY()) - yOffset) * curYZoom + 100f);
				surfacePoints[i] = new PointF(l, k);
			}
			// The selection flag is read through a selectable pointer 4 bytes into the surface
			// object.
			if (((selectable *)((byte *)cs->getManager()->getSurface((uint)j) + 4))->isSelected()) {
				gb.FillPolygon(new SolidBrush(Color.Gray), surfacePoints);
			}
			// With the MAKEROOM tool, the shape at selection index 0 gets count - 1 segments and
			// no closing edge, and its closed outline is skipped.
			if (tool == Tool.MAKEROOM) {
				if ((selectable *)((byte *)cs->getManager()->getSurface((uint)j) + 4) == sv->at(0)) {
					for (x1 = 0; x1 < cs->getManager()->getSurface((uint)j)->getCount() - 1; x1++) {
						gb.DrawLine(new Pen(Color.Black), surfacePoints[x1], surfacePoints[x1 + 1]);
					}
					continue;
				}
			}
			gb.DrawPolygon(new Pen(Color.Black), surfacePoints);
		}

		for (j = 0; j < cs->getManager()->getNumRooms(); j++) {
			if (cs->getManager()->getRoom((uint)j)->getCount() <= 1) continue;
			roomPoints = new PointF[cs->getManager()->getRoom((uint)j)->getCount()];
			for (i = 0; i < cs->getManager()->getRoom((uint)j)->getCount(); ++i) {
				l = (int)(((cs->getManager()->getRoom((uint)j)->getNode(i)->getX()) - xOffset) * curXZoom + 100f);
				k = (int)(((cs->getManager()->getRoom((uint)j)->getNode(i)->getY()) - yOffset) * curYZoom + 100f);
				roomPoints[i] = new PointF(l, k);
			}
			if (((selectable *)((byte *)cs->getManager()->getRoom((uint)j) + 4))->isSelected()) {
				gb.FillPolygon(new SolidBrush(Color.Red), roomPoints);
			}
			if (tool == Tool.MAKEROOM) {
				if ((selectable *)((byte *)cs->getManager()->getRoom((uint)j) + 4) == sv->at(0))
					for (x1 = 0; x1 < cs->getManager()->getRoom((uint)j)->getCount() - 1; x1++) {
						gb.DrawLine(new Pen(Color.DarkGreen), roomPoints[x1], roomPoints[x1 + 1]);
					}
				else {
					gb.DrawPolygon(new Pen(Color.DarkGreen), roomPoints);
				}
			} else {
				gb.DrawPolygon(new Pen(Color.DarkGreen), roomPoints);
			}
		}
	}

	/// <summary>
	/// Draws a 6-pixel dot centered on each corner, each with a black ring. A selected surface
	/// corner is purple, a selected room corner is aqua, and every other corner is green.
	/// </summary>
	unsafe void drawNodes() {
		uint i;
		int j, k, x1, y1, x2, y2;
		for (i = 0; i < cs->getManager()->getNumSurfaces(); ++i) {
			// A shape with no corners has no last corner to start from.
			if (cs->getManager()->getSurface(i)->getCount() == 0) continue;
			x1 = (int)(((cs->getManager()->getSurface(i)->getNode(cs->getManager()->getSurface(i)->getCount() - 1)->getX()) - xOffset) * curXZoom + 100f);
			y1 = (int)(((cs->getManager()->getSurface(i)->getNode(cs->getManager()->getSurface(i)->getCount() - 1)->getY()) - yOffset) * curYZoom + 100f);
			for (j = 0; j < cs->getManager()->getSurface(i)->getCount(); j++) {
				x2 = (int)(((cs->getManager()->getSurface(i)->getNode(j)->getX()) - xOffset) * curXZoom + 100f);
				y2 = (int)(((cs->getManager()->getSurface(i)->getNode(j)->getY()) - yOffset) * curYZoom + 100f);
				// Nodes are cast to selectable directly, without the 4-byte step used for shapes
				// and elements.
				if (((selectable *)cs->getManager()->getSurface(i)->getNode(j))->isSelected())
					gb.FillEllipse(new SolidBrush(Color.Purple), x2 - 3, y2 - 3, 6, 6);
				else 
					gb.FillEllipse(new SolidBrush(Color.Green), x2 - 3, y2 - 3, 6, 6);
				gb.DrawEllipse(new Pen(Color.Black), x2 - 3, y2 - 3, 6, 6);
				x1 = x2;
				y1 = y2;
			}
		}
		for (i = 0; i < cs->getManager()->getNumRooms(); i++) {
			if (cs->getManager()->getRoom(i)->getCount() == 0) continue;
			x1 = (int)(((cs->getManager()->getRoom(i)->getNode(cs->getManager()->getRoom(i)->getCount() - 1)->getX()) - xOffset) * curXZoom + 100f);
			y1 = (int)(((cs->getManager()->getRoom(i)->getNode(cs->getManager()->getRoom(i)->getCount() - 1)->getY()) - yOffset) * curYZoom + 100f);
			for (j = 0; j < cs->getManager()->getRoom(i)->getCount(); ++j) {
				x2 = (int)(((cs->getManager()->getRoom(i)->getNode(j)->getX()) - xOffset) * curXZoom + 100f);
				y2 = (int)(((cs->getManager()->getRoom(i)->getNode(j)->getY()) - yOffset) * curYZoom + 100f);
				if (((selectable *)cs->getManager()->getRoom(i)->getNode(j))->isSelected())
					gb.FillEllipse(new SolidBrush(Color.Aqua), x2 - 3, y2 - 3, 6, 6);
				else 
					gb.FillEllipse(new SolidBrush(Color.Green), x2 - 3, y2 - 3, 6, 6);
				gb.DrawEllipse(new Pen(Color.Black), x2 - 3, y2 - 3, 6, 6);
				x1 = x2;
				y1 = y2;
			}
		}
	}

	/// <summary>
	/// Draws each element as a 10-pixel circle, purple when selected and otherwise colored by its
	/// type through getColor. It then draws the EMP indicators in black with a red ring, or yellow
	/// when selected.
	/// </summary>
	unsafe void drawElements() {
		int i, x, y;
		for (i = 0; i < cs->getManager()->getNumElements(); i++) {
			x = (int)((((point *)cs->getManager()->getElement((uint)i))->getXPos() - xOffset) * curXZoom + 100f);
			y = (int)((((point *)cs->getManager()->getElement((uint)i))->getYPos() - yOffset) * curYZoom + 100f);
			if (((selectable *)((byte *)cs->getManager()->getElement((uint)i) + 4))->isSelected()) 
				gb.FillEllipse(new SolidBrush(Color.Purple), x - 5, y - 5, 10, 10);
			else 
				gb.FillEllipse(new SolidBrush(getColor(cs->getManager()->getElement((uint)i)->getType())), x - 5, y - 5, 10, 10);
			gb.DrawEllipse(new Pen(Color.Black), x - 5, y - 5, 10, 10);
		}
		// Indexes 0 to 9 are read whatever the map holds.
		for (i = 0; i < 10; i++) {
			x = (int)((((point *)cs->getManager()->getEMPIndicator(i))->getXPos() - xOffset) * curXZoom + 100f);
			y = (int)((((point *)cs->getManager()->getEMPIndicator(i))->getYPos() - yOffset) * curYZoom + 100f);
			if (((selectable *)((byte *)cs->getManager()->getEMPIndicator(i) + 4))->isSelected()) 
				gb.FillEllipse(new SolidBrush(Color.Yellow), x - 5, y - 5, 10, 10);
			else 
				gb.FillEllipse(new SolidBrush(Color.Black), x - 5, y - 5, 10, 10);
			gb.DrawEllipse(new Pen(Color.Red), x - 5, y - 5, 10, 10);
		}
	}

	/// <summary>
	/// Both axes share one factor, and the bitmap is rebuilt because its size depends on the zoom.
	/// </summary>
	void setZoom(float zoom) {
		curXZoom = zoom;
		curYZoom = zoom;
		drawBitmap();
	}

	unsafe void deselectAll() {
		int i;
		for (i = 0; i < sv->getSize(); i++) 
			(sv->at(i))->setSelected(false);
		sv->deselect();
	}

	/// <summary>
	/// Moving the bar down 3 steps shifts the image up 15 pixels. The bitmap is not rebuilt, and
	/// Refresh repaints through OnPaint.
	/// </summary>
	void VScrollClickGo(object sender, System.EventArgs e) {
		curY -= (v.Value - curVBarPos) * 5;
		curVBarPos = v.Value;
		this.Refresh();
	}

	void HScrollClickGo(object sender, System.EventArgs e) {
		curX -= (h.Value - curHBarPos) * 5;
		curHBarPos = h.Value;
		this.Refresh();
	}

	/// <summary>
	/// Rebuilds the panel's selection list from sv, one name per object looked up in cbl.
	/// Controls[31] is propPanel's objectsSelected, so this relies on that panel's control order.
	/// </summary>
	unsafe void RefreshObjectsSelected() {
		(p.Controls[31] as ListBox).Items.Clear();
		for (int i = 0; i < sv->getSize(); ++i)
			(p.Controls[31] as ListBox).Items.Add(new string(cbl->at(sv->at(i))));
		UpdateProperties();
	}

	/// <summary>
	/// Ignores edits meant for another document id or arriving while changingPropertiesValues is
	/// set. Every other call, including codes with no action here, ends by marking the document
	/// edited and rebuilding the bitmap.
	/// </summary>
	unsafe void OnSomethingShouldChange(void* valueToChange, int objectToChange, int guiDocId) {
		if (guiDocId != id || this.changingPropertiesValues) return;
        switch ((Codenames)objectToChange) {
            case Codenames.itemsSelected:
                {
                    // Picking a name replaces the whole selection with the one object found in
                    // cbl.
                    std.nativeString* value = (std.nativeString*)valueToChange;
					selectable* temp = cbl->at(value->c_str());
                    deselectAll();
                    temp->setSelected(true);
                    sv->addObject(temp);
                    RefreshObjectsSelected();
                    break;
                }
            case Codenames.wallTex:
                {
                    break;
                }
            case Codenames.ceilTex:
                {
                    break;
                }
            case Codenames.floorTex:
                {
                    break;
                }
            case Codenames.ceiling:
                {
                    break;
                }
            case Codenames.floor:
                {
                    break;
                }
            case Codenames.xpos:
            case Codenames.ypos:
            case Codenames.zpos:
            case Codenames.angle:
            case Codenames.elementType:
            case Codenames.xWall:
            case Codenames.yWall:
            case Codenames.xCeil:
            case Codenames.yCeil:
            case Codenames.xFloor:
            case Codenames.yFloor:
                {
					// The panel sends numeric properties as a pointer to a float; element types
					// arrive as their enum value converted to float.
					float f = *(float *)valueToChange;
                    changeNumericValue(objectToChange, f);
                    break;
                }
            case Codenames.sliding:
            case Codenames.invisible:
            case Codenames.mirror:
            case Codenames.food:
            case Codenames.battery:
            case Codenames.light:
            case Codenames.button:
            case Codenames.key:
            case Codenames.stairs:
                {
                    break;
                }
            case Codenames.parent:
                {
                    break;
                }
            case Codenames.level:
                {
					// String values point at a native string whose buffer the sender frees once
					// this handler returns.
					std.nativeString* levelValue = (std.nativeString*)valueToChange;
                    cs->getManager()->setLevel(levelValue->c_str());
                    break;
                }
            case Codenames.score:
                {
                    break;
                }
            case Codenames.at:
                {
                    break;
                }
            case Codenames.text:
                {
					std.nativeString* txtValue = (std.nativeString*)valueToChange;
                    cs->getManager()->setText(txtValue->c_str());
                    break;
                }
        }
		edited();
		drawBitmap();
	}

	Color getColor(int elementTypeId) {
		if (elementTypeId == (int)passedElementTypeIds.Light_off)
			return Color.Yellow;
		return Color.Yellow;
	}

	/// <summary>
	/// Painting only draws the existing bitmap, so drawBitmap must run first for changes to show.
	/// </summary>
	protected override void OnPaint(PaintEventArgs p) {
		draw();
	}
}
