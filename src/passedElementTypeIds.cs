/// <summary>
/// The element types.
/// </summary>
enum passedElementTypeIds {
	Light_off
}
