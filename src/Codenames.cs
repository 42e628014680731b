/// <summary>
/// What a properties panel field edits.
/// </summary>
enum Codenames {
	itemsSelected, wallTex, ceilTex, floorTex, ceiling, floor, xpos, ypos, zpos, angle, elementType,
	xWall, yWall, xCeil, yCeil, xFloor, yFloor, sliding, invisible, mirror, food, battery, light,
	button, key, stairs, parent, level, score, at, text
}
